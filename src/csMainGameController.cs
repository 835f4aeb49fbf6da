/*
 * Runs the main (non-battle) scene and a set of one-time save-data migrations. Start optionally
 * launches the tutorial, resets timer and dungeon state, applies the stored BGM and effect mute
 * flags, refreshes the account, hero and character-cell data, and points the GLink widget at a
 * channel chosen by language code. Update_Info_Change runs seven migrations in a fixed order, then
 * converts hero info to the hero key list. Each migration reads a flag key from csPlayerSecure,
 * does its work only when the flag is not "Y", and sets the flag afterwards, so it applies once
 * per saved profile. DataSaveError and Listener together quit the app after a save failure.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using System.Text;

public class csMainGameController : csGameController
{
	/// <summary>
	/// Cached singleton, filled lazily by GetGameController and cleared by OnDestory.
	/// </summary>
	public static csMainGameController	_instance			= null;
	
	public List<csMainCharInfoCell>		mCharInfoContainer	= new List<csMainCharInfoCell>();
	
	public UnityEngine.UI.Text			mSalaryPointText;

	
	/// <summary>
	/// Finds the scene object named "GameController" on first use and caches its component; that
	/// object must exist, or go is null and GetComponent throws.
	/// </summary>
	public static csMainGameController GetGameController()
	{
		if (_instance == null)
		{
			GameObject go = GameObject.Find ("GameController");
			_instance = go.GetComponent<csMainGameController>();
		}
		
		return _instance;
	}

	/// <summary>
	/// Dropping the cached reference makes the next GetGameController search the scene again
	/// instead of returning a destroyed component.
	/// </summary>
	private void OnDestory()
	{
		_instance = null;
	}
	
	// Use this for initialization
	void Start ()
	{
		// The tutorial starts only in the default tutorial state; the rest of Start runs either
		// way.
		if (csTutorialManager.CheckTutorialState() == csTutorialManager.EnableTutoralState.EnableTutoralState_Default)
		{
			this.gameObject.GetComponent<csTutorialMainGame>().StartTutorialMainGame ();
		}
		
		csTimerCheckedUtill.GetInstance().GemUseTimeSetting ();

		// An empty CurrentDungeonState marks that no dungeon is in progress when the main scene
		// opens.
		csPlayerSecure.GetInstance().SetString ("CurrentDungeonState",string.Empty);
		
		string soundState = csPlayerSecure.GetInstance().GetString ("BGM_STATE");
		// An unset flag reads as empty and counts as "Y", so sound is on by default; any other
		// value mutes the category.
		if (soundState == "Y" || soundState == string.Empty)
		{
			AudioController.SetCategoryVolume("BGM",1.0f);
		}
		else
		{
			AudioController.SetCategoryVolume("BGM",0.0f);
		}
		
		soundState = csPlayerSecure.GetInstance().GetString ("EFF_STATE");
		if (soundState == "Y" || soundState == string.Empty)
		{
			AudioController.SetCategoryVolume("EFFECT",1.0f);
		}
		else
		{
			AudioController.SetCategoryVolume("EFFECT",0.0f);
		}
		
		csBGMManager.PlayBGM ("BGM_00_CharaSelect");
		
		csAccountSkillManager.Refresh ();
		
		csHeroInfoManager.CheckUpdateSetting ();
		
		RefreshCellList ();
		
		//부스트 웹
		string countryCode = csStringUtill.GetLanguageCode();
		// For language codes other than en, jp and tw, the channel code stays empty and is still
		// passed to GLink.
		string channelCode = string.Empty;

		if(countryCode=="en")
		{
			channelCode="YOUR_CHANNEL_CODE_EN";
		}
		else if(countryCode=="jp")
		{
			channelCode="YOUR_CHANNEL_CODE_JP";
		}
		else if(countryCode=="tw")
		{
			channelCode="YOUR_CHANNEL_CODE_TW";
		}
		
		// The channel code must be set before executeHome opens the widget; the widget start
		// position is the one given by setWidgetStartPosition(false, 60).
		GLink.sharedInstance().setChannelCode(channelCode);
		GLink.sharedInstance().setWidgetStartPosition (false,60);
		GLink.sharedInstance().executeHome();
	}
	
	// Update is called once per frame
	void Update ()
	{

	}
	
	/// <summary>
	/// Asks every character cell in mCharInfoContainer, in list order, to reload its own data.
	/// </summary>
	public void RefreshCellList()
	{
		for (int i=0;i<mCharInfoContainer.Count;i++)
		{
			csMainCharInfoCell infoCell = mCharInfoContainer[i];
			infoCell.RefreshData ();
		}
	}
	
	/// <summary>
	/// Order matters: HeroInfo_05_30 rebuilds hero records before HeroStat_Renewal refunds and
	/// resets them, and Hero_SkillRenewal then refills the skill _Info slots. Each step checks its
	/// own flag, so calling this again only runs the steps that have not finished.
	/// </summary>
	public static void Update_Info_Change()
	{
		Update_05_08 ();
		
		HeroInfo_05_30 ();
		
		HeroStat_Renewal ();

		Hero_SkillRenewal ();

		EquipItemPidListRenewal ();

		InventorySlotReset ();

		ItemCollectionNewIconSetting ();

		csHeroInfoManager.HeroInfoToHeroKeyList ();
	}

	/// <summary>
	/// Grants bonus heroes to players who hold the TotalLv_Get_State_3 or TotalLv_Get_State_4
	/// flags. The Update_05_08 flag is set at the end even when neither bonus applies, so the grant
	/// can never repeat.
	/// </summary>
	private static void Update_05_08()
	{
		string updateState = csPlayerSecure.GetInstance().GetString ("Update_05_08");
		if(updateState != "Y")
		{
			// Three EPIC heroes by default, or 3*3 = 9 when LeveUp_Triple_State is "Y"; the LEGEND
			// grant below is always three.
			int bonusCount = 3;
			
			string stateGetString = csPlayerSecure.GetInstance().GetString ("LeveUp_Triple_State");
			if(stateGetString == "Y")
			{
				bonusCount = 3*3;
			}
			
			stateGetString = csPlayerSecure.GetInstance().GetString ("TotalLv_Get_State_3");
			if(stateGetString=="Y")
			{
				//EPIC 스킬 세팅 ALL 에픽 영웅 한명 리플 9
				for(int i=0;i<bonusCount;i++)
				{
					string[] stat_CustomInfo = new string[]{"0","0","100","0","0"};
					string getHeroKey =	csHeroInfoManager.RandomHeroAdd("All","EPIC","EPIC",stat_CustomInfo);
					
					// A returned key containing "NULL" means no hero was added, so 3 box keys are
					// given in its place; with nine failures that is 27 keys.
					if(getHeroKey.Contains ("NULL"))
					{	
						csCashItemInfoManager.GetInstance().AddItemCountCash(csCashItemInfoManager.CashStateType.CashStateType_BOXKEY, 3);
						continue;
					}
				}
				
				// Both bonus branches set the same Update_05_08_Get_State flag, so it only records
				// that at least one of them ran.
				csPlayerSecure.GetInstance().SetString ("Update_05_08_Get_State","Y");
			}

			stateGetString = csPlayerSecure.GetInstance().GetString ("TotalLv_Get_State_4");
			if(stateGetString=="Y")
			{
				//LEGEND SSR 스킬 세팅 ALL 레전드 영웅 한명 리플 3
				for(int i=0;i<3;i++)
				{
					string[] stat_CustomInfo = new string[]{"0","0","0","100","0"};
					string getHeroKey =	csHeroInfoManager.RandomHeroAdd("All","LEGEND","LEGEND",stat_CustomInfo);
					
					if(getHeroKey.Contains ("NULL"))
					{	
						csCashItemInfoManager.GetInstance().AddItemCountCash(csCashItemInfoManager.CashStateType.CashStateType_BOXKEY, 5);
						continue;
					}
				}
				
				
				csPlayerSecure.GetInstance().SetString ("Update_05_08_Get_State","Y");
			}
			
			// Set after both branches, so a crash midway leaves the flag unset and the grants run
			// again on the next launch.
			csPlayerSecure.GetInstance().SetString ("Update_05_08","Y");
		}
	}
	
	/// <summary>
	/// Rebuilds the record of each owned hero that still has an "ats" entry. Only the listed core
	/// fields, the hero's own skill levels and recomputed stats are kept, and SetHeroInfo replaces
	/// the whole record, so "ats" and any other keys are dropped. The record must hold every copied
	/// key, or the indexer throws.
	/// </summary>
	private static void HeroInfo_05_30()
	{
		//1. 영웅 
		string heroInfoState = csPlayerSecure.GetInstance().GetString ("HeroInfo_05_30");
		if(heroInfoState != "Y")
		{
			List<string> allHeroKeyList = csHeroInfoManager.GetEnableHeroKeyList(true); 
			allHeroKeyList.AddRange(csHeroInfoManager.GetEnableHeroKeyList(false)) ;
			
			for(int i=0;i<allHeroKeyList.Count;i++)
			{
				Dictionary<string,string> bounceCheck_HeroInfo = csHeroInfoManager.GetHeroInfo(allHeroKeyList[i]);
				// Only records with an "ats" key are rebuilt; the rest are left as they are.
				if(bounceCheck_HeroInfo.ContainsKey ("ats"))
				{
					// A fresh dictionary is used so that only the fields added below survive.
					Dictionary<string,string> heroInfo = new Dictionary<string,string>();
					
					heroInfo.Add ("KEY",bounceCheck_HeroInfo["KEY"]);
					heroInfo.Add ("LEV",bounceCheck_HeroInfo["LEV"]);
					heroInfo.Add ("HeroEXP",bounceCheck_HeroInfo["HeroEXP"]);
					
					heroInfo.Add ("StatPoint",bounceCheck_HeroInfo["StatPoint"]);
					heroInfo.Add ("SkillPoint",bounceCheck_HeroInfo["SkillPoint"]);	
					heroInfo.Add ("CURRENT_EXP",bounceCheck_HeroInfo["CURRENT_EXP"]);
					heroInfo.Add ("ReinforceLEV",bounceCheck_HeroInfo["ReinforceLEV"]);
					heroInfo.Add ("BossBattleState",bounceCheck_HeroInfo["BossBattleState"]);
					heroInfo.Add ("SuperReinforceLEV",bounceCheck_HeroInfo["SuperReinforceLEV"]);
					Dictionary<string,string> heroInfoTable = csHeroInfoManager.GetHeroInfo_Table(allHeroKeyList[i]);
					//스킬  스킬정보 만들어주기 
					//기본스킬
					List<string> pskillKeyList = new List<string>();
					List<string> dicKeyList = new List<string>();
					if(heroInfoTable["askill1"] != "NULL")
					{
						pskillKeyList.Add(heroInfoTable["askill1"]);
						dicKeyList.Add ("askill1_Info");
					}
					if(heroInfoTable["askill2"] != "NULL")
					{
						pskillKeyList.Add(heroInfoTable["askill2"]);
						dicKeyList.Add ("askill2_Info");
					}
					if(heroInfoTable["askill3"] != "NULL")
					{
						pskillKeyList.Add(heroInfoTable["askill3"]);
						dicKeyList.Add ("askill3_Info");
					}
					//패시브 스킬
					if(heroInfoTable["pskill1"] != "NULL")
					{
						pskillKeyList.Add(heroInfoTable["pskill1"]);
						dicKeyList.Add ("pskill1_Info");
					}
					if(heroInfoTable["pskill2"] != "NULL")
					{
						pskillKeyList.Add(heroInfoTable["pskill2"]);
						dicKeyList.Add ("pskill2_Info");
					}
					if(heroInfoTable["pskill3"] != "NULL")
					{
						pskillKeyList.Add(heroInfoTable["pskill3"]);
						dicKeyList.Add ("pskill3_Info");
					}
					if(heroInfoTable["pskill4"] != "NULL")
					{
						pskillKeyList.Add(heroInfoTable["pskill4"]);
						dicKeyList.Add ("pskill4_Info");
					}
					if(heroInfoTable["pskill5"] != "NULL")
					{
						pskillKeyList.Add(heroInfoTable["pskill5"]);
						dicKeyList.Add ("pskill5_Info");
					}
					
					// Each skill level is stored twice: under the skill's own key and under the
					// slot key (for example "askill2_Info") of the table column it came from.
					// Skills the record lacks are skipped.
					for(int j=0;j<pskillKeyList.Count;j++)
					{
						if(bounceCheck_HeroInfo.ContainsKey (pskillKeyList[j]))
						{
							heroInfo.Add (pskillKeyList [j],bounceCheck_HeroInfo[pskillKeyList[j]]);
							heroInfo.Add (dicKeyList[j],bounceCheck_HeroInfo[pskillKeyList[j]]);
						}
					}

					int getLv = int.Parse (bounceCheck_HeroInfo["LEV"]);

					int STR_BaseValue = int.Parse (heroInfoTable ["str"]);
					int STR_IncValue = int.Parse (heroInfoTable ["str_inc"]);//기본능력치 증가치 
					
					int DEX_BaseValue = int.Parse (heroInfoTable ["dex"]);	
					int DEX_IncValue = int.Parse (heroInfoTable ["dex_inc"]);
					
					int INT_BaseValue = int.Parse (heroInfoTable ["int"]);
					int INT_IncValue = int.Parse (heroInfoTable ["int_inc"]);
					
					int CON_BaseValue = int.Parse (heroInfoTable ["con"]);
					int CON_IncValue = int.Parse (heroInfoTable ["con_inc"]);
					
					int STR_PassiveValue = int.Parse (bounceCheck_HeroInfo["str"]);
					int DEX_PassiveValue = int.Parse (bounceCheck_HeroInfo["dex"]);
					int INT_PassiveValue = int.Parse (bounceCheck_HeroInfo["int"]);
					int CON_PassiveValue = int.Parse (bounceCheck_HeroInfo["con"]);
					
					// Stored stats held totals; this keeps only the part above the hero's base
					// growth. Example: stored str 30, base 10, increment 2 at level 5 gives 30 -
					// (10 + 4*2) = 12. A result below zero is clamped to 0.
					STR_PassiveValue -=  STR_BaseValue + ((getLv-1)*STR_IncValue);
					if(STR_PassiveValue<0)
					{
						STR_PassiveValue = 0;
					}
					
					DEX_PassiveValue -=  DEX_BaseValue +((getLv-1)*DEX_IncValue);
					if(DEX_PassiveValue<0)
					{
						DEX_PassiveValue = 0;
					}
					
					INT_PassiveValue -=  INT_BaseValue + ((getLv-1)*INT_IncValue);
					if(INT_PassiveValue<0)
					{
						INT_PassiveValue = 0;
					}
					
					CON_PassiveValue -=  CON_BaseValue + ((getLv-1)*CON_IncValue);
					if(CON_PassiveValue<0)
					{
						CON_PassiveValue = 0;
					}
					
					heroInfo.Add ("str",STR_PassiveValue.ToString());
					heroInfo.Add ("dex",DEX_PassiveValue.ToString());
					heroInfo.Add ("int",INT_PassiveValue.ToString());
					heroInfo.Add ("con",CON_PassiveValue.ToString());
					
					// Bug_User_State is set to "Y" once any hero needed rebuilding.
					csHeroInfoManager.SetHeroInfo (allHeroKeyList[i],heroInfo);
					
					csPlayerSecure.GetInstance().SetString ("Bug_User_State","Y");
				}
				
			}//for(int i=0;i<allHeroKeyList.Count;i++)
			
			//변경 완료
			csPlayerSecure.GetInstance().SetString ("HeroInfo_05_30","Y");
			
		}//if(heroInfoState != "Y")
	}//private static void HeroInfo_05_30()
	
	/// <summary>
	/// Resets every owned hero's skills and stats and refunds the spent points as stat points,
	/// using the older Ago skill and hero tables for costs. It also sets SkillPoint from the level,
	/// recomputes experience and clears all skill slots. If any hero's refund would go below zero,
	/// a single compensation of 5 stat items is given after the loop.
	/// </summary>
	private static void HeroStat_Renewal()
	{
		string heroStatState = csPlayerSecure.GetInstance().GetString ("HeroStat_Renewal");
		if(heroStatState != "Y")
		{
			// Set once any hero's result is clamped, so the compensation below is paid once per
			// profile, not once per hero.
			bool isChanged = false;

			List<string> allHeroKeyList = csHeroInfoManager.GetEnableHeroKeyList(true); 
			allHeroKeyList.AddRange(csHeroInfoManager.GetEnableHeroKeyList(false));
			for(int i=0;i<allHeroKeyList.Count;i++)
			{
				if(allHeroKeyList[i]=="Hero_56")
				{
					Debug.Log ("Temp Hero");
				}

				int needStatPnt = 0;

				Dictionary<string,string> heroTable = csTableManager.GetInstance ().GetTableDataDic (csTableManager.TABLEKEY.TABLEKEY_Ago_Hero,allHeroKeyList[i]);
				
				Dictionary<string,string> heroInfo = csHeroInfoManager.GetHeroInfo (allHeroKeyList[i]);
				
				if(heroInfo!=null)
				{
					//1. 스킬
					for(int j=1;j<=52;j++)
					{
						// Checks the keys Skill_01 to Skill_52; the padding turns j = 7 into
						// "Skill_07".
						string needSkillKey = "Skill_"+j.ToString().PadLeft(2,'0');
						if(heroInfo.ContainsKey (needSkillKey))
						{
							int tableSkillPnt = int.Parse(csTableManager.GetInstance().GetTableDataValue (csTableManager.TABLEKEY.TABLEKEY_Ago_Skill,needSkillKey,"pnt_value"));
							int tableSkillPntInc = int.Parse(csTableManager.GetInstance().GetTableDataValue (csTableManager.TABLEKEY.TABLEKEY_Ago_Skill,needSkillKey,"pnt_inc_value"));
							
							int heroSkillLv = int.Parse (heroInfo[needSkillKey]);
							// Level k of a skill cost pnt + k*inc, so the refund sums those costs.
							// Example: pnt 2, inc 1, level 3 gives 2 + 3 + 4 = 9.
							for(int k=0;k<heroSkillLv;k++)
							{
								needStatPnt += (tableSkillPnt + (k*tableSkillPntInc)); 
							}
							heroInfo[needSkillKey] = "0";
						}// if(heroInfo.ContainsKey (needSkillKey))
					}
					
					//2. STAT
					if(heroInfo.ContainsKey ("str"))
					{
						// The stored stat holds only the bonus above base, so the base is added
						// back before StatUsedPoint works out the points spent from the base up.
						int getStatValue = int.Parse (heroInfo["str"]) + int.Parse (heroTable["str"]);
						needStatPnt += csHeroInfoManager.StatUsedPoint (getStatValue,int.Parse (heroTable["str"]));
					}
					if(heroInfo.ContainsKey ("int"))
					{
						int getStatValue = int.Parse (heroInfo["int"]) + int.Parse (heroTable["int"]);
						needStatPnt += csHeroInfoManager.StatUsedPoint (getStatValue,int.Parse (heroTable["int"]));
					}
					if(heroInfo.ContainsKey ("dex"))
					{
						int getStatValue = int.Parse (heroInfo["dex"]) + int.Parse (heroTable["dex"]);
						needStatPnt += csHeroInfoManager.StatUsedPoint (getStatValue,int.Parse (heroTable["dex"]));
					}
					if(heroInfo.ContainsKey ("con"))
					{
						int getStatValue = int.Parse (heroInfo["con"]) + int.Parse (heroTable["con"]);
						needStatPnt += csHeroInfoManager.StatUsedPoint (getStatValue,int.Parse (heroTable["con"]));
					}
					
					int resultStatPnt = int.Parse(heroInfo["StatPoint"]);
					// Refunded points are added to the points the hero has not spent yet.
					if(needStatPnt>0)
					{
						resultStatPnt += needStatPnt; 
					}
					
					//LEVUP에서 올바르게 지급된 포인트 수
					int givePointStat = 0;
					// Subtracts the points that leveling should have given. levPer10Cal is lev/10
					// rounded up. The first pass adds (lev-1)*4, and each later pass adds the
					// level left after taking off 10 per pass. Example: level 25 gives 96 + 15 + 5
					// = 116.
					int lev = int.Parse(heroInfo["LEV"]);
					int levPer10Cal = lev / 10;
					if(lev%10!=0)
					{
						levPer10Cal++;
					}
					
					for(int j=0;j<levPer10Cal;j++)
					{
						if(j==0)
						{
							givePointStat += (lev-1)*4;
						}
						else
						{
							givePointStat +=lev;
						}
						lev-=10;
					}
					
					resultStatPnt -=givePointStat;
					
					// A negative result means the hero had fewer points than the level grants
					// explain; it is clamped to 0 and flags the compensation.
					if(resultStatPnt<0)
					{
						isChanged = true;
						resultStatPnt=0;
					}
					
					// The final point total is also saved per hero under
					// <heroKey>_Stat_Reset_Add_Point.
					csPlayerSecure.GetInstance().SetString (allHeroKeyList[i]+"_Stat_Reset_Add_Point",resultStatPnt.ToString ());
					
					Debug.Log ("Stat Renewal Point == " + resultStatPnt.ToString ());
					
					heroInfo["StatPoint"] = resultStatPnt.ToString ();
					
					
					// Skill points become equal to the hero level, except NORMAL grade heroes,
					// which get 0.
					int resultSkillPnt = int.Parse(heroInfo["LEV"]);
					if(heroTable["grade"]=="NORMAL")
					{
						resultSkillPnt = 0;
					}
					
					
					heroInfo["SkillPoint"] = resultSkillPnt.ToString ();
					
					heroInfo["str"] = "0";
					heroInfo["dex"] = "0";
					heroInfo["int"] = "0";
					heroInfo["con"] = "0";
					
					//경험치
					if(heroInfo["LEV"]!="1")
					{
						// For levels above 1, HeroEXP is reset to the accumulated-experience row
						// for the current level, so progress within the level is lost. Example:
						// EPIC at level 7 reads row "epic_lv_07". An unknown grade is used
						// unchanged.
						heroInfo["CURRENT_EXP"] = "0";
						string grade = heroTable["grade"];
						if(grade=="NORMAL")
						{
							grade="normal";
						}
						else if(grade=="RARE")
						{
							grade="rare";
						}
						else if(grade=="EPIC")
						{
							grade="epic";
						}
						else if(grade=="LEGEND")
						{
							grade="legend";
						}
						else if(grade=="EX")
						{
							grade="ex";
						}
						heroInfo["HeroEXP"] = csTableManager.GetInstance().GetTableDataValue (csTableManager.TABLEKEY.TABLEKEY_CharEXP,grade+"_lv_"+heroInfo["LEV"].PadLeft (2,'0'),"accure_exp");
					}
					//askill1_Info
					heroInfo["askill1_Info"] = "0";
					heroInfo["askill2_Info"] = "0";
					heroInfo["askill3_Info"] = "0";
					//pskill1_Info
					heroInfo["pskill1_Info"] = "0";
					heroInfo["pskill2_Info"] = "0";
					heroInfo["pskill3_Info"] = "0";
					heroInfo["pskill4_Info"] = "0";
					heroInfo["pskill5_Info"] = "0";
					
					csHeroInfoManager.SetHeroInfo (allHeroKeyList[i],heroInfo);
					
				}
				
			}//for(int i=0;i<allHeroKeyList.Count;i++)
			
			// If StatPoint cash can be received directly it is added now; otherwise the same 5
			// points are sent as a local mail item.
			if(isChanged)
			{
				if(!csEquipItemManager.IsEnableCashReceiverItem(csCashItemInfoManager.CashStateType.CashStateType_STAT))
				{
					csCashItemInfoManager.GetInstance().AddItemCountCash(csCashItemInfoManager.CashStateType.CashStateType_STAT, 5);
				}
				else
				{
					Dictionary<string,string> itemInfo = new Dictionary<string, string>();
					itemInfo.Add ("Key","Stat");
					itemInfo.Add ("Type","Stat");
					itemInfo.Add ("Count","5");
					
					csMailController.GetMailController().SendLocalMail(null,itemInfo,"Text1134","Text1098","HeroStat_Update");
					
				}
			}
			
			//변경 완료
			csPlayerSecure.GetInstance().SetString ("HeroStat_Renewal","Y");
			
		}//if(heroStatState != "Y")
	}

	/// <summary>
	/// Refunds the skill levels of Hero_55 and Hero_50 into their SkillPoint using the current
	/// skill table, then refills every owned hero's askill/pskill _Info slots. Each hero is first
	/// checked for null; an unowned hero is skipped.
	/// </summary>
	public static void Hero_SkillRenewal()
	{
		string heroSkillState = csPlayerSecure.GetInstance().GetString ("Hero_SkillRenewal");
		if(heroSkillState != "Y")
		{
			//1. 스킬
			//신룡 스킬
			//1-01. 보유 중인 경우
			Dictionary<string,string> heroInfo = csHeroInfoManager.GetHeroInfo ("Hero_55");
			if(heroInfo!=null)
			{
				Dictionary<string,string> heroInfoTable = csHeroInfoManager.GetHeroInfo_Table ("Hero_55");
				
				int resultSkillPoint = int.Parse (heroInfo["SkillPoint"]);
				
				// Checks Skill_01 to Skill_53 (i < 54). Each level k refunds pnt + k*inc, and the
				// skill is then set to level 0.
				for(int i=1;i<54;i++)
				{
					string needSkillKey = "Skill_"+i.ToString().PadLeft(2,'0');
					int getSkillAddPoint = 0;
					if(heroInfo.ContainsKey (needSkillKey))
					{
						int tableSkillPnt = int.Parse(csTableManager.GetInstance().GetTableDataValue (csTableManager.TABLEKEY.TABLEKEY_Skill,needSkillKey,"pnt_value"));
						int tableSkillPntInc = int.Parse(csTableManager.GetInstance().GetTableDataValue (csTableManager.TABLEKEY.TABLEKEY_Skill,needSkillKey,"pnt_inc_value"));
						
						int getHeroSkillCount = 0;
						
						getHeroSkillCount = int.Parse (heroInfo[needSkillKey]);
						
						for(int k=0;k<getHeroSkillCount;k++)
						{
							getSkillAddPoint +=  tableSkillPnt + (k*tableSkillPntInc);
						}
						resultSkillPoint += getSkillAddPoint;
						
						heroInfo[needSkillKey] = "0";
					}// if(heroInfo.ContainsKey (needSkillKey))
				}
				heroInfo["SkillPoint"] = resultSkillPoint.ToString ();
				
				csHeroInfoManager.SetHeroInfo ("Hero_55",heroInfo);
			}
			
			//렌슈 스킬
			//1-02. 보유 중인 경우
			heroInfo = csHeroInfoManager.GetHeroInfo ("Hero_50");
			if(heroInfo!=null)
			{
				Dictionary<string,string> heroInfoTable = csHeroInfoManager.GetHeroInfo_Table ("Hero_50");
				
				int resultSkillPoint = int.Parse (heroInfo["SkillPoint"]);
				
				for(int i=1;i<54;i++)
				{
					string needSkillKey = "Skill_"+i.ToString().PadLeft(2,'0');
					int getSkillAddPoint = 0;
					if(heroInfo.ContainsKey (needSkillKey))
					{
						int tableSkillPnt = int.Parse(csTableManager.GetInstance().GetTableDataValue (csTableManager.TABLEKEY.TABLEKEY_Skill,needSkillKey,"pnt_value"));
						int tableSkillPntInc = int.Parse(csTableManager.GetInstance().GetTableDataValue (csTableManager.TABLEKEY.TABLEKEY_Skill,needSkillKey,"pnt_inc_value"));
						
						int getHeroSkillCount = 0;
						
						getHeroSkillCount = int.Parse (heroInfo[needSkillKey]);
						
						for(int k=0;k<getHeroSkillCount;k++)
						{
							getSkillAddPoint +=  tableSkillPnt + (k*tableSkillPntInc);
						}
						resultSkillPoint += getSkillAddPoint;
						
						heroInfo[needSkillKey] = "0";
					}// if(heroInfo.ContainsKey (needSkillKey))
				}
				heroInfo["SkillPoint"] = resultSkillPoint.ToString ();
				csHeroInfoManager.SetHeroInfo ("Hero_50",heroInfo);
			}
			
			//1-99 갖고 있는 영웅
			Dictionary<string, Dictionary<string,string>> allHeroTable = csTableManager.GetInstance ().GetTableDataDic (csTableManager.TABLEKEY.TABLEKEY_Hero);
			
			// From here every owned hero is processed. Every owned hero key must exist in the
			// current hero table, or allHeroTable[getHeroKey] throws.
			List<string> allHeroKeyList = csHeroInfoManager.GetEnableHeroKeyList(true); 
			allHeroKeyList.AddRange(csHeroInfoManager.GetEnableHeroKeyList(false));
			
			for(int i=0;i<allHeroKeyList.Count;i++)
			{
				string getHeroKey = allHeroKeyList[i];
				Dictionary<string,string> heroTable = allHeroTable[getHeroKey];
				
				Dictionary<string,string> getHeroInfo = csHeroInfoManager.GetHeroInfo (getHeroKey);
				
				// Each slot gets the level stored under the skill key that the table lists for
				// that slot. A slot whose column is "NULL", or whose skill the hero does not hold,
				// keeps its previous value.
				for(int j=1;j<=3;j++)
				{
					string activeSkill = "askill"+j.ToString();
					
					string key = heroTable[activeSkill];
					if(key!="NULL")
					{
						if(getHeroInfo.ContainsKey (key))
						{
							getHeroInfo[activeSkill+"_Info"] = getHeroInfo[key];
						}
					}
				}
				
				for(int j=1;j<=5;j++)
				{
					string activeSkill = "pskill"+j.ToString();
					
					string key = heroTable[activeSkill];
					if(key!="NULL")
					{
						if(getHeroInfo.ContainsKey (key))
						{
							getHeroInfo[activeSkill+"_Info"] = getHeroInfo[key];
						}
					}
				}
				
				csHeroInfoManager.SetHeroInfo (getHeroKey,getHeroInfo);
			}
			
			//변경 완료
			csPlayerSecure.GetInstance().SetString ("Hero_SkillRenewal","Y");
		}
	}

	//장비아이템 갯수 증가로 인한 인벤토리 내 장비 아이템 PID리스트....
	private static void EquipItemPidListRenewal()
	{
		// Renumbers every equipment item to compact new PIDs 0, 1, 2, … in ascending old-PID
		// order. It rewrites the equipping hero's slot to match, saves each item under a new key,
		// and stores the new PID list and the last PID used.
		string getEquipItemListUpdateState = csPlayerSecure.GetInstance().GetString ("Update_06_18_Equip_Pid");
		if(getEquipItemListUpdateState!="Y")
		{
			//No.1 리스트 재설정 유니크 = 1 == PID이다 
			
			List<string> updatedEquipItemPidList = new List<string>();
			
			//리스트업
			//현재 아이템 PID
			string WeaponAutoIncrement_PID = csPlayerSecure.GetInstance().GetString("WeaponAutoIncrement_PID");
			// When the counter was never saved, 2000 is used and stored as the scan limit.
			if(WeaponAutoIncrement_PID==string.Empty)
			{
				WeaponAutoIncrement_PID="2000";
				csPlayerSecure.GetInstance().SetString("WeaponAutoIncrement_PID","2000");
			}
			int listUpCount = int.Parse(WeaponAutoIncrement_PID);
			
			// Scans every old PID from 0 up to and including the counter; missing PIDs return null
			// and are skipped. Example: items at 3, 7 and 12 become 0, 1 and 2.
			for(int i=0;i<=listUpCount;i++)
			{
				Dictionary<string,string> itemInfo = csEquipItemManager.AgoGetItemInfo (i.ToString (), true);
				if(itemInfo!=null)
				{
					string getItemPID = itemInfo["PID"];
					
					if(itemInfo["EQ_HERO"]!=string.Empty)
					{
						string getHeroKey = itemInfo["EQ_HERO"];
						Dictionary<string,string> heroInfo = csHeroInfoManager.GetHeroInfo (getHeroKey);
						if(heroInfo!=null)
						{
							//6개의 슬롯에 넣어줌 
							for(int checkSlotIndex =0;checkSlotIndex<6;checkSlotIndex++)
							{
								// Only the first of the hero's six slots holding the old PID is
								// rewritten. A new PID is never larger than the old one and later
								// old PIDs are larger, so a rewritten slot cannot match a later
								// item.
								string getEquipedItemPidString = csPlayerSecure.GetInstance().GetString (getHeroKey+"_ITEM_SLOT_"+checkSlotIndex);
								if(getEquipedItemPidString==getItemPID)
								{
									csPlayerSecure.GetInstance ().SetString (getHeroKey+"_ITEM_SLOT_"+checkSlotIndex,updatedEquipItemPidList.Count.ToString ());
									break;
								}
							}
						}
					}
					// The new PID equals the list size before adding, which is the same value just
					// written into the hero slot.
					string newItemPID = updatedEquipItemPidList.Count.ToString ();
					itemInfo["PID"] = newItemPID;

					updatedEquipItemPidList.Add(newItemPID);
					
					string UniqueId = "EQ_NEW_ItemInfo_"+newItemPID;
					
					Valvivel.JSON.JSONObject targetJsonObject = new Valvivel.JSON.JSONObject ();
					foreach(string key in itemInfo.Keys)
					{
						targetJsonObject.AddField (key, itemInfo[key]);
					}
					
					// Each item is written under a new EQ_NEW_ItemInfo_ key, so it does not
					// overwrite the record it was read from.
					csPlayerSecure.GetInstance ().SetJsonObject (UniqueId,targetJsonObject);
				}
			}
			
			//PID리스트 생성
			Valvivel.JSON.JSONObject equipItemPidList = new Valvivel.JSON.JSONObject ();
			// The list order matches ascending old PID, which is also ascending new PID.
			for(int i=0;i<updatedEquipItemPidList.Count;i++)
			{
				//PID리스트
				equipItemPidList.Add (updatedEquipItemPidList[i]);
			}
			
			//리스트 저장
			csPlayerSecure.GetInstance ().SetJsonObject ("EquipItem_NEW_PidList",equipItemPidList);
			
			//InItem_New_AutoIncrement_PID
			if(updatedEquipItemPidList.Count>0)
			{
				// Stores the highest new PID (count - 1); with no items, the key is left as it
				// was.
				csPlayerSecure.GetInstance ().SetString ("Item_New_AutoIncrement_PID",updatedEquipItemPidList[updatedEquipItemPidList.Count-1].ToString ());
			}
			
			//완료
			csPlayerSecure.GetInstance().SetString ("Update_06_18_Equip_Pid","Y");
			
		}
	}
	
	/// <summary>
	/// Caps purchased inventory pages at 13 and refunds gems for each page above it. An unset value
	/// counts as 0 pages.
	/// </summary>
	static void InventorySlotReset()
	{
		string updateState = csPlayerSecure.GetInstance().GetString ("InventorySlotReset");
		if(updateState != "Y")
		{
			string InventoryAddPage = csPlayerSecure.GetInstance().GetString ("InventoryAddPage");
			if(InventoryAddPage==string.Empty)
			{
				InventoryAddPage = "0";
			}
			
			int getAddpage = int.Parse (InventoryAddPage);
			//page 14이상 환급
			if(getAddpage>13)
			{
				// Page indexes from getAddpage - 1 down to 13 are refunded at 50 + index*5 gems.
				// Example: 15 pages refund 120 for index 14 and 115 for index 13, 235 in all.
				int loopCount = getAddpage - 1;
				for(int i=loopCount;i>=13;i--)
				{
					int getBonusGemPoint = 50 + (i*5);
					csCashItemInfoManager.GetInstance().AddItemCountCash(csCashItemInfoManager.CashStateType.CashStateType_GEM, getBonusGemPoint);
				}
				csPlayerSecure.GetInstance().SetString ("InventoryAddPage","13");
			}
			
			csPlayerSecure.GetInstance().SetString ("InventorySlotReset","Y");
		}
	}
	
	
	/// <summary>
	/// Marks collection entries as "NEW" for each equipment item that already meets its
	/// collection's level requirement. Items without a collection, or with LOCKSTATE "Y", are
	/// skipped.
	/// </summary>
	static void ItemCollectionNewIconSetting()
	{
		string updateState = csPlayerSecure.GetInstance().GetString ("Update_ItemCollection_NewIcon");
		if(updateState != "Y")
		{
			List<Dictionary<string,string>> getList = csEquipItemManager.GetEquipItemList (true);
			for(int i=0;i<getList.Count;i++)
			{
				string eqKey = getList[i]["KEY"];
				string collectKey = csTableManager.GetInstance().GetTableDataValue (csTableManager.TABLEKEY.TABLEKEY_Equip,eqKey,"collect_key");
				if(collectKey!="NULL")//컬렉션이 있으면 
				{
					bool isEquiped = true;
					
					// A missing LOCKSTATE counts as unlocked.
					if(getList[i].ContainsKey("LOCKSTATE"))
					{
						if(getList[i]["LOCKSTATE"]=="Y")
						{
							isEquiped = false;
						}
					}
					
					if(isEquiped)//장착상태인지 확인
					{
						Dictionary<string,string> collectTable = csTableManager.GetInstance().GetTableDataDic (csTableManager.TABLEKEY.TABLEKEY_Collection,collectKey);
						//각아이템 레벨
						string[] itemTempLv = collectTable["temp_lv"].Split ('-');
						
						//4개 중에 같은지 확인
						for(int j=1;j<=4;j++)
						{
							// Finds which of the four collection slots this item fills. temp_lv
							// holds one required level per slot, separated by '-'. Example:
							// "1-5-10-15" with a match at item_key3 needs level 10.
							string getKey = collectTable["item_key"+j];
							if(getKey == eqKey)//같으면 
							{
								//필요 레벨 
								int needLv = int.Parse (itemTempLv[j-1]);
								//현재 레벨
								int currentLv = int.Parse (getList[i]["LEV"]);
								if(currentLv>=needLv)//현재 레벨이 높으면
								{
									// Only the first matching slot is checked because of the
									// break, even if a level falls short.
									csPlayerSecure.GetInstance().SetString (collectKey+"_"+eqKey+"_SetState","NEW");
								}
								break;
							}
						}
					}
				}
				
			}
			
			//완료
			csPlayerSecure.GetInstance().SetString ("Update_ItemCollection_NewIcon","Y");
			
		}
	}
	
	
	
	/// <summary>
	/// The popup reports back to Listener with the tag "SaveError".
	/// </summary>
	public void DataSaveError()
	{
		csPopupController.GetPopupController().ShowNoticePopup("Text1771","Text1772", this, "SaveError");
	}
	
	
	/// <summary>
	/// Only the "SaveError" tag has an effect: it quits the application. Other tags are ignored.
	/// </summary>
	public override void Listener (string _tag, Dictionary<string,string> _info = null)
	{
		if(_tag=="SaveError")
		{
			Application.Quit ();
		}
	}
}
