/*
 * Starts the app: sets landscape auto-rotation, no screen sleep and 60 fps, and stores the
 * language as kr. On API level 23 or higher it checks three Android permissions before moving to
 * SceneIntro. NativeListener receives the permission results, stores each as Y or N under its own
 * key and toggles the matching checkmark in mCheckObj. One second after the checks, CheckEndState
 * moves on if all three are Y and otherwise opens the first popup. The buttons then request
 * permissions one at a time, and ButtonActionGoToIntro proceeds only when all three are Y.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using System.Collections.Generic;

public class csIntroLanguage : MonoBehaviour {

    public GameObject mFirstPopup;
    public GameObject mCheckPopup;
    public GameObject mFailPopup;
    private bool mOptionState = false;
    public List<GameObject> mCheckObj = new List<GameObject>();

	void Start () {
		Screen.autorotateToLandscapeLeft = true;
		Screen.autorotateToLandscapeRight = true;
		Screen.autorotateToPortrait = false;
		Screen.autorotateToPortraitUpsideDown = false;
		Screen.orientation = ScreenOrientation.AutoRotation;
		Screen.sleepTimeout = SleepTimeout.NeverSleep;
		Application.targetFrameRate = 60;

        csPlayerSecure.GetInstance().SetString("CURRENT_PLAYER_LANGUAGE","kr");

        // Reads up to three characters after the first '-' in the OS string as the API level; a
        // string without that layout leaves it at 0.
        string os = SystemInfo.operatingSystem;
        int dash = os.IndexOf("-");
        int apiLevel = 0;
        // int.TryParse accepts trailing spaces, so a slice "23 " from text like "X API-23 (Y)"
        // parses to 23. A failed parse leaves 0, which skips the permission flow.
        if( dash >= 0 ) int.TryParse(os.Substring(dash+1, Mathf.Min(3, os.Length-dash-1)), out apiLevel);
        Debug.Log("ApiLevel === "+ apiLevel.ToString());
        // Below 23 no runtime permission step runs and the intro scene loads directly.
        if( apiLevel >= 23 ){
            csNativePluginManager.GetInstance().CheckPermission(csNativePluginManager.AndroidPermission.AndroidPermission_GetAccount);
            csNativePluginManager.GetInstance().CheckPermission(csNativePluginManager.AndroidPermission.AndroidPermission_ReadPhoneState);
            csNativePluginManager.GetInstance().CheckPermission(csNativePluginManager.AndroidPermission.AndroidPermission_ReadWrite);
            // The one-second delay gives the check callbacks time to store their results before
            // CheckEndState reads them. Results stored after that point are not seen by this
            // check.
            Invoke("CheckEndState",1f);
        }else{
            SceneManager.LoadScene("SceneIntro");
        }
    }
    void CheckEndState(){
        string account = csPlayerSecure.GetInstance().GetString("GetAccountState");
        string rwrite = csPlayerSecure.GetInstance().GetString("ReadWriteState");
        string rPhone = csPlayerSecure.GetInstance().GetString("ReadPhoneState");

        // Only the exact value Y counts as granted; an empty or N value opens the first popup.
        if( account != "Y" || rwrite != "Y" || rPhone != "Y" ){
            mFirstPopup.SetActive(true);
        }else{
            SceneManager.LoadScene("SceneIntro");
        }
    }
    void OnEnable()
    {
        // Subscribing here and unsubscribing in OnDisable stops the native manager from calling a
        // disabled or destroyed listener. Check results and ask results share the same handler.
        csNativePluginManager.GetInstance().PerMissionDelegateCheck += NativeListener;
        csNativePluginManager.GetInstance().PerMissionDelegateAsk += NativeListener;
    }
    void OnDisable()
    {
        csNativePluginManager.GetInstance().PerMissionDelegateCheck -= NativeListener;
        csNativePluginManager.GetInstance().PerMissionDelegateAsk -= NativeListener;
    }
    /// <summary>
    /// Swaps the first popup for the permission checklist popup.
    /// </summary>
    public void ButtonActionCheckPopupOn(){
        mFirstPopup.SetActive(false);
        mCheckPopup.SetActive(true);
    }
    public void ButtonActionGetAccount(){
        csNativePluginManager.GetInstance().AskPermissionAndroid(csNativePluginManager.AndroidPermission.AndroidPermission_GetAccount);
    }
    public void ButtonActionReadPhone(){
        csNativePluginManager.GetInstance().AskPermissionAndroid(csNativePluginManager.AndroidPermission.AndroidPermission_ReadPhoneState);
    }
    public void ButtonActionWrite(){
        csNativePluginManager.GetInstance().AskPermissionAndroid(csNativePluginManager.AndroidPermission.AndroidPermission_ReadWrite);
    }
    public void ButtonActionGoToOption(){
        // Closes the application.
        Application.Quit();
    }
    public void ButtonActionGoToIntro(){
        string account = csPlayerSecure.GetInstance().GetString("GetAccountState");
        string rwrite = csPlayerSecure.GetInstance().GetString("ReadWriteState");
        string rPhone = csPlayerSecure.GetInstance().GetString("ReadPhoneState");

        // With any permission missing the button does nothing, and the checklist popup stays open.
        if( account != "Y" || rwrite != "Y" || rPhone != "Y" ){
            
        }else{
            SceneManager.LoadScene("SceneIntro");
        }
        
    }
    /// <summary>
    /// mCheckObj index 0 is the account mark, 1 the read/write mark and 2 the phone-state mark, so
    /// the list needs at least three entries. False and Denied are handled the same way: store N,
    /// clear the mark, and show mFailPopup only when mOptionState is true.
    /// </summary>
    public void NativeListener(csNativePluginManager.AndroidPermission _permission, csNativePluginManager.AndroidPermissionState _permissionState){
        if( _permission == csNativePluginManager.AndroidPermission.AndroidPermission_GetAccount ){
            if(_permissionState == csNativePluginManager.AndroidPermissionState.AndroidPermissionState_True){
                csPlayerSecure.GetInstance().SetString("GetAccountState","Y");
                mCheckObj[0].SetActive(true);
            }else if( _permissionState == csNativePluginManager.AndroidPermissionState.AndroidPermissionState_False ){
                csPlayerSecure.GetInstance().SetString("GetAccountState","N");
                mCheckObj[0].SetActive(false);
                if( mOptionState ){
                    mFailPopup.SetActive(true);
                }
            }else if( _permissionState == csNativePluginManager.AndroidPermissionState.AndroidPermissionState_Denied ){
                csPlayerSecure.GetInstance().SetString("GetAccountState","N");
                mCheckObj[0].SetActive(false);
                if( mOptionState ){
                    mFailPopup.SetActive(true);
                }
            }
        }else if( _permission == csNativePluginManager.AndroidPermission.AndroidPermission_ReadWrite ){
            if(_permissionState == csNativePluginManager.AndroidPermissionState.AndroidPermissionState_True){
                csPlayerSecure.GetInstance().SetString("ReadWriteState","Y");
                mCheckObj[1].SetActive(true);
            }else if( _permissionState == csNativePluginManager.AndroidPermissionState.AndroidPermissionState_False ){
                csPlayerSecure.GetInstance().SetString("ReadWriteState","N");
                mCheckObj[1].SetActive(false);
                if( mOptionState ){
                    mFailPopup.SetActive(true);
                }
            }else if( _permissionState == csNativePluginManager.AndroidPermissionState.AndroidPermissionState_Denied ){
                csPlayerSecure.GetInstance().SetString("ReadWriteState","N");
                mCheckObj[1].SetActive(false);
                if( mOptionState ){
                    mFailPopup.SetActive(true);
                }
            }
        }else if( _permission == csNativePluginManager.AndroidPermission.AndroidPermission_ReadPhoneState ){
            if(_permissionState == csNativePluginManager.AndroidPermissionState.AndroidPermissionState_True){
                csPlayerSecure.GetInstance().SetString("ReadPhoneState","Y");
                mCheckObj[2].SetActive(true);
            }else if( _permissionState == csNativePluginManager.AndroidPermissionState.AndroidPermissionState_False ){
                csPlayerSecure.GetInstance().SetString("ReadPhoneState","N");
                mCheckObj[2].SetActive(false);
                if( mOptionState ){
                    mFailPopup.SetActive(true);
                }
            }else if( _permissionState == csNativePluginManager.AndroidPermissionState.AndroidPermissionState_Denied ){
                csPlayerSecure.GetInstance().SetString("ReadPhoneState","N");
                mCheckObj[2].SetActive(false);
                if( mOptionState ){
                    mFailPopup.SetActive(true);
                }
            }
        }
    }
}
