/*
 * Drives an orthographic camera: on enable it sets the size from the screen aspect, it fires
 * animator triggers for shakes and boss appearances, and it runs the boss zoom as
 * self-rescheduling Invoke steps. Zoom-in shrinks the size by 0.01 per step until it is no longer
 * above 0.6. Zoom-out then starts after half a second and grows the size by 0.03 per step back to
 * the aspect-based size.
 */
using UnityEngine;
using System.Collections.Generic;

public class csCamera : csEventListener 
{
	public Transform				mAnchor_Center				= null;
	public Animator					mAnimator					= null;

	public GameObject				BossAppearedObj				= null;
	public Camera					mCam						= null;

	public int						mMapNumber					= 1;

	private void OnEnable()
	{
		var camSize = GetCurrentCameraSize ();

		mCam.orthographicSize = camSize;
	}

	public void ShakeAnimation()
	{
		mAnimator.SetTrigger ("shake");
	}

	public void ShakeAnimationWeak()
	{
		mAnimator.SetTrigger ("shake_weak");
	}

	public void BossAppeared(int _mapNumber)
	{
		mAnimator.SetTrigger ("Boss");
		mMapNumber			= _mapNumber;

		CameraZoomIn ();
	}

	private void CameraZoomIn()
	{
		float camSize		= mCam.orthographicSize;
		camSize				-= 0.01f;
		mCam.orthographicSize	= camSize;

		if (camSize > 0.6f) 
		{
			base.Invoke( "CameraZoomIn", 0.01f );
		} 
		else 
		{
			base.Invoke ("CameraZoomOut", 0.5f);
		}
	}

	public void BossAppearedEnd()
	{
		mAnimator.SetTrigger ("BossEnd");
		CameraZoomOut ();
	}

	private void CameraZoomOut()
	{
		// BossAppearedEnd calls this directly, so a zoom-out still scheduled from zoom-in is
		// cancelled first and only one chain runs.
		if (IsInvoking ("CameraZoomOut")) 
		{
			CancelInvoke ("CameraZoomOut");
		}

		float		oldCameraSize		= GetCurrentCameraSize ();
		float		camSize				= mCam.orthographicSize;
		camSize							+= 0.03f;
		mCam.orthographicSize			= camSize;

		if (camSize < oldCameraSize) 
		{
			base.Invoke( "CameraZoomOut", 0.01f );
		} 
		else 
		{
			// Snaps to the exact base size because the 0.03 steps can overshoot it.
			mCam.orthographicSize	= oldCameraSize;
		}
	}

	public void CameraZoomOutEnd()
	{
		float		oldCameraSize		= GetCurrentCameraSize ();

		mCam.orthographicSize					= oldCameraSize;
	}

	public override void Listener(string _tag, Dictionary<string,string> _info = null)
	{
		base.Listener (_tag, _info);
	}

	private float GetCurrentCameraSize()
	{
		var height = Screen.height;
		var width = Screen.width;
		// For a 1920x1080 landscape screen this is 1280*1080/(720*1920) = 1.0; screens narrower
		// than 16:9 give larger sizes.
		var factor = (float)(1280 * height) / (float)(720 * width);

		return factor;
	}
}
