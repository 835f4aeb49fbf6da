/*
 * Runs the reward popup shown after a wanted stage. ShowWantedReward stores the stage result, and
 * PopupSetting marks the clear state and grants one-time rewards; then the Next button steps
 * through the screens. On a first clear the income box comes first and adds income when opened;
 * otherwise the experience screen starts at once. RefreshReward computes bonus experience and
 * schedules ExpEffect, which hands it out to living battle heroes in small timed steps. Once that
 * has finished, ButtonActionHome, pressed or called by Update after the last Next press, gives the
 * stage info back to the listener.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class csPopupWantedRewardController : csPopupBase
{

	#region Value

	public delegate void RewardPopupResult(Dictionary<string, string> _info);
	public RewardPopupResult OnRewardPopupResult;
	
	public Text mGoldText;
		
	public GameObject mMonoeyType;
	public GameObject mIncomeBox;
	public GameObject mIncomeInfo;

	public GameObject mRewardType;
	public GameObject mRewardBox;
	public Animator mBoxAnim;

	public Text mCurrentText;
	public Text mNextText;
	public Text mUpValueText;

	public Text mExpText;

	public Image mBgImage;
	public Image mBgImage_1;

	public GameObject mIncomObj;
	public Text mIncomUpText;

	/// <summary>
	/// Set when this clear also earned the storm special item. RefreshReward shows mAddItemObj
	/// based on it.
	/// </summary>
	private bool mAddState = false;
	public GameObject mAddItemObj;
	public Image mAddImage;
	public Text mAddText;
	public GameObject mMonAddItem;
	public Text mMonAddCount;

	private bool mUpdateState = false;
	private float mUpdateTIme = 0f;

	/// <summary>
	/// Experience pool still to hand out. RefreshReward sets it with bonuses, and each ExpEffect
	/// step lowers it.
	/// </summary>
	private int mGetExp = 0;
	/// <summary>
	/// Becomes true once ExpEffect has emptied the pool. Until then the home action does nothing.
	/// </summary>
	private bool mExpEffect = false;

	public List<GameObject> mInCharObj = new List<GameObject>();
	public List<GameObject> mDeadCharObj = new List<GameObject>();
	public List<GameObject> mNoCharObj = new List<GameObject>();
	public List<Image> mHeroImage = new List<Image>();
	public List<Text> mHeroNaemLevText = new List<Text>();

	public List<Image> mHeroExpGauge = new List<Image>();
	public List<Text> mHeroExpText = new List<Text>();
	public List<GameObject> mExpArrow = new List<GameObject>();

	private Dictionary<string, string> mStageInfo = new Dictionary<string, string>();
	private Dictionary<string, string> mXmlInfo = new Dictionary<string, string>();
	private string mWantedKey = string.Empty;

	private float mTime = 2f;

	private List<int> mGetExpIndex = new List<int>();

	/// <summary>
	/// True while the income box is still waiting to be opened. PopupSetting clears it on the
	/// already-cleared and monster path.
	/// </summary>
	private bool mBoxOpenAnim = true;

	private Dictionary<string, string> mHeroDieState = new Dictionary<string, string>();

	#endregion

	#region Public Method

	public void ShowWantedReward(csPopupController _popup, Dictionary<string, string> _info, RewardPopupResult _listener)
	{
		csAchieveManager.AddAchieveValue("achievement_2_06", 1);
		OnRewardPopupResult = _listener;
		mStageInfo = _info;

		SetPopup(_popup);
		PopupSetting();
		RefreshCash();
	}

	public void PopupSetting()
	{
		// XML Data Setting
		mWantedKey = mStageInfo["MAP_KEY"];
		string _indxe = csTableManager.GetInstance().GetTableDataValue(csTableManager.TABLEKEY.TABLEKEY_WantedDungeon, mWantedKey, "bg_index");
		mBgImage.sprite = csSpriteRESManager.GetInstance().GetSprite("Ui_Blur_Map" + _indxe);
		mBgImage_1.sprite = mBgImage.sprite;
		mXmlInfo = csTableManager.GetInstance().GetTableDataDic(csTableManager.TABLEKEY.TABLEKEY_WantedDungeon, mWantedKey);

		string _clear = csPlayerSecure.GetInstance().GetString(mWantedKey + "_Clear_State");
		mAddState = false;
		// Cleared stages and keys containing "monster" go straight to the reward screen. Monster
		// keys are marked cleared here because they skip the other branch.
		if (_clear == "Y" || mWantedKey.Contains("monster"))
		{
			mIncomObj.SetActive(false);
			mBoxOpenAnim = false;
			mIncomeBox.SetActive(false);

			if (mWantedKey.Contains("monster"))
			{
				csPlayerSecure.GetInstance().SetString(mWantedKey + "_Clear_State", "Y");
			}

			mMonoeyType.SetActive(false);
			mRewardType.SetActive(true);
			mRewardBox.SetActive(true);

			// Storm 처치 아이템
			string _stormState = csPlayerSecure.GetInstance().GetString("Wanted_Special_Index");
			// A numeric special index equal to the number after the first underscore of the key
			// grants one small gem and sets the index to "Y", which ends this check;
			// WantedNewIconState becomes "N". When the receiver check is true, the gem goes out as
			// local mail instead. An empty index records the current time instead.
			if (_stormState != "Y" && _stormState != string.Empty)
			{
				int _saveKey = int.Parse(mWantedKey.Split(new char[] { '_' })[1]);
				int _index = int.Parse(_stormState);

				if (_saveKey == _index)
				{
					csPlayerSecure.GetInstance().SetString("Wanted_Special_Index", "Y");
					csPlayerSecure.GetInstance().SetString("WantedNewIconState", "N");
					mAddState = true;

					if (!csEquipItemManager.IsEnableCashReceiverItem(csCashItemInfoManager.CashStateType.CashStateType_GEM_S))
					{
						csCashItemInfoManager.GetInstance().AddItemCountCash(csCashItemInfoManager.CashStateType.CashStateType_GEM_S, 1);
					}
					else
					{
						Dictionary<string, string> _dic = new Dictionary<string, string>();
						
						_dic.Add("Key", "Gem_S");
						_dic.Add("Type", "Gem");
						_dic.Add("Count", "1");

						csMailController.GetMailController().SendLocalMail(null, _dic, "Text1134", "Text1098", "WantedReward");
					}

				}
			}
			else if (_stormState == string.Empty)
			{
				int _currTime = csTimerCheckedUtill.GetInstance().GetTime();
				csPlayerSecure.GetInstance().SetString("Wanted_Special_Dugeon_Time", _currTime.ToString());
			}

			if (mWantedKey.Contains("monster"))
			{
				mMonAddItem.SetActive(true);
				// Box keys come from the table's reward_value and are added at once. For example,
				// reward_value 3 shows "x3" and adds three.
				int _boxkeyCount = int.Parse(csTableManager.GetInstance().GetTableDataValue(csTableManager.TABLEKEY.TABLEKEY_WantedDungeon, mWantedKey, "reward_value"));
				mMonAddCount.text = "x" + _boxkeyCount.ToString();
				csCashItemInfoManager.GetInstance().AddItemCountCash(csCashItemInfoManager.CashStateType.CashStateType_BOXKEY, _boxkeyCount);
			}

			RefreshReward();
		}
		else
		{
			mIncomObj.SetActive(true);
			// On a first clear, the number after the first underscore is appended with a trailing
			// underscore to Wanted_Clear_Index. For example, clearing "wanted_4" after "1_2_"
			// stores "1_2_4_". Stage 1 also counts toward the beginner quest until that quest has
			// ended.
			int _currWantedIndex = int.Parse(mWantedKey.Split(new char[] { '_' })[1]);
			if (_currWantedIndex == 1)
			{
				string _beginerrKey = csPlayerSecure.GetInstance().GetString("Beginerr_State");
				if (_beginerrKey != "End")
				{
					csBeginerrManager.AddBeginerrCount("nebquest_03", 1);
				}
			}


			string _clearKey = csPlayerSecure.GetInstance().GetString("Wanted_Clear_Index");
			_clearKey += _currWantedIndex.ToString() + "_";
			csPlayerSecure.GetInstance().SetString("Wanted_Clear_Index",_clearKey);
			csPlayerSecure.GetInstance().SetString(mWantedKey + "_Clear_State", "Y");

			// The income box waits for the first Next press. mBoxOpenAnim keeps its true value on
			// this path.
			mMonoeyType.SetActive(true);
			mIncomeBox.SetActive(true);
			mIncomeInfo.SetActive(false);
			mRewardType.SetActive(false);
		}


	}

	private void RefreshMonoey()
	{
		// Shows the current income and the value after the gain before adding it. For example,
		// income 50 with table income 10 shows 50 and 60, then adds 10.
		int _gold = csCashItemInfoManager.GetInstance().GetItemCountCashInt(csCashItemInfoManager.CashStateType.CashStateType_INCOME);
		int _upGold = int.Parse(mXmlInfo["income"]);
		mIncomUpText.text= _upGold.ToString();
		mCurrentText.text = _gold.ToString();
		mNextText.text = (_gold + _upGold).ToString();
		mUpValueText.text = LO.UILabelString("Text955").Replace("[VALUE]", _upGold.ToString());

		csCashItemInfoManager.GetInstance().AddItemCountCash(csCashItemInfoManager.CashStateType.CashStateType_INCOME, _upGold);
	}

	public void ButtonActionNext()
	{
		// The first press opens the income box. Later presses, once the box is hidden, move to the
		// experience screen and start RefreshReward unless ExpEffect is pending. Once the pool is
		// empty, they start the timed return instead.
		if (mBoxOpenAnim)
		{
			mBoxOpenAnim = false;
			RefreshMonoey();

			mIncomeBox.SetActive(false);
			mIncomeInfo.SetActive(true);

			mBoxAnim.SetTrigger("Open");

			csBGMManager.PlayEffect("Sound_Success00");
		}
		else if (!mIncomeBox.activeSelf)
		{
			mMonoeyType.SetActive(false);
			mRewardType.SetActive(true);

			if (!mExpEffect)
			{
				mRewardBox.SetActive(true);
				if (!IsInvoking("ExpEffect"))
				{
					RefreshReward();
				}
			}
			else
			{
				mRewardBox.SetActive(false);
				mUpdateState = true;
			}
		}
	}

	private void Update()
	{
		if (mUpdateState)
		{
			mUpdateTIme += Time.unscaledDeltaTime;
			if (mUpdateTIme >= mTime)
			{
				mUpdateTIme = 0f;
				ButtonActionHome();
			}
		}
	}

	#endregion

	#region Private Method

	private void RefreshReward()
	{
		mExpText.text = "EXP\n" + mXmlInfo["exp"];

		mAddItemObj.SetActive(mAddState);
		
		// Bonus factors add up: about 0.2 for the premium card flag, 0.5 for the LifeTime flag,
		// and the destiny value times about 0.01. For example, exp 100 with both flags gives 100 +
		// (int)(100 × 0.7) = 170.
		mGetExp = int.Parse(mXmlInfo["exp"]);
		double _condition = 0;
		string _card = csPlayerSecure.GetInstance().GetString("PremiumCard_Buy_State");
		if (_card == "Y")
		{
			_condition += 0.20000000298023224;
		}
		string _lifeTime = csPlayerSecure.GetInstance().GetString("LifeTime_Buy_State");
		if (_lifeTime == "Y")
		{
			_condition += 0.5;
		}
		
		double _destinyExp = csDestinyManager.GetDestinyValue_Double("exp_bonus_up") * 0.0099999997764825821;
		if (_destinyExp > 0)
		{
			_condition += _destinyExp;
		}

		mGetExp = mGetExp + (int)((float)mGetExp * _condition);

		mHeroDieState = csPlayerController.GetInstance().PlayerLIVE_DIE_Info();
		
		// The battle hero list must have at least mInCharObj.Count entries, and each non-empty key
		// needs an entry in mHeroDieState for the state lookup.
		List<string> _inList = csHeroInfoManager.GetKeyFromBattleHeroKey(-1);
		for(int j = 0; j < mInCharObj.Count; j++)
		{
			if(_inList[ j ] != string.Empty)
			{
				string _key = _inList[ j ];
				if(!mHeroDieState.ContainsKey(_key))
				{
					Debug.Log("Wated Error === " + _key);
				}
				string _state = mHeroDieState[ _key ];
				if(_key != string.Empty)
				{
					Dictionary<string, string> _heroInfo = csHeroInfoManager.GetHeroInfo_Table(_key);
					mInCharObj[ j ].SetActive(true);
					mNoCharObj[ j ].SetActive(false);
					
					mHeroImage[ j ].sprite = csSpriteRESManager.GetInstance().GetSprite(_heroInfo ["icon"]);
					mHeroNaemLevText[ j ].text = "LV." + csHeroInfoManager.GetHeroInfoValue(_key, "LEV") + " <color=#FFE1B9FF>" + LO.UILabelString(_heroInfo[ "name" ]) + "</color>";
					int _lv = int.Parse(csHeroInfoManager.GetHeroInfoValue(_key, "LEV"));
					float _exprValue = csHeroInfoManager.CurrentExpValue(_key);
					mHeroExpGauge[ j ].fillAmount = _exprValue;
					
					if(_state == "DIE")
					{
						mDeadCharObj[ j ].SetActive(true);
						mDeadCharObj[ j ].GetComponent<Image>().sprite = csSpriteRESManager.GetInstance().GetSprite(_heroInfo [ "icon" ]);
						mHeroExpText[ j ].text = "0";
						mExpArrow[ j ].SetActive(false);
					}
					else
					{
						mDeadCharObj[ j ].SetActive(false);
						mHeroExpText[ j ].text = mXmlInfo["exp"];
						mExpArrow[ j ].SetActive(true);
					}
				}
				else
				{
					mInCharObj[ j ].SetActive(false);
					mDeadCharObj[ j ].SetActive(false);
					mNoCharObj[ j ].SetActive(true);
				}
			}
			else
			{
				mInCharObj[ j ].SetActive(false);
				mDeadCharObj[ j ].SetActive(false);
				mNoCharObj[ j ].SetActive(true);
			}
		}

		Invoke("ExpEffect", 0.7f);

	}

	private void ExpEffect()
	{
		// Each step moves 5% of the remaining pool, rounded down but at least 1, from the pool to
		// every living hero. For example, 170 gives a step of 8 and leaves 162. Steps shrink down
		// to single points, and their sum equals the starting pool.
		int _condition = (int)((float)mGetExp * 0.05f);
		if (_condition <= 0)
		{
			_condition = 1;
		}
		
		
		if(mGetExp > 0)
		{
			if (mGetExp < _condition)
			{
				_condition = 1;
			}
			
			mGetExp -= _condition;
		}
		
		List<string> _inList = csHeroInfoManager.GetKeyFromBattleHeroKey(-1);
		for(int j = 0; j < _inList.Count; j++)
		{
			if(_inList[ j ] != string.Empty)
			{
				string _state = mHeroDieState[_inList[ j ]];
				if(_state != "DIE")
				{
					mHeroExpText[ j ].text = mGetExp.ToString();

					// The level text keeps the level read before this step's gain.
					string _oldLev = csHeroInfoManager.GetHeroInfoValue(_inList[ j ], "LEV");
					Dictionary<string, string> _levData = csHeroInfoManager.AddHero_ExpValue(_inList[ j ], _condition);
					string _nextExpState = _levData["NEED_EXP_LEV_UP"];
					if (_nextExpState != "MAX")
					{
						float _currentExp = float.Parse(_levData["CURRENT_EXP"]);
						float _needExp = float.Parse(_levData["NEED_EXP_LEV_UP"]);
						mHeroExpText[j].text = mGetExp.ToString();
						mHeroExpGauge[j].fillAmount =  _currentExp / _needExp;
					}
					else
					{
						mHeroExpText[j].text = "0";
						mHeroExpGauge[j].fillAmount = 1;
					}
					mHeroNaemLevText[j].text = "LV." + _oldLev + " <color=#FFE1B9FF>" + LO.UILabelString(csTableManager.GetInstance().GetTableDataValue(csTableManager.TABLEKEY.TABLEKEY_Hero,
						                                                                                                                                  _inList[j], "name")) + "</color>";
				}
			}
		}
		// Repeats every 0.05 seconds until the pool is empty, then marks the effect finished.
		if(mGetExp > 0)
		{
			Invoke("ExpEffect", 0.05f);
		}
		else
		{
			mExpEffect = true;
		}
	}


	#endregion

	#region Button Method

	public void ButtonActionHome()
	{
		// Ignored until the experience effect has finished. Then NEXT_STATE is set to "Village"
		// and the stored stage info goes back to the listener.
		if(mExpEffect)
		{
			mStageInfo["NEXT_STATE"] = "Village";
			OnRewardPopupResult(mStageInfo);
		}
	}

	private void RefreshCash()
	{
		mGoldText.text = csCashItemInfoManager.GetInstance().GetItemCountCash(csCashItemInfoManager.CashStateType.CashStateType_GOLD, false).ToString();
	}

	public void ButtonActionShop(string _type)
	{
		// Gold and Gem open shop tab 2, Honor and Ruby open tab 0, and any other type does
		// nothing.
		if(_type == "Gold" || _type == "Gem")
		{
			mPopupController.ShowShopPopup(2);
		}
		else if(_type == "Honor" || _type == "Ruby")
		{
			mPopupController.ShowShopPopup(0);
		}
	}


	#endregion


}
