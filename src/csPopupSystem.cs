/*
 * Shows a localized system message with an alert sound, then closes itself after mDTime seconds (3
 * by default) through the base popup's close.
 */
using UnityEngine;
using UnityEngine.UI;

public class csPopupSystem : csPopupBase
{
	public Text						mText = null ;
	
	public float					mDTime = 3.0f;
	public void ShowSystem(csPopupController _popup ,string _sys)
	{
		base.SetPopup(_popup);

		csBGMManager.PlayEffect("Sound_Alarm00");

		mText.text = LO.UILabelString(_sys);
		
		// Invoke runs on scaled time, so a timeScale of 0 holds the close back.
		Invoke ("Close", mDTime);
	}
	
	void Close()
	{
		base.ButtonActionClose(false);
	}
	
	public override void ButtonActionClose(bool _popup = false)
	{
		base.ButtonActionClose(_popup);
	}
	
}
