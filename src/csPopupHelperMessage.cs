/*
 * Shows a queue of text messages in a popup, one per button press, and closes the popup once the
 * queue is empty. ShowMessagePopup copies the messages into mMessageContainer and shows the first
 * one. MessageButtonAction pulls each next one through ShowMessage, and the press after the last
 * message calls OnMessageShowDone before closing. A separate typewriter reveal is driven by
 * StartAnimationDone, which calls TryToShowString over and over. TryToShowString uses the label's
 * current text length as its position, so mCurrentString and mMessageLabel.text must stay in step.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

public class csPopupHelperMessage : csPopupBase {

    public delegate void MessageShowDone();

    public Image mIllustImage;

	public MessageShowDone OnMessageShowDone;

	public Text mMessageLabel;

    public Text mCharName;


	public List<string> mMessageContainer = new List<string>();

    public Coroutine mLoopCycle;

    public string mCurrentString = string.Empty;
    public string tempString = string.Empty;

	public void MessageButtonAction()
	{
		ShowMessage();
	}

    public void StartAnimationDone()
    {
        Text _label = mMessageLabel;
        // Cancelling first stops a second call from adding another 0.01 s repeat on the same
        // label, which would reveal characters twice as fast.
        if (IsInvoking("TryToShowString"))
            CancelInvoke("TryToShowString");

        // Emptying the label restarts the reveal from the first character, because TryToShowString
        // takes the label's length as its position.
        _label.text = string.Empty;
        // InvokeRepeating discards the bool result, so the repeat keeps running after the message
        // is fully shown, until it is cancelled.
        this.InvokeRepeating("TryToShowString", 0.01f, 0.01f);
    }

    /// <summary>
    /// Reveals the current message one character per call, meant to run every 0.01 s. Returns true
    /// only when no message is current; a fully shown message returns false, so the caller keeps
    /// polling.
    /// </summary>
    public bool TryToShowString()
    {
        Text _label = mMessageLabel;
        if (!string.IsNullOrEmpty(mCurrentString))
        {
            // The label text itself is the cursor: its length is the index of the next character
            // to reveal.
            tempString = _label.text;           

            if (tempString.Length < mCurrentString.Length)
            {
                string text = string.Empty;
                string tempChar = mCurrentString.Substring(tempString.Length, 1);
                // A '[' may open a bracket tag. Tags of eight characters (']' seven places later)
                // or three characters (']' two places later) are added whole, so no half tag
                // appears. Example: mCurrentString "ab[abcdef]c" with label "ab". Position 2 is
                // '[', 2+8=10 is at most 11, and position 9 is ']', so the label becomes
                // "ab[abcdef]".
                if (tempChar == "[")
                {
                    if (tempString.Length + 8 <= mCurrentString.Length)
                    {
                        string tempChar2 = mCurrentString.Substring(tempString.Length + 7, 1);
                        if (tempChar2 == "]")
                            text = mCurrentString.Substring(0, tempString.Length + 8);
                        else
                            text = mCurrentString.Substring(0, tempString.Length + 1);
                    }
                    else if (tempString.Length + 3 <= mCurrentString.Length)
                    {
                        string tempChar2 = mCurrentString.Substring(tempString.Length + 2, 1);
                        if (tempChar2 == "]")
                            text = mCurrentString.Substring(0, tempString.Length + 3);
                        else
                            text = mCurrentString.Substring(0, tempString.Length + 1);
                    }
                    else
                        text = mCurrentString.Substring(0, tempString.Length + 1);
                }
                else
                    text = mCurrentString.Substring(0, tempString.Length + 1);

                _label.text = text;

                return false;
            }
            else
                return false;
        }
        else
            return true;            
    }
	

	public void ShowMessagePopup(csPopupController _popupController, string _message, MessageShowDone _listener= null, string _illustName = "")
	{
		SetPopup(_popupController);
		
		// The single message is wrapped in a one-item list and passed to the list overload, which
		// calls SetPopup again.
		List<string> container = new List<string>();
		
		container.Add(_message);
		
		ShowMessagePopup(_popupController, container, _listener, _illustName);
	}
	
	
	public void ShowMessagePopup(csPopupController _popupController, List<string> _container, MessageShowDone _listener= null, string _illustName = "")
	{
		SetPopup(_popupController);
        csBGMManager.PlayEffect("Sound_Typing00");
        gameObject.SetActive(true);
        mMessageLabel.text = string.Empty;


        // Any messages still queued are dropped. The caller's list is copied item by item, so
        // later changes to it don't touch the queue.
        mMessageContainer.Clear();
        for (int i = 0; i < _container.Count; ++i)
        {
            mMessageContainer.Add(_container[i]);

        }
			
		ShowMessage();

        OnMessageShowDone = _listener;

        // An empty _illustName leaves the previous sprite on mIllustImage.
        if(_illustName != string.Empty)
        {
            mIllustImage.sprite = csSpriteRESManager.GetInstance().GetSprite(_illustName);
        }
	}
	
	public void ShowMessage()
	{
		if (mMessageContainer.Count > 0)
		{
			// Messages are taken from the front, so they appear in list order.
			string text = mMessageContainer[0];
            mCurrentString = text;
            
			mMessageContainer.RemoveAt(0);

            mMessageLabel.gameObject.SetActive(false);
            // The whole text is set at once here. A character-by-character reveal happens only if
            // StartAnimationDone runs afterwards, because it clears the label.
            mMessageLabel.text = text;
            mMessageLabel.gameObject.SetActive(true);
        }
		else
		{
            // An empty mCurrentString makes TryToShowString return true, and that is what ends the
            // loop in StartAnimationDoneTest.
            mCurrentString = string.Empty;
            mMessageLabel.gameObject.SetActive(false);
            PopupClose();
		}
	}

    IEnumerator StartAnimationDoneTest()
    {
        mMessageLabel.text = string.Empty;
        // TryToShowString returns false even when the message is fully shown. So this loop ends
        // only after ShowMessage has emptied mCurrentString following the last message.
        while (!TryToShowString())
        {
            yield return StartCoroutine(WaitForRealSeconds(0.01f));
        }

        mLoopCycle = null;  
    }

    public static IEnumerator WaitForRealSeconds(float delay)
    {
        // realtimeSinceStartup ignores Time.timeScale, so the wait still passes while game time is
        // paused. Yielding null checks once per frame, so a 0.01 s delay lasts at least one frame.
        float start = Time.realtimeSinceStartup;
        while (Time.realtimeSinceStartup < start + delay)
        {
            yield return null;
        }
    }
	
	private void PopupClose()
	{
		// The listener runs before the popup closes.
		if (OnMessageShowDone != null)
			OnMessageShowDone();
		
		ButtonActionClose(false);
	}
}
