/*
 * Tracks which of a hero's active skills can be fired and when, counting down each skill's active
 * duration, then its cooldown, plus a 3-second lockout shared by every skill after any use.
 * SettingHeroKey must run first: it fills mEnableSkillList from the hero and skill tables and
 * shortens cooldowns by passive and equipment percentages. TryToSkillAction asks
 * GetEnableSkillList and IsEnableSkill which skills are free, starts the chosen skill's timers,
 * then passes the key to ActionSkill. ActionSkill calls the matching method on the
 * csNewCharacterController of the same GameObject. Update runs all timers down each frame, turning
 * an expired duration into a cooldown and clearing flags at zero.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class csSkillCoolTimeController : MonoBehaviour
{
	public int mCurrentArrowCount = 12;
	public bool mIgnoreReload = false; 
	public float mAttackCoolTime = 0.0f;
	public float mCurrentAttackCoolTime = 0.0f;
	public float mArrowReloadTime = 0.0f;
	public float mArrowStandardReloadTime = 0.0f;


	private bool mEnableState = true;

	public bool mIsGlobalCoolTime = false;
	/// <summary>
	/// Seconds left on the lockout shared by all skills; TryToSkillAction sets it to 3 and Update
	/// counts it down.
	/// </summary>
	public float mGlobalCoomTime = 0.0f;

	/// <summary>
	/// Keyed by skill key. Values are class instances, so changes made through a looked-up item, as
	/// in Update and TryToSkillAction, change the stored entry.
	/// </summary>
	public Dictionary<string, SkillStateInfoItem> mEnableSkillList = new Dictionary<string, SkillStateInfoItem>();

	// Use this for initialization
	void Start ()
	{
	}

	/// <summary>
	/// Reads the hero's table row by _heroInfo["key"] and registers up to three active skills;
	/// _heroInfo also carries each slot's learned level under "askill1_Info" to "askill3_Info".
	/// Entries are added or overwritten but the dictionary is not cleared here, so a skill added by
	/// an earlier call stays.
	/// </summary>
	public void SettingHeroKey(Dictionary<string, string> _heroInfo)
	{
		Debug.Log("SettingHeroKey");
		mIgnoreReload = false; 

		Dictionary<string, string> tHeroData = csHeroInfoManager.GetHeroInfo_Table(_heroInfo["key"]);

		
		// Both reload fields are set together from reload_time; the text "NULL" there gives 0.
		string tReload = tHeroData["reload_time"]; 
		if(tReload != "NULL")
		{
			mArrowReloadTime = float.Parse(tReload); 
			mArrowStandardReloadTime = float.Parse(tReload); 
		}
		else
		{
			mArrowReloadTime = 0.0f; 
			mArrowStandardReloadTime = 0.0f; 
		}
		
		// 패시브 스킬 계산 
		float tCoolTimeDecreasePercent = 0.0f; 
		// The cooldown reduction in percent is the Skill_34 passive value plus the equipment stat,
		// added together.
		if(csPlayerController.GetInstance().mPassiveMerge.ContainsKey("Skill_34"))
		{
			string tPercentStr = csPlayerController.GetInstance().mPassiveMerge["Skill_34"];
			tCoolTimeDecreasePercent = float.Parse(tPercentStr); 
			
		}

		csNewCharacterController tCharacterController = gameObject.GetComponent<csNewCharacterController>(); 
		if(tCharacterController.mHeroInfoContainer.ContainsKey("equip_stat_skill_cool_per"))
		{
			string tPercentStr = tCharacterController.mHeroInfoContainer["equip_stat_skill_cool_per"];
			tCoolTimeDecreasePercent += float.Parse(tPercentStr);
		}
		
		// In PVP the combined reduction is capped at 75 percent, e.g. 50 + 40 = 90 becomes 75;
		// elsewhere it is not capped.
		if(csStageController.GetSelectMap()["TYPE"] == "PVP")
		{
			if(tCoolTimeDecreasePercent > 75.0f)
				tCoolTimeDecreasePercent = 75.0f; 
		}
		
		Dictionary<string, string> tHeroSkills = _heroInfo;	

		for(int ti = 1; ti <= 3; ti++)
		{
			// The slot's skill key comes from the hero table while its level comes from _heroInfo;
			// a slot with no _Info entry or with level 0 is skipped.
			string tSkillKey = tHeroData["askill" + ti.ToString()];
		
			if(tHeroSkills.ContainsKey("askill" + ti.ToString() + "_Info"))
			{			
				Dictionary<string, string> tSkillData = csTableManager.GetInstance().GetTableDataDic(csTableManager.TABLEKEY.TABLEKEY_Skill)[tSkillKey];

				string tSkillLevelStr = tHeroSkills["askill" + ti.ToString() + "_Info"];
				int tSkillLevel = int.Parse(tSkillLevelStr);
				if( tSkillLevel > 0)
				{
					// 사용가능 스킬에 추가							
					SkillStateInfoItem tSkillController = new SkillStateInfoItem();
					tSkillController.mSkillKey = tSkillKey;
											
					// Example: cool_time 20 with a 30 percent reduction gives 20 - 20 * 30 / 100 =
					// 14 seconds. A reduction above 100 percent would go below zero, which the
					// clamp turns into 0.
					float tStandardCoolTime = float.Parse(tSkillData["cool_time"]);
					
					// 패시브 스킬 계산 
					tStandardCoolTime -= tStandardCoolTime * tCoolTimeDecreasePercent / 100.0f;
					
					if(tStandardCoolTime < 0.0f)
						tStandardCoolTime = 0.0f;
					// Current values start equal to the standard ones and both flags stay false,
					// so a newly registered skill is usable at once.
					tSkillController.mStandardSkillCoolTime = tStandardCoolTime;
					tSkillController.mSkillCoolTime = tSkillController.mStandardSkillCoolTime;

					tSkillController.mStandardDurationTime = float.Parse(tSkillData["duration"]);
					tSkillController.mDurationTime = tSkillController.mStandardDurationTime;
					
					mEnableSkillList[tSkillKey] = tSkillController;
				}
			}			
		}
	}
	
	// 스킬 사용 시도 
	public string TryToSkillAction(string _skillKey = "")
	{
		// With an empty _skillKey a random usable skill is picked; a named key is used only if it
		// is usable right now. Returns the key used, or an empty string when nothing was fired.
		List<string> tEnableSkillList = GetEnableSkillList();
		
		if(_skillKey != string.Empty)
		{
			if(tEnableSkillList.Contains(_skillKey) == false)
				return string.Empty;
		}
		
		if(tEnableSkillList.Count == 0)
			return string.Empty;
		
		// Random.Range with int arguments excludes the upper bound, so the index stays within 0 to
		// Count - 1.
		string tSkillKey = _skillKey == string.Empty ? tEnableSkillList[UnityEngine.Random.Range(0, tEnableSkillList.Count)] : _skillKey;
		
		
		SkillStateInfoItem tSkillCoolTimeController = mEnableSkillList[tSkillKey];
		// A skill with a duration starts only its duration here; Update starts its cooldown when
		// the duration runs out. Only skills without a duration start their cooldown at once.
		if(tSkillCoolTimeController.mStandardDurationTime > 0)
		{
			tSkillCoolTimeController.mDurationTime = tSkillCoolTimeController.mStandardDurationTime;
			tSkillCoolTimeController.mIsDuration = true;
		}
		else if(tSkillCoolTimeController.mStandardSkillCoolTime > 0)
		{
			tSkillCoolTimeController.mSkillCoolTime = tSkillCoolTimeController.mStandardSkillCoolTime;
			tSkillCoolTimeController.mIsCoolTime = true;
		}
		
		// Any skill use blocks every skill for 3 seconds through IsEnableSkill.
		mGlobalCoomTime = 3.0f;
		mIsGlobalCoolTime = true;
		
		// Timers and the lockout are set before the action is dispatched, so IsEnableSkill already
		// reports the skill unusable while its action runs.
		ActionSkill(tSkillKey);
		
		return tSkillKey;
	}	
	
	/// <summary>
	/// Puts every skill that has a cooldown on cooldown at once, capped at 30 seconds: a 45-second
	/// skill starts at 30, a 12-second one at 12. Durations and the global lockout are left as they
	/// are.
	/// </summary>
	public void StartALLSkillCoolTime()
	{
		foreach(string tKey in mEnableSkillList.Keys)
		{
			SkillStateInfoItem tInfoItem = mEnableSkillList[tKey];
			if(tInfoItem.mStandardSkillCoolTime > 0)
			{
				if(tInfoItem.mStandardSkillCoolTime > 30.0f)					
					tInfoItem.mSkillCoolTime = 30.0f;
				else
					tInfoItem.mSkillCoolTime = tInfoItem.mStandardSkillCoolTime;
				tInfoItem.mIsCoolTime = true;
			}
		}
	}
	
	/// <summary>
	/// Keys of all registered skills for which IsEnableSkill currently returns true; an empty list
	/// when none are free.
	/// </summary>
	public List<string> GetEnableSkillList()
	{		
		
		List<string> tReturnValue = new List<string>();
		
		foreach(string tKey in mEnableSkillList.Keys)
		{
			if(IsEnableSkill(tKey))
			{
				tReturnValue.Add(tKey);
			}
		}
		
		return tReturnValue;
	}
	
	
	/// <summary>
	/// A skill is usable only if it is registered, is neither cooling down nor running its
	/// duration, and the global lockout is off.
	/// </summary>
	public bool IsEnableSkill(string _skillKey)
	{
		
		if(mEnableSkillList.ContainsKey(_skillKey) == false)
			return false;
		
		SkillStateInfoItem tSkillInfo = mEnableSkillList[_skillKey];
		
		if(tSkillInfo.mIsCoolTime)
			return false;
		else if(tSkillInfo.mIsDuration)
			return false;
		else if(mIsGlobalCoolTime == true)
			return false; 
		
		// Skill_52 also needs at least one ally in the WaitingDie state. In PVP the fallen list
		// for this character's side is checked; outside PVP the party members are.
		if(_skillKey == "Skill_52") // 부활 
		{
			List<GameObject> tAllyContainer = new List<GameObject>();
			if(csStageController.GetSelectMap()["TYPE"] == "PVP")
			{
				// A character type other than Player or PVP_Enermy leaves the list empty, so
				// Skill_52 is reported unusable.
				csHPBase.CharacterType tTargetType = gameObject.GetComponent<csHPBase>().GetCharacterType();   
				if(tTargetType == csHPBase.CharacterType.CharacterType_Player)
				{
					tAllyContainer = csPlayerController.GetInstance().mPVPMyDieContainer;
				}
				else if(tTargetType == csHPBase.CharacterType.CharacterType_PVP_Enermy)
				{
					tAllyContainer = csPlayerController.GetInstance().mPVPEnemyDieContainer;
				}
			}
			else
			{
				tAllyContainer = csPlayerController.GetInstance().GetPartyMembers();
			}
			
			
			
			
			
			bool tIsDieAlly = false;
			for(int ti = 0; ti < tAllyContainer.Count; ti++)
			{
				if(tAllyContainer[ti].GetComponent<csNewCharacterController>().GetCharacterState() == csNewCharacterController.CharStatus.CharStatus_WaitingDie)
				{
					tIsDieAlly = true;
					break;
				}
			}
			
			if(tIsDieAlly == true)
			{
				return true;
			}
			else
				return false;
		}
		return true;
	}
	/// <summary>
	/// Sends a skill key to the csNewCharacterController method with the same number; a key with no
	/// case does nothing.
	/// </summary>
	public void ActionSkill(string _skillKey)
	{
		csNewCharacterController tChacracterController = gameObject.GetComponent<csNewCharacterController>();
		switch(_skillKey)
		{
		case "Skill_01":
		{
			tChacracterController.Action_Skill_01();
		}break;
		case "Skill_02":
		{
			tChacracterController.Action_Skill_02();
		}break;
		case "Skill_03":
		{
			tChacracterController.Action_Skill_03();
		}break;
		case "Skill_04":
		{
			tChacracterController.Action_Skill_04();
		}break;
		case "Skill_05":
		{
			tChacracterController.Action_Skill_05();
		}break;
		case "Skill_06":
		{
			tChacracterController.Action_Skill_06();
		}break;
		case "Skill_07":
		{
			tChacracterController.Action_Skill_07();
		}break;
		case "Skill_08":
		{
			tChacracterController.Action_Skill_08();
		}break;
		case "Skill_09":
		{
			tChacracterController.Action_Skill_09();
		}break;
		case "Skill_10":
		{
			tChacracterController.Action_Skill_10();
		}break;
		case "Skill_11":
		{
			tChacracterController.Action_Skill_11();
		}break;
		case "Skill_12":
		{
			tChacracterController.Action_Skill_12();
		}break;
		case "Skill_13":
		{
			tChacracterController.Action_Skill_13();
		}break;
		case "Skill_14":
		{
			tChacracterController.Action_Skill_14();
		}break;
		case "Skill_15":
		{
			tChacracterController.Action_Skill_15();
		}break;
		case "Skill_16":
		{
			tChacracterController.Action_Skill_16();
		}break;
		case "Skill_17":
		{
			tChacracterController.Action_Skill_17();
		}break;
		case "Skill_18":
		{
			tChacracterController.Action_Skill_18();
		}break;
		case "Skill_19":
		{
			tChacracterController.Action_Skill_19();
		}break;
		case "Skill_20":
		{
			tChacracterController.Action_Skill_20();
		}break;
		case "Skill_21":
		{
			tChacracterController.Action_Skill_21();
		}break;

		case "Skill_52":
		{
			tChacracterController.Action_Skill_52();
		}break;
		}
	}

	
	/// <summary>
	/// Returns the registered item for the key, or null if the hero has no such skill.
	/// </summary>
	public SkillStateInfoItem GetSkillInfo(string _skillKey)
	{
		if(mEnableSkillList.ContainsKey(_skillKey))
		{
			return mEnableSkillList[_skillKey];
		}
		
		return null;
	}
	
	// Update is called once per frame
	void Update ()
	{		
		// Item fields change inside the loop but no keys are added or removed, so iterating Keys
		// stays valid.
		foreach(string tKey in mEnableSkillList.Keys)
		{
			SkillStateInfoItem tInfoItem = mEnableSkillList[tKey];
			if(tInfoItem.mIsDuration)
			{
				tInfoItem.mDurationTime -= Time.deltaTime;
				
				// The duration ends only once it drops below zero; a positive standard cooldown
				// then starts from its full value, and the cooldown block below already subtracts
				// this frame's deltaTime.
				if(tInfoItem.mDurationTime < 0)
				{
					tInfoItem.mIsDuration = false;
					float tCoolTime = tInfoItem.mStandardSkillCoolTime;
					if(tCoolTime > 0)
					{
						tInfoItem.mSkillCoolTime = tCoolTime;
						tInfoItem.mIsCoolTime = true;
					}
				}
			}
			
			if(tInfoItem.mIsCoolTime)
			{
				tInfoItem.mSkillCoolTime -= Time.deltaTime;
				// Example: 0.02 s left and a 0.033 s frame gives -0.013, which clears the flag;
				// the overshoot is not carried over.
				if(tInfoItem.mSkillCoolTime <= 0.0f)
				{
					tInfoItem.mIsCoolTime = false;
				}
			}
		}
		
		if(mIsGlobalCoolTime)
		{
			mGlobalCoomTime -= Time.deltaTime;
			if(mGlobalCoomTime <= 0.0f)
			{
				mIsGlobalCoolTime = false;
			}
		}
	}

	
	/// <summary>
	/// Per-skill timer state: the standard values are the full lengths set at registration, the
	/// others the time left, and the two flags mark which timer is running.
	/// </summary>
	public class SkillStateInfoItem
	{
		public string mSkillKey = string.Empty;
		
		public bool mIsEnable = false;
		public bool mIsCoolTime = false;
		public float mSkillCoolTime = 0.0f;
		public float mStandardSkillCoolTime = 0.0f;
		public bool mIsDuration = false;
		public float mDurationTime = 0.0f;
		public float mStandardDurationTime = 0.0f;
	}
}
