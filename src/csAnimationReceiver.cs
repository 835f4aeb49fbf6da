/*
 * Relays animation events to the assigned csEventListener with mTag, and can deactivate its own
 * GameObject.
 */
using UnityEngine;

public class csAnimationReceiver : MonoBehaviour
{
	public csEventListener		mListener		= null;
	public string				mTag			= string.Empty;

	public void EventListener()
	{
		if (mListener != null) 
		{
			mListener.Listener (mTag);
		}
	}

	public void DisableObject()
	{
		gameObject.SetActive (false);
	}
}
