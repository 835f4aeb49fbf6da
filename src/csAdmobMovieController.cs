/*
 * Tracks whether a rewarded video is loaded and reports each ad outcome to csMovieAdController
 * under the type stored by ShowAD: the reward handler reports done, while closing and failing to
 * load report failure. IsReady returns the loaded flag and shows a system popup when nothing is
 * loaded.
 */
using UnityEngine;

public class csAdmobMovieController : MonoBehaviour
{
	private bool 	mIsAdLoaded = false;
	/// <summary>
	/// Set by ShowAD and passed with every done or fail report; only the close handler clears it.
	/// </summary>
	private string	mAdType		= string.Empty;
	private void Start()
	{
		
	}

	public void InitData()
	{
		Debug.Log ("AndroidAdMobController.Instance.LoadRewardedVideo() : " + Time.realtimeSinceStartup);
	}

	private void HandleOnRewardedVideoLoaded()
	{
		mIsAdLoaded = true;
		Debug.Log("HandleOnRewardedVideoLoaded : " + Time.realtimeSinceStartup);
	}

	private void HandleOnRewardedVideoAdClosed()
	{
		Debug.Log("HandleOnRewardedVideoAdClosed" + Time.realtimeSinceStartup);
		// Clearing the flag makes IsReady fail until another load completes.
		mIsAdLoaded = false;

		csMovieAdController.GetInstance ().ADMovieFailState (mAdType);
		mAdType				= string.Empty;
	}

	private void HandleOnRewarded(string _type, int _result)
	{
		Debug.Log("HandleOnRewarded : " + _type + "(" + _result + ")");

		csMovieAdController.GetInstance ().ADMovieDoneState (mAdType);
	}
	private void OnRewardedVideoAdFailedToLoad(int _errorNum)
	{
		Debug.Log("OnRewardedVideoAdFailedToLoad:" + _errorNum);

		csMovieAdController.GetInstance ().ADMovieFailState (mAdType);
	}

	public bool IsReady()
	{
		if (mIsAdLoaded == false) 
		{
			// The check keeps repeated IsReady calls from scheduling more than one pending timer.
			if (IsInvoking ("InvokeRepeatTimer") == false) 
			{
				Invoke ("InvokeRepeatTimer", 5.0f);
			}

			csPopupController.GetPopupController ().ShowSystemPopup ("Text1030");
		}

		Debug.Log ("IsReady : " + mIsAdLoaded);

		return mIsAdLoaded;
	}

	private void InvokeRepeatTimer()
	{
	}

	public void ShowAD(string _type)
	{
		mAdType = _type;
	}
}
