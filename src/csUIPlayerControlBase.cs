/*
 * Runs the player's arrow magazine and sets up the three bottom skill cells for the selected hero.
 * Each shot lowers a 12-arrow count, and the last arrow starts the ReloadingTimer coroutine, which
 * refills the count after the hero's reload time and toggles the hero's reload indicator.
 * SettingHeroKey reads the hero's info dictionary to get the reload time and the three skill keys,
 * then hands each key to a cell.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

public class csUIPlayerControlBase : MonoBehaviour {

	public float mArrowReloadTime;
	/// <summary>
	/// The capacity of 12 is written again in StopAllActionsAndReset, ReloadingTimer and the label
	/// text.
	/// </summary>
	public int mCurrentArrowCount = 12;

	
	public bool mIgnoreReload = false;
	
	public Text mEnableAttackCount;
	
	//3개의 Cell있음.
	public List<csUIPlayGameBottomSkillCell> mSkillCellContaienr = new List<csUIPlayGameBottomSkillCell>();
	
	
	public GameObject mTargetHeroObject;

	/// <summary>
	/// Maps each enabled skill key to its cell. It is cleared on every hero setup, and a duplicate
	/// key keeps the last cell.
	/// </summary>
	Dictionary<string,csUIPlayGameBottomSkillCell> mEnableSkillList = new Dictionary<string, csUIPlayGameBottomSkillCell>();
	
	void Start()
	{
	}
	
	void Update()
	{
		
	}
	
	public void StartGlobalCoolTime()
	{
		for( int i = 0; i < mSkillCellContaienr.Count; i++ )
		{
			mSkillCellContaienr[ i ].StartGlobalCoolTime();
		}
	}
	
	public virtual void StopAllActionsAndReset()
	{
	
		mCurrentArrowCount = 12;
	}
	
	public virtual void SettingHeroKey( GameObject _heroObject )
	{
		mTargetHeroObject = _heroObject;

		csNewCharacterController mainController = mTargetHeroObject.GetComponent<csNewCharacterController>();
		
		mEnableSkillList.Clear();
		Dictionary<string , string> heroInfoData = mainController.mHeroInfoContainer;
		
		
		string reloadTimeString = heroInfoData[ "reload_time" ];
		// The literal "NULL" keeps the previous reload time. Any other value must parse as a
		// float, or float.Parse throws.
		if( reloadTimeString != "NULL" )
		{
			mArrowReloadTime  = float.Parse( reloadTimeString );
		}
		
		// Loop index i runs from 1 to 3 and maps to cells 0 to 2, so the container needs at least
		// three entries. The "askill{i}" key must exist, or the lookup throws.
		for( int i = 1; i <= 3; i++ )
		{
			csUIPlayGameBottomSkillCell skillCellObject = mSkillCellContaienr[ i - 1 ];
			string skillKeyName = heroInfoData[ "askill" + i.ToString() ];
			
			if( heroInfoData.ContainsKey( "askill" + i.ToString() + "_Info" ) == true )
			{
				string infoString = heroInfoData[ "askill" + i.ToString() + "_Info" ];
				
				// An "_Info" value of "2" enables the cell and registers it, while "0" or a
				// missing key shows the cell locked.
				if( int.Parse( infoString ) > 0 )
				{
					skillCellObject.SettingSkillInfo( skillKeyName , true , _heroObject );
					mEnableSkillList[ skillKeyName ] = skillCellObject;
				}
				else
				{
					skillCellObject.SettingSkillInfo( skillKeyName , false , _heroObject );
				}
			}
			else
			{
				skillCellObject.SettingSkillInfo( skillKeyName , false , _heroObject );
			}
			
		}
	}
	
	public void SettingReloadMode( bool _isIgnoreReload )
	{
		mIgnoreReload = _isIgnoreReload;
		
		if( mEnableAttackCount != null )
		{
			mEnableAttackCount.gameObject.SetActive( mIgnoreReload == false );
		}
	}
	
	/// <summary>
	/// Counts down the given time with one Time.deltaTime step per frame, then refills the magazine
	/// to 12 and hides the reload indicator.
	/// </summary>
	IEnumerator ReloadingTimer(float _time)
	{
		RefreshArrowCountLabel();
		if( mTargetHeroObject != null )
		{
			csNewCharacterController mainController = mTargetHeroObject.GetComponent<csNewCharacterController>();
			if( mainController != null )
			{
				mainController.mReloadStateObject.SetActive( true );
			}
		}
		
		
		float currentTime = _time;
		// When the time is 0 or less, the loop is skipped and the refill happens at once.
		while(currentTime > 0.0f)
		{
			currentTime-= Time.deltaTime;
			yield return new WaitForEndOfFrame();
		}
		
		mCurrentArrowCount = 12;
		
		if( mTargetHeroObject != null )
		{
			csNewCharacterController mainController = mTargetHeroObject.GetComponent<csNewCharacterController>();
			if( mainController != null )
			{
				mainController.mReloadStateObject.SetActive( false );
			}
		}
		
		
		RefreshArrowCountLabel();
	}

	public void ShotTheArrow()
	{
		if( mIgnoreReload == true )
			return;
		
		if( IsEnableShotArrow() == false )
		{
		
			return;
		}

		
		mCurrentArrowCount -= 1;

		// With one arrow left, the count falls to 0, the reload starts and the label reads
		// "RELOAD". Further shots are refused until the refill, so only one reload starts.
		if( mCurrentArrowCount <= 0 )
		{
			ReloadArrow();
			
		}

		RefreshArrowCountLabel();
	}
	
	void RefreshArrowCountLabel()
	{
		if( mCurrentArrowCount > 0 )
		{
			if( mEnableAttackCount != null )
			{
				// For example, 7 arrows produce the text "7/ 12".
				mEnableAttackCount.text = mCurrentArrowCount.ToString() + "/ 12";
			}
		}
		else
		{
			if( mEnableAttackCount != null )
			{
				mEnableAttackCount.text = "RELOAD";
			}
		}	
	}
	
	public bool IsEnableShotArrow()
	{
		return ( mCurrentArrowCount > 0 ) ? true : false;
	}

	public void ReloadArrow()
	{
		StartCoroutine( ReloadingTimer( mArrowReloadTime ) );
		
	}
	
	public void ResetReloadState()
	{
		// Cancels any reload in progress before the immediate zero-time refill.
		StopAllCoroutines();
		
		StartCoroutine( ReloadingTimer( 0.0f ) );
	}

}
