/*
 * Pooled floating text label. SettingData shows the string and an optional ignore-damage icon,
 * places the label on the in-game UI rect at the screen point of a world position, and fires the
 * animator trigger that matches the ShownType. After a delay, RestItem returns the label to its
 * pool.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class csDamageLabelBase : csPoolingObjectBase
{
	/// <summary>
	/// Each value selects one animator trigger in SettingData.
	/// </summary>
	public enum ShownType 
	{ 
		ShownType_Default = 0, 
		ShownType_Cri = 1, 
		ShownType_Player = 2, 
		ShownType_Heal = 3, 
		ShownType_Storm = 4,
		ShownType_Mana = 5,
		ShownType_PlayerHit = 6,
	}

	public Text					mDamageLabel			= null;
	public Animator				mAnimator				= null;
	public GameObject			mIgnoreDmgIcon			= null;
	public List<GameObject>		mIconList				= new List<GameObject> ();

	public void SettingData(Vector2 _targetPos, string _damage, ShownType _shownType, bool _isContainerIgnoreDmg = false, float _delay = 1.0f)
	{
		mDamageLabel.text			= _damage;
		mIgnoreDmgIcon.SetActive (_isContainerIgnoreDmg);
		gameObject.SetActive (true);


		RectTransform	drawRect	= csPlayGameController.GetGameController ().mInGameoUiObj.GetComponent<RectTransform> ();
		var targetCamera = csPlayGameController.GetGameController ().mMainCam;

		gameObject.GetComponent<RectTransform> ().anchoredPosition 	= csUTILLHelper.WorldToCanvasPosition (drawRect, targetCamera, _targetPos );

		gameObject.transform.localScale = Vector3.one;

		if (_shownType == ShownType.ShownType_Default) 
		{
			mAnimator.SetTrigger ("default");
		} 
		else if (_shownType == ShownType.ShownType_Cri) 
		{
			mAnimator.SetTrigger ("critical");
		} 
		else if (_shownType == ShownType.ShownType_Player) 
		{
			mAnimator.SetTrigger ("player");
		} 
		else if (_shownType == ShownType.ShownType_Heal) 
		{
			mAnimator.SetTrigger ("heal");
		} 
		else if (_shownType == ShownType.ShownType_Storm) 
		{
			mAnimator.SetTrigger ("storm");	
		} 
		else if (_shownType == ShownType.ShownType_Mana) 
		{
			mAnimator.SetTrigger ("mana");	
		} 
		else if (_shownType == ShownType.ShownType_PlayerHit) 
		{
			mAnimator.SetTrigger ("player_hit");
		}

		// After _delay seconds (1 by default), LabelDestroy hands the object back through
		// RestItem, either to the pool or to Destroy when no controller is set.
		Invoke ("LabelDestroy", _delay);
	}

	public void LabelDestroy()
	{
		RestItem ();
	}
}
