/*
 * Shows one skill button in the play screen and keeps it in step with the hero's skill cooldown
 * state. SettingSkillInfo binds the cell to a hero object and a skill table row, and it must run
 * first because it supplies the cooldown controller that every other method reads. After that,
 * CheckStateRepeater polls that controller every 0.1 seconds and drives the buff gauge, the
 * cooldown gauge and text, and the global cooldown overlay. A press goes through
 * ButtonActionSkill, and the cooldown controller decides whether the skill actually fires.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class csUIPlayGameBottomSkillCell : MonoBehaviour {

	public string mSkillKey = string.Empty;
	
	public enum SkillActiveState
	{
		SkillActiveState_Default,
		SkillActiveState_Duration,
		SkillActiveState_CoolTime
	}

	public csUIJoystickController mJoyStickController;

	
	
	public Image mSkillIconImage;
	public Text mManaInfoText;
	public GameObject mCoolTimeBaseObject;
	public Image mCoolTimeGuage;
	public Text mCoolTimetext;

	public GameObject mBuffEffectObject;
	public Image mBuffEffectGuage;
	
	public GameObject mInteractionEffectBase;
	public Animator mInteractionEffectAnimator;
	public GameObject mLockBaseObject;
	
	/// <summary>
	/// Holds the skill table row for mSkillKey, such as its "icon" column, and is replaced on each
	/// SettingSkillInfo call.
	/// </summary>
	public Dictionary<string,string> mSkillInfoDic = new Dictionary<string, string>();
	
	public SkillActiveState mSkillState = SkillActiveState.SkillActiveState_Default;
	public csNewCharacterController mMainCharacterController;
	public GameObject mGlobalCoolTimeObject;
	public Image mGlobalCoolTimeProgress;
	/// <summary>
	/// Starts true so that the "cooldone" trigger fires only after the repeater has seen a cooldown
	/// running and then ending.
	/// </summary>
	private bool mIsCoolTimeDoneState = true;
	
	private csSkillCoolTimeController mHeroSkillController;
	// Use this for initialization
	void Start () {
	
	}
	
	void OnEnable( )
	{
	}
	
	void OnDisable( )
	{
	}
	private int countReviveCount ;
	void OnMPChangeDelegate( BigInteger _mp )
	{
		
		RefreshState();
	}
	

	/// <summary>
	/// The skill key must exist in the skill table, because the dictionary indexer throws on a
	/// missing key. A disabled cell still gets its icon and the polling repeater.
	/// </summary>
	public void SettingSkillInfo( string _skillKey , bool _isEnable , GameObject _playerObject )
	{
		mMainCharacterController = _playerObject.GetComponent<csNewCharacterController>();
		mHeroSkillController = _playerObject.GetComponent<csSkillCoolTimeController>();
		
		mSkillKey = _skillKey;
		mSkillInfoDic = csTableManager.GetInstance().GetTableDataDic( csTableManager.TABLEKEY.TABLEKEY_Skill )[ mSkillKey ];

		
		string iconString = mSkillInfoDic[ "icon" ];

		mSkillIconImage.sprite = csSpriteRESManager.GetInstance().GetSprite( iconString );
		mLockBaseObject.SetActive( !_isEnable );

		mCoolTimeBaseObject.SetActive( true );
		mCoolTimetext.gameObject.SetActive( false );
		
		if( _isEnable == true )
		{
			mInteractionEffectBase.SetActive( true );
			RefreshState();
		}
		else
		{
			mInteractionEffectBase.SetActive( false );
		}
		
		// The guard stops repeated setups, such as switching heroes, from stacking extra
		// repeaters. The method name string must match CheckStateRepeater exactly.
		if( IsInvoking( "CheckStateRepeater" ) == false )
		{
			InvokeRepeating( "CheckStateRepeater" , 0.0f , 0.1f );
		}
	}

	/// <summary>
	/// The touch animation and sound play even when the skill is refused, because TryToSkillAction
	/// alone decides whether the skill fires.
	/// </summary>
	public void ButtonActionSkill()
	{
		csBGMManager.PlayEffect( "Sound_Button00" );
		mInteractionEffectAnimator.SetTrigger( "touch" );
		mHeroSkillController.TryToSkillAction( mSkillKey );
	}
	
	public bool IsEnableSkill()
	{
		return mHeroSkillController.IsEnableSkill( mSkillKey );
	}
	
	public void ResetAndRefresh()
	{
		mBuffEffectObject.SetActive( false );
		mCoolTimetext.gameObject.SetActive( false );
		mGlobalCoolTimeObject.SetActive( false );
		
		RefreshState();
	}
	
	public void RefreshState()
	{
		mInteractionEffectAnimator.SetTrigger( "cooldone" );
	}

	void SkillAction()
	{
		
		GameObject heroObject = csPlayerController.GetInstance().GetMainCharacter( csHPBase.CharacterType.CharacterType_Player );
		csSkillCoolTimeController skillCoolTimerController = heroObject.GetComponent<csSkillCoolTimeController>();
		
		skillCoolTimerController.ActionSkill( mSkillKey );
		mJoyStickController.StartGlobalCoolTime();
	}
	
		
	
	
	public void StartGlobalCoolTime()
	{
		mGlobalCoolTimeObject.SetActive( true );
		mGlobalCoolTimeProgress.fillAmount = 1.0f;
	}
	
	void Update()
	{
		
	}
	
	
	
	public void CheckStateRepeater()
	{
		csSkillCoolTimeController.SkillStateInfoItem stateInfo = mHeroSkillController.GetSkillInfo( mSkillKey );
		
		// With no state entry for this key, the gauges and objects keep whatever they showed
		// before.
		if( stateInfo == null )
			return;
		
		mBuffEffectObject.SetActive( stateInfo.mIsDuration );
		mCoolTimetext.gameObject.SetActive( stateInfo.mIsCoolTime );

		mGlobalCoolTimeObject.SetActive( mHeroSkillController.mIsGlobalCoolTime );
		
		if( stateInfo.mIsDuration == true )
		{
			// Shows the fraction of the buff time that remains. For example, 3 out of 12 seconds
			// gives 0.25.
			mBuffEffectGuage.fillAmount = ( ( float )stateInfo.mDurationTime ) / ( ( float )stateInfo.mStandardDurationTime );

		}
		
		if( stateInfo.mIsCoolTime == true )
		{
			
			mCoolTimeGuage.fillAmount = ( ( float )stateInfo.mSkillCoolTime ) / ( ( float )stateInfo.mStandardSkillCoolTime );
			// The cast truncates the value, so 4.9 seconds left displays as "4".
			mCoolTimetext.text = ( ( int )stateInfo.mSkillCoolTime ).ToString();
			mIsCoolTimeDoneState = false;
		}
		else 
		{
			mCoolTimeGuage.fillAmount = 0.0f;
			// The "cooldone" trigger fires once per cooldown, on the first poll after mIsCoolTime
			// turns false.
			if( mIsCoolTimeDoneState == false )
			{
				mIsCoolTimeDoneState = true;
				mInteractionEffectAnimator.SetTrigger( "cooldone" );
			}
		}
		
		
		if( mHeroSkillController.mIsGlobalCoolTime == true )
		{
			
			// The fill is scaled against a fixed 3 seconds, so a global cooldown of 1.5 gives 0.5.
			mGlobalCoolTimeProgress.fillAmount = mHeroSkillController.mGlobalCoomTime / 3.0f;
		}
		else
		{
			mGlobalCoolTimeProgress.fillAmount = 0.0f;
		}
	
	}
	
}
