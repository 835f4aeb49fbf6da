/*
 * Fills the popup that details one wanted stage before entry: its monsters and rewards, the
 * selected main hero, and the heroes of the current party team. ShowWantedInfo stores the stage
 * key and calls RefreshList, which rebuilds every view from stored player values and tables.
 * OnEnable repeats that refresh whenever the popup is enabled after a key was set. The team and
 * main hero buttons write the new choice into the hero manager and then refresh, so RefreshList
 * reads the selection back from the manager.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class csPopupWantedInfo : MonoBehaviour
{
	public csPopupWantedController mController;

	public Image mMainHeroImage;
	public Image mMainHeroType;
	public Text mMainHeroName;
	public Image mMainHeroExpGauge;
	public Text mMainHeroExpText;
	public Text mMainHeroLevel;

	public GameObject mRightOn;
	public GameObject mLeftOn;

	public List<GameObject> mPartyOnObj = new List<GameObject>();
	public List<Image> mPartyHeroImage = new List<Image>();
	public List<Image> mPartyGrade = new List<Image>();
	public List<Image> mPartyHeroExpGauge = new List<Image>();
	public List<Text> mPartyHeroLevel = new List<Text>();
	public List<GameObject> mTeamButtonOn = new List<GameObject>();

	public List<Image> mWantedMonImage = new List<Image>();
	public List<Text> mWantedLevel = new List<Text>();

	public GameObject mIncomeObj;
	public Text mIncome;
	public Text mExp;
	public GameObject mBoxKeyObj;
	public Text mBoxKeyCount;

	public GameObject mEventObj;
	public GameObject mStormEff;

	private List<string> mMainHeroKey = new List<string>();

	/// <summary>
	/// Position of the selected main hero in mMainHeroKey. RefreshList keeps the old value when the
	/// selected key is not found in the list.
	/// </summary>
	private int mMainSelectIndex;
	private List<string> mPartyKey = new List<string>();
	private int mSelectTeam;
	private string mWantedKey = string.Empty;

	/// <summary>
	/// Table columns for the monster slots, in slot order. Slot i reads column mXmlKeyList[i] for
	/// the monster key and that name plus "_lv" for its level, so at most four slots can be read.
	/// </summary>
	private List<string> mXmlKeyList = new List<string>() { "monster", "fallen_monster", "middle_monster", "boss" };

	#region Mono

	private void OnEnable()
	{
		if (mWantedKey != string.Empty)
		{
			RefreshList();
		}
	}


	#endregion

	#region Private Method

	public void ShowWantedInfo(string _key)
	{
		mStormEff.SetActive(false);
		this.gameObject.SetActive(true);
		mWantedKey = _key;
		RefreshList();
	}

	private void RefreshList()
	{

		string _clear = csPlayerSecure.GetInstance().GetString(mWantedKey + "_Clear_State");
		if (_clear == "Y")
		{
			mIncomeObj.SetActive(false);
		}
		else
		{
			mIncomeObj.SetActive(true);
		}

		// The event marker needs a numeric special index equal to the number after the first
		// underscore of the stage key, and only on a cleared stage. "Y" or empty hides it. For
		// example, index "3" with key "wanted_3" shows it.
		string _specialIndex = csPlayerSecure.GetInstance().GetString("Wanted_Special_Index");
		if (_specialIndex != "Y" && _specialIndex != string.Empty)
		{
			if (_clear == "Y")
			{
				int _index = int.Parse(_specialIndex);
				int _savekey = int.Parse(mWantedKey.Split(new char[] { '_' })[1]);
				if (_index == _savekey)
				{
					mEventObj.SetActive(true);
				}
				else
				{
					mEventObj.SetActive(false);
				}
			}
			else
			{
				mEventObj.SetActive(false);

			}
		}
		else
		{
			mEventObj.SetActive(false);
		}

		Dictionary<string, string> _wantedParty = csTableManager.GetInstance().GetTableDataDic(csTableManager.TABLEKEY.TABLEKEY_WantedDungeon, mWantedKey);

		if(_wantedParty == null)
		{
			Debug.Log("Wanted Error == " + mWantedKey);
		}
		else if(_wantedParty.Count == 0)
		{
			Debug.Log("Wanted Error == " + mWantedKey);
		}

		for (int i = 0; i < mWantedMonImage.Count; i++)
		{
			mWantedLevel[i].text = "LV." + _wantedParty[mXmlKeyList[i] + "_lv"];
			mWantedMonImage[i].sprite = csSpriteRESManager.GetInstance().GetSprite(
				csTableManager.GetInstance().GetTableDataValue(csTableManager.TABLEKEY.TABLEKEY_Monster,
				                                               _wantedParty[mXmlKeyList[i]], "Icon"));
		}

		// Stage keys containing "wanted_" pay income. Other keys hide the income row even when not
		// cleared, and show the box key reward count instead.
		if (mWantedKey.Contains("wanted_"))
		{
			mBoxKeyObj.SetActive(false);
			mIncome.text = _wantedParty["income"];
		}
		else
		{
			mIncomeObj.SetActive(false);
			mBoxKeyObj.SetActive(true);
			mBoxKeyCount.text = "x" + _wantedParty["reward_value"];
		}
		mExp.text = _wantedParty["exp"];

		// Left || Right Button
		mMainHeroKey = csHeroInfoManager.GetEnableHeroKeyList(true, string.Empty);
		string _select = csHeroInfoManager.GetSelectedMainHeroKey();
		for (int i = 0; i < mMainHeroKey.Count; i++)
		{
			if (_select == mMainHeroKey[i])
			{
				mMainSelectIndex = i;
			}
		}
		// The arrows show whether another hero lies further right or left. For example, three
		// heroes at index 2 show only the left arrow, although the buttons themselves wrap around.
		if (mMainSelectIndex < mMainHeroKey.Count - 1)
		{
			this.mRightOn.SetActive(true);
		}
		else
		{
			this.mRightOn.SetActive(false);
		}

		if (mMainSelectIndex > 0)
		{
			this.mLeftOn.SetActive(true);
		}
		else
		{
			this.mLeftOn.SetActive(false);
		}
		
		// Hero Data
		Dictionary<string, string> _heroinfo = csHeroInfoManager.GetHeroInfo_Table(_select);

		mMainHeroImage.sprite = csSpriteRESManager.GetInstance().GetSprite("Ui_Map_" + _select);
		mMainHeroName.text = LO.UILabelString(_heroinfo["name"]);

		mMainHeroType.sprite = csSpriteRESManager.GetInstance().GetSprite("Ui_Icon_Symbol_" + _heroinfo["equip_type"]);

		int _lv = int.Parse(csHeroInfoManager.GetHeroInfoValue(_select, "LEV"));
		float _exprValue = csHeroInfoManager.CurrentExpValue(_select);
		mMainHeroExpGauge.fillAmount = _exprValue;
		mMainHeroExpText.text = (_exprValue * 100).ToString("N0") + "%";

		// The level cap is the table max_lv plus five per reinforcement level. For example, max_lv
		// 30 with ReinforceLEV 2 gives 40, shown as "LV. 25/40".
		int _maxlev = int.Parse(csTableManager.GetInstance().GetTableDataValue(csTableManager.TABLEKEY.TABLEKEY_Hero,
			mMainHeroKey[mMainSelectIndex], "max_lv"))
				+ (int.Parse(csHeroInfoManager.GetHeroInfoValue(mMainHeroKey[mMainSelectIndex], "ReinforceLEV")) * 5);

		mMainHeroLevel.text = "LV. " + csHeroInfoManager.GetHeroInfoValue(_select, "LEV") +
		                        "/" + _maxlev.ToString();



		#region Party List


		this.mPartyKey.Clear();
		this.mSelectTeam = csHeroInfoManager.GetCurrentSelectTeam();
		// One pass per party slot. The team button whose index matches the selected team is lit,
		// so mTeamButtonOn needs at least as many entries as there are party slots.
		for (int i = 0; i < mPartyHeroImage.Count; i++)
		{
			if (mSelectTeam == i)
			{
				mTeamButtonOn[i].SetActive(true);
			}
			else
			{
				mTeamButtonOn[i].SetActive(false);
			}

			string _key = csHeroInfoManager.GetKeyFromPartyHeroSlot(mSelectTeam, i);
			mPartyKey.Add(_key);
			if (_key != string.Empty)
			{
				this.mPartyOnObj[i].SetActive(true);
				_heroinfo = csHeroInfoManager.GetHeroInfo_Table(_key);
				mPartyHeroImage[i].sprite = csSpriteRESManager.GetInstance().GetSprite(_heroinfo["icon"]);
				_lv = int.Parse(csHeroInfoManager.GetHeroInfoValue(_key, "LEV"));
				_exprValue = csHeroInfoManager.CurrentExpValue(_key);
				mPartyHeroExpGauge[i].fillAmount = _exprValue;
				mPartyGrade[i].sprite = csSpriteRESManager.GetInstance().GetSprite(csStringUtill.GradeConverterIcon(_heroinfo["grade"]));

				mPartyHeroLevel[i].text = "LV." + csHeroInfoManager.GetHeroInfoValue(_key, "LEV") +
					" (" + csHeroInfoManager.GetHeroInfoValue(_key, "ReinforceLEV") + ")";
			}
			else
			{
				this.mPartyOnObj[i].SetActive(false);
			}
		}

		#endregion
	}


	#endregion

	#region Button Method

	public void ButtonActionEnter()
	{
		csBGMManager.PlayEffect("Sound_Button00");
		csStageController.SetSelectMap("WANTED", mWantedKey, "NORMAL");
		csVillageGameController.GetVillageContrller().MoveScene("ScenePlayGame");
	}

	public void ButtonActionClose()
	{
		csBGMManager.PlayEffect("Sound_Button00");
		mStormEff.SetActive(true);
		this.gameObject.SetActive(false);
		// Re-shows the storm effect that ShowWantedInfo hid, and lets the owning controller update
		// for any main hero change made here.
		mController.MainHeroChange();
	}

	public void ButtonActionTeam(int _index)
	{
		csBGMManager.PlayEffect("Sound_Button00");
		mSelectTeam = _index;
		// The team is stored as a string, and RefreshList reads it back through
		// GetCurrentSelectTeam.
		csHeroInfoManager.SetCurrentSeletTeam(_index.ToString());
		RefreshList();
	}

	public void ButtonActionLeftMainHero()
	{
		csBGMManager.PlayEffect("Sound_Button00");
		// Stepping left from the first hero wraps to the last. For example, with three heroes
		// index 0 becomes 2.
		if (mMainSelectIndex == 0)
		{
			mMainSelectIndex = mMainHeroKey.Count - 1;
		}
		else
		{
			mMainSelectIndex -= 1;
		}

		// The choice is saved as a hero slot index, which RefreshList turns back into the selected
		// key.
		int _slotIndex = csHeroInfoManager.GetHeroSlotIndex(mMainHeroKey[mMainSelectIndex]);
		csHeroInfoManager.SetSelectMainHeroSlot(_slotIndex);
		RefreshList();
	}

	public void ButtonActionRightMainHero()
	{
		csBGMManager.PlayEffect("Sound_Button00");
		// Mirror of the left step: from the last hero it wraps to index 0.
		if (mMainSelectIndex < mMainHeroKey.Count - 1)
		{
			mMainSelectIndex += 1;
		}
		else
		{
			mMainSelectIndex = 0;
		}

		int _slotIndex = csHeroInfoManager.GetHeroSlotIndex(mMainHeroKey[mMainSelectIndex]);
		csHeroInfoManager.SetSelectMainHeroSlot(_slotIndex);
		RefreshList();
	}

	public void ButtonActionMainHeroInfo()
	{
		csBGMManager.PlayEffect("Sound_Button00");
		csPopupController.GetPopupController().ShowHeroInfoPopup(mMainHeroKey[mMainSelectIndex], true, false);
	}

	public void ButtonActionPartyChar(int _index)
	{
		csBGMManager.PlayEffect("Sound_Button00");
		// An empty slot opens the hero list to fill it. A filled slot opens that hero's info.
		if (mPartyKey[_index] == string.Empty)
		{
			csPopupController.GetPopupController().ShowHeroListPopup(false, mPartyKey[_index]);
		}
		else
		{
			csPopupController.GetPopupController().ShowHeroInfoPopup(mPartyKey[_index], false, false);
		}
	}

	#endregion
	
}
