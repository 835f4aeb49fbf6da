/*
 * Pooled health gauge that follows a world Transform on the in-game UI canvas. A static factory
 * takes an object from the pool under its own tag, parents it to the in-game UI, binds it to the
 * target through InitData and activates it. LateUpdate then repositions it every frame while it is
 * initialised. SettingEnable(false) hides it and stops tracking until InitData runs again, and
 * SetValue drives the fill image.
 */
using UnityEngine;
using UnityEngine.UI;

public class csDefaultHPProgress : csPoolingObjectBase 
{
	public Transform 					mTargetTransform		= null;
	public RectTransform				mDrawCanvas				= null;
	private Camera						mMainCamera				= null;
	public Image						mProgressImage			= null;

	private bool						mIsInited				= false;

	private void Start()
	{
		
	}

	/// <summary>
	/// LateUpdate runs after all Update calls, so the gauge uses the target's position after it has
	/// moved this frame.
	/// </summary>
	private void LateUpdate()
	{
		// Any exception, such as one from reading a destroyed target's position, is swallowed, and
		// the gauge stays where it is for that frame.
		try
		{
			if (mIsInited == true) 
			{
				gameObject.GetComponent<RectTransform> ().anchoredPosition 	= csUTILLHelper.WorldToCanvasPosition (mDrawCanvas, mMainCamera, mTargetTransform.position);	
			}		
		}
		catch
		{
		}
	}

	public void InitData(Transform _targetTransform)
	{
		mTargetTransform	= _targetTransform;
		mDrawCanvas			= csPlayGameController.GetGameController ().mInGameoUiObj.GetComponent<RectTransform> ();
		mMainCamera			= csPlayGameController.GetGameController ().mMainCam;

		// The factories assign transform.parent, which keeps world scale and so can change
		// localScale; this resets it to one.
		gameObject.transform.localScale = Vector3.one;

		mIsInited	= true;
	}

	public void SettingEnable(bool _isEnable)
	{
		gameObject.SetActive (_isEnable);

		if (_isEnable == false) 
		{
			mIsInited = false;
		}
	}

	public void SetValue(float _value)
	{
		if (mProgressImage != null) 
		{
			// Unity clamps fillAmount to 0..1, so a value of 0.25 shows a quarter bar.
			mProgressImage.fillAmount = _value;
		}
	}

	public static csDefaultHPProgress CreateProgressObject(Transform _targetObject)
	{
		GameObject newGuage = csPoolingController.GetPoolingController().GetPoolingObject(csPoolingController.PoolingTag.PoolingTag_DefaultProgress);

		newGuage.transform.parent = csPlayGameController.GetGameController().mInGameoUiObj.transform;

		csDefaultHPProgress	script	= newGuage.GetComponent<csDefaultHPProgress> ();
		script.InitData (_targetObject);

		newGuage.SetActive (true);

		return script;
	}

	/// <summary>
	/// Same as CreateProgressObject but uses the box gauge pool.
	/// </summary>
	public static csDefaultHPProgress CreateBOXProgressObject(Transform _targetObject)
	{
		GameObject newGuage = csPoolingController.GetPoolingController().GetPoolingObject(csPoolingController.PoolingTag.PoolingTag_BoxHPProgress);

		newGuage.transform.parent = csPlayGameController.GetGameController().mInGameoUiObj.transform;

		csDefaultHPProgress	script	= newGuage.GetComponent<csDefaultHPProgress> ();
		script.InitData (_targetObject);

		newGuage.SetActive (true);

		return script;
	}

	/// <summary>
	/// Same as CreateProgressObject but uses the party gauge pool.
	/// </summary>
	public static csDefaultHPProgress CreatePartyProgressObject(Transform _targetObject)
	{
		GameObject newGuage = csPoolingController.GetPoolingController().GetPoolingObject(csPoolingController.PoolingTag.PoolingTag_PartyHPProgress);

		newGuage.transform.parent = csPlayGameController.GetGameController().mInGameoUiObj.transform;

		csDefaultHPProgress	script	= newGuage.GetComponent<csDefaultHPProgress> ();
		script.InitData (_targetObject);

		newGuage.SetActive (true);

		return script;
	}
}
