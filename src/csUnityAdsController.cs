/*
 * Lazily creates one persistent GameObject holding this component, initializes Unity Ads when it
 * is created, and shows rewarded videos on request. ShowAD stores the caller's type and listener.
 * OnShowResult hands the type to that listener only when the video finished, then clears both. A
 * failed or skipped video leaves them stored until the next ShowAD replaces them.
 */
using UnityEngine;
using UnityEngine.Advertisements;
public class csUnityAdsController : MonoBehaviour {

    public static csUnityAdsController _instance;

    public csEventListener mListener;

    string mCurrentType = string.Empty;

    string mRewardZone = "rewardedVideo";

    void Awake()
    {
        GameObject.DontDestroyOnLoad(transform.gameObject);
    }

    public static csUnityAdsController GetUnityAdsController()
    {
        if (_instance == null)
        {
            GameObject lManager = new GameObject("UnityAdsController");
            lManager.AddComponent<csUnityAdsController>();
            _instance = lManager.GetComponent<csUnityAdsController>();

            _instance.CustomInit();
        }

        return _instance;
    }

    public void CustomInit()
    {
        Advertisement.Initialize("YOUR_UNITY_ADS_GAME_ID");
    }

    public bool IsReady()
    {
        return Advertisement.IsReady(mRewardZone);
    }

    public void ShowAD(string _type = "Default", csEventListener _listener = null)
    {
        // Logs the previous type and listener, before they are replaced.
        Debug.Log("ShowAD " + mCurrentType + "  ==> " + ((mListener == null) ? "NULL" : mListener.gameObject.name));

        mListener = _listener;
        mCurrentType = _type;

        // If no ad is ready, nothing is shown and no result arrives, but the listener and type
        // stay stored.
        if (IsReady())
        {
            ShowOptions options = new ShowOptions();
            options.resultCallback = OnShowResult;
            Advertisement.Show(mRewardZone, options);
        }
    }

    void OnShowResult(ShowResult ret)
    {
        switch (ret)
        {
            case ShowResult.Failed: // 동영상 광고 재생에 실패했습니다.
                Debug.Log("ShowResult.Failed"); 
                break;
            case ShowResult.Skipped: // 동영상 광고를 끝까지 시청하지 않고 건너 뛰었습니다.
                Debug.Log("ShowResult.Skipped");
                break;
            case ShowResult.Finished: // 동영상 광고 재생에 끝까지 성공했습니다.
                // Because both fields are cleared after the first Finished result, a repeated
                // result for the same request does not reward twice.
                if(mCurrentType != string.Empty)
                {
                    Debug.Log("ShowResult.Finished");
                    if(mListener != null)
                    {
                        mListener.Listener(mCurrentType);
                    }

                    mListener = null;
                    mCurrentType = string.Empty;
                }
                break;
        }
    }
}
