/*
 * Drives a hero setup popup with two modes. One picks the main hero through the main-info panel,
 * with next and previous buttons that wrap around. The other fills the three party slots of a
 * chosen team from a scrolling grid of hero keys. ShowPopupHeroSetting gathers keys from
 * csHeroInfoManager, drops those with no hero info and orders them by grade. It then sets the mode
 * and selects the team, which redraws the main panel, the party slots and the grid. Grid rows and
 * cells read mPartyKeyList, mListOpenIndex, mPartyBattleKey and mIsMain straight from this
 * controller, so those fields must be current before any PumbaAllReload.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using OneP.InfinityScrollView;



public class csPopupHeroSettingController : csPopupBase {
	
	public Text mGoldText;
	public Text mGemText;
	public Text mHonorText;
	public Text mRubyText;
	public InfinityScrollView mScrollView;
	public GameObject mDestinyNewIcon;

	public GameObject mMainInfo;
	public GameObject mPartyInfo;
	public GameObject mSortOrderArrow;


	#region MainHero
	/// <summary>
	/// Sort tab images: ButtonActionSortType lights index 1 for Sword, 2 for Bow, 3 for Staff and 0
	/// for any other type, and dims the rest to half alpha.
	/// </summary>
	public List<Image> mTapImage = new List< Image>();
	public Image mMainImage;
	public Image mMainIcon;
	public Image mMainType;
	public Text mMainName;
	public Text mMainLevel;
	public Image mMainExpGauge;
	public Text mMainExpPer;
	public GameObject mRightArrowOn;
	public GameObject mLeftArrowOn;
	#endregion

	#region PartyHero
	/// <summary>
	/// Each per-slot list here is indexed 0 to 2 by party slot, to match the three-pass loop in
	/// PartyRefresh; mTeamOut and mTeamIn are indexed by team instead.
	/// </summary>
	public List<GameObject> mPartyListObj = new List<GameObject>();
	public List<Image> mGradeList = new List<Image>(); 
	public List<Image> mPartyHeroImage = new List<Image>();
	public List<Image> mPartyHeroExpGauge = new List<Image>();
	public List<Text> mPartyHeroLevel = new List<Text>();
	public List<Image> mTeamOut = new List<Image>();
	public List<Text> mTeamIn = new List<Text>();
	#endregion 

	/// <summary>
	/// Keys the main-hero arrows cycle through; mMainSelectIndex points into this list and must
	/// stay inside it, because MainRefresh indexes it directly.
	/// </summary>
	private List<string> mMainHeroKey = new List<string>();
	private int mMainSelectIndex;

	private Dictionary<string, string> mMainHeroInfo = new Dictionary<string, string>();
	
	/// <summary>
	/// Row count passed to the scroll view's Setup; csPopupHeroSettingList leaves rows at or beyond
	/// this index unfilled.
	/// </summary>
	public int mListOpenIndex = 0;
	private int mSelectTeamIndex = 0;
	/// <summary>
	/// Grade-ordered keys shown in the grid; a row at index r reads its cells from position r*5
	/// onward.
	/// </summary>
	public List < string > mPartyKeyList = new List <string>();
	/// <summary>
	/// One entry per party slot of the current team, empty for a vacant slot. Grid cells dim any
	/// hero found here, and closing the popup checks it for mSelectKey.
	/// </summary>
	public List <string> mPartyBattleKey = new List<string>(){string.Empty, string.Empty, string.Empty};
	
	/// <summary>
	/// Hero the popup was opened for in party mode; closing reopens that hero's info popup if the
	/// hero is still in the party.
	/// </summary>
	private string mSelectKey = string.Empty;

	public bool mIsMain;

	public GameObject mTutoCellObject;		//튜토리얼에서 위치할 셀
	public GameObject mCloseBtnObject;		//튜토리얼에서 팝업을 닫는 Object
	public GameObject mTutoEventObject1;	//튜토리얼에서 실행 할 텍스트 object;

	private string mSortType = string.Empty;

	/// <summary>
	/// Re-evaluates the destiny new-icon each time the popup becomes active, not only on first
	/// open.
	/// </summary>
	void OnEnable () {
		if(mDestinyNewIcon != null)
		{
			mDestinyNewIcon.SetActive(csDestinyManager.CheckDestinyNewIcon());
		}
	}

	// Popup을 실행한다.
	public void ShowPopupHeroSetting( csPopupController _popup, bool _main, string _selectKey)
    {
		csNewIconController.GetNewIconController().HeroNewIconState(false);

		SetPopup( _popup);
		
		// Only party mode keeps the passed key; main mode clears it, so closing never reopens an
		// info popup.
		if (_main == false) {
			mSelectKey = _selectKey;
		}
		else {
			mSelectKey = string.Empty;
		}

		mSelectTeamIndex = csHeroInfoManager.GetCurrentSelectTeam();
		
		mMainHeroKey = csHeroInfoManager.GetEnableHeroKeyList(true, string.Empty);
		
		string currentHeroKey = csHeroInfoManager.GetSelectedMainHeroKey();
		
		// Finds the position of the currently selected main hero. With no match the index keeps
		// its previous value (0 on first use); with duplicate keys the last match wins.
		for (int i = 0; i < mMainHeroKey.Count; i++)
		{
			if (currentHeroKey == mMainHeroKey[i])
			{
				mMainSelectIndex = i;
			}
		}
		
		mPartyKeyList = csHeroInfoManager.GetEnableHeroKeyList(false, string.Empty);

		// Bad keys are collected first and removed after the loop, because removing while walking
		// the list forward would skip the element after each removal.
		List<string> badKeyList = new List<string>();
		for(int i = 0; i < mPartyKeyList.Count; ++i)
		{
			if(csHeroInfoManager.GetHeroInfo(mPartyKeyList[i]) == null)
			{
				badKeyList.Add(mPartyKeyList[i]);
			}
		}

		if(badKeyList.Count > 0)
		{
			for(int i = 0; i < badKeyList.Count; ++i)
			{
				mPartyKeyList.Remove(badKeyList[i]);
			}
		}

		SortHeroKey();
		
		// Thirteen rows at five keys per row reach keys 0 to 64; keys beyond that get no cell.
		mListOpenIndex = 13;
		// Set before any list reload, so the cells are built in the current mode.
		mIsMain = _main;
		// Also refreshes the main panel, the party slots and the grid for the stored team, so it
		// must come after every list above is built.
		ButtonActionTeamSet(mSelectTeamIndex);
		
		// Setup fixes the row count before the reload that fills the rows.
		mScrollView.Setup(mListOpenIndex);
		
		mScrollView.PumbaAllReload();

		if (_main == true) {
			mMainInfo.SetActive(true);
			mPartyInfo.SetActive(false);
		}
		else {
			mMainInfo.SetActive(false);
			mPartyInfo.SetActive(true);
		}
    }
	
	//메인 영견 refresh
	private void MainRefresh()
	{
		// Needs mMainHeroKey to be non-empty, since it indexes the list directly. Max level is the
		// table max_lv plus 5 per reinforce level; for example, max_lv 40 and ReinforceLEV 2 give
		// "LV.35/50" at level 35.
		mMainHeroInfo = csHeroInfoManager.GetHeroInfo(mMainHeroKey[mMainSelectIndex]);
		mMainImage.sprite = csSpriteRESManager.GetInstance().GetSprite("Ui_Map_"+ mMainHeroKey[mMainSelectIndex]);
		mMainIcon.sprite = csSpriteRESManager.GetInstance().GetSprite(csTableManager.GetInstance().GetTableDataValue(csTableManager.TABLEKEY.TABLEKEY_Hero,  mMainHeroKey[mMainSelectIndex], "icon"));
		mMainType.sprite =csSpriteRESManager.GetInstance().GetSprite("Ui_Icon_Symbol_" + csTableManager.GetInstance().GetTableDataValue(csTableManager.TABLEKEY.TABLEKEY_Hero, mMainHeroKey[mMainSelectIndex], "equip_type"));
		mMainName.text = LO.UILabelString(csTableManager.GetInstance().GetTableDataValue(csTableManager.TABLEKEY.TABLEKEY_Hero, mMainHeroKey[mMainSelectIndex], "name"));
		int Levelmax = int.Parse(csTableManager.GetInstance().GetTableDataValue(csTableManager.TABLEKEY.TABLEKEY_Hero, mMainHeroKey[mMainSelectIndex], "max_lv")) + (5 * int.Parse(csHeroInfoManager.GetHeroInfoValue(mMainHeroKey[mMainSelectIndex], "ReinforceLEV")));
		mMainLevel.text = "LV." + mMainHeroInfo["LEV"] + "/" + Levelmax.ToString();
		
		int currentLevel = int.Parse(mMainHeroInfo["LEV"]);
		float exp = csHeroInfoManager.CurrentExpValue(mMainHeroKey[mMainSelectIndex]);				
		mMainExpGauge.fillAmount = exp;
		// The gauge fraction becomes a rounded percent, e.g. 0.456 shows as "46%".
		mMainExpPer.text = (exp * 100).ToString("N0") + "%";
	}
	
	//파티 영견 refresh
	private void PartyRefresh()
	{
		// Rebuilt with exactly three entries, one per slot, so slot indexes 0 to 2 stay valid for
		// ButtonActionSelectPartyIndex and SetPartyHero.
		mPartyBattleKey.Clear();

		for (int i = 0; i < 3; i++)
		{
			string key = csHeroInfoManager.GetKeyFromPartyHeroSlot(mSelectTeamIndex, i);
			
			if (key != string.Empty)
			{
				mPartyBattleKey.Add(key);
				Dictionary<string, string> currentHeroInfo = csHeroInfoManager.GetHeroInfo(key);
				mPartyListObj[i].SetActive(true);
				mGradeList[i].sprite = csSpriteRESManager.GetInstance().GetSprite(csStringUtill.GradeConverterIcon( csTableManager.GetInstance().GetTableDataValue(csTableManager.TABLEKEY.TABLEKEY_Hero, key, "grade")));
				mPartyHeroImage[i].sprite = csSpriteRESManager.GetInstance().GetSprite(csStringUtill.GradeConverterIcon( csTableManager.GetInstance().GetTableDataValue(csTableManager.TABLEKEY.TABLEKEY_Hero, key, "icon")));
				int currentLevel = int.Parse(csHeroInfoManager.GetHeroInfoValue(key, "LEV"));
				float exp = csHeroInfoManager.CurrentExpValue(key);
				mPartyHeroExpGauge[i].fillAmount = exp;
				// Shows the level followed by the reinforce level in white brackets, e.g.
				// "LV.12(3)".
				mPartyHeroLevel[i].text = "LV." + currentHeroInfo["LEV"] + "<color=#FFFFFFFF>(" + currentHeroInfo["ReinforceLEV"] + ")</color>";
			}
			else
			{
				mPartyBattleKey.Add(string.Empty);
				mPartyListObj[i].SetActive(false);
			}
		}
	}

	// 앞에 주인공을 선택한다.
	public void ButtonActionNextMainHero()
	{
		csBGMManager.PlayEffect("Sound_Button00");
		
		// Wraps to the first hero after the last; with 3 heroes, index 2 goes to 0. The choice is
		// stored in csHeroInfoManager through the hero's slot index before redrawing.
		if (mMainHeroKey.Count - 1 > mMainSelectIndex)
		{
			mMainSelectIndex = mMainSelectIndex + 1;
		}
		else
		{
			mMainSelectIndex = 0;
		}

		int _slotIndex = csHeroInfoManager.GetHeroSlotIndex(mMainHeroKey[mMainSelectIndex]);
		csHeroInfoManager.SetSelectMainHeroSlot(_slotIndex);
		
		MainRefresh();
	}

	// 뒤에 주인공을 선택한다.
	public void ButtonActionPrevMainHero()
	{
		csBGMManager.PlayEffect("Sound_Button00");
		
		// Wraps to the last hero from the first; with 3 heroes, index 0 goes to 2.
		if (mMainSelectIndex == 0)
		{
			mMainSelectIndex = mMainHeroKey.Count - 1;
		}
		else
		{
			mMainSelectIndex = mMainSelectIndex - 1;
		}

		int _slotIndex = csHeroInfoManager.GetHeroSlotIndex(mMainHeroKey[mMainSelectIndex]);
		csHeroInfoManager.SetSelectMainHeroSlot(_slotIndex);
		
		MainRefresh();
	}

	public void ButtonActionTeamSet( int _index)
	{
		csBGMManager.PlayEffect("Sound_Button00");
		
		mSelectTeamIndex = _index;
		// The team index is persisted in csHeroInfoManager as a string.
		csHeroInfoManager.SetCurrentSeletTeam(mSelectTeamIndex.ToString());

		// The selected team's tab is drawn at full alpha and the others at half; mTeamIn is
		// indexed with the same i, so it needs at least as many entries as mTeamOut.
		for (int i = 0; i < mTeamOut.Count; ++i)
		{
			if(mSelectTeamIndex == i)
			{
				mTeamOut[i].color = new Color(1f, 1f, 1f, 1f);
				mTeamIn[i].color = new Color(1f, 1f, 1f, 1f);
			}
			else
			{
				mTeamOut[i].color = new Color(1f, 1f, 1f, 0.5f);
				mTeamIn[i].color = new Color(1f, 1f, 1f, 0.5f);
			}
		}

		MainRefresh();
		PartyRefresh();
		
		mScrollView.PumbaAllReload();
	}
	
	//세팅해제
	public void ButtonActionSelectPartyIndex( int _index)
	{
		csBGMManager.PlayEffect("Sound_Button00");
		
		csHeroInfoManager.RemovePartyHeroSlot(mSelectTeamIndex, _index);
		
		// Cleared before the reload below, because cells read mPartyBattleKey while reloading and
		// the removed hero should lose its dimming. PartyRefresh then rebuilds the list from
		// csHeroInfoManager.
		mPartyBattleKey[_index] = string.Empty;

		mScrollView.PumbaAllReload();
		PartyRefresh();
	}
	
	//영견 전체 셋팅
	public void SetPartyHero( string _key)
	{
		// The returned value is the slot the hero was placed in, or -1 if none; only a real slot
		// updates the local mirror and redraws.
		int findIndex = csHeroInfoManager.SetKeyPartyHeroSlot(mSelectTeamIndex, _key, false);
		
		if (findIndex > -1) {
			mPartyBattleKey[findIndex] = _key;
			mScrollView.PumbaAllReload();
			PartyRefresh();
		}
	}   
   
	
	public override void ButtonActionClose(bool _popup = false)
	{
		// The bottom UI is refreshed before the base close runs.
		csVillageGameController.GetVillageContrller().mUIBottomController.RefreshState();
		base.ButtonActionClose(_popup);

		// In party mode the hero this popup was opened for gets its info popup again, but only if
		// that hero still sits in one of the three slots.
		if (mIsMain == false && mSelectKey != string.Empty && mPartyBattleKey.Contains(mSelectKey)) {
            mPopupController.ShowHeroInfoPopup( mSelectKey, false, false);
		}
	}

	public void ButtonActionMainInfo()
	{
		// Works only in main mode: it closes this popup, then opens the info popup of the hero
		// currently shown.
		if (mIsMain == true) {
			csBGMManager.PlayEffect("Sound_Button00");
			
			ButtonActionClose(false);
			mPopupController.ShowHeroInfoPopup( mMainHeroKey[mMainSelectIndex], true, false);
		}
	}

	public void ButtonActionSortType( string _type)
	{
		csBGMManager.PlayEffect("Sound_Button00");
		
		// Unrecognised types, such as an all-heroes tab, map to tab 0.
		int index = 0;
		
		if (_type == "Sword") {
			index = 1;
		} else if (_type == "Bow") {
			index = 2;
		} else if (_type == "Staff") {
			index = 3;
		}
		
		for (int i = 0; i < mTapImage.Count; ++i)
		{
			if(index == i)
			{
				mTapImage[i].color = new Color(1f, 1f, 1f, 1f);
			}
			else
			{
				mTapImage[i].color = new Color(1f, 1f, 1f, 0.5f);
			}
		}

		// Refetches the list filtered by type and re-sorts it by grade, so any earlier reversal is
		// replaced by grade order.
		mPartyKeyList = csHeroInfoManager.GetEnableHeroKeyList(false, _type);
		SortHeroKey();

		mScrollView.Setup(mListOpenIndex);
		
		mScrollView.PumbaAllReload();
	}

	public void ButtonActionSortOrder()
	{
		csBGMManager.PlayEffect("Sound_Button00");
		
		// Reverses the current order in place, e.g. LEGEND-first becomes NORMAL-first. The arrow's
		// y scale is flipped to match.
		mPartyKeyList.Reverse();
		
		mScrollView.Setup(mListOpenIndex);
		
		mScrollView.PumbaAllReload();

		Vector3 temp = mSortOrderArrow.transform.localScale;
		temp.y = temp.y * -1;
		mSortOrderArrow.transform.localScale = temp;
	}

	public void RefreshCash()
	{
		// Updates nothing unless the gold text is assigned; the other three texts are then used
		// without their own checks.
		if(mGoldText != null)
		{
			mGoldText.text = csCashItemInfoManager.GetInstance().GetItemCountCash(csCashItemInfoManager.CashStateType.CashStateType_GOLD, false).ToString();
            BigInteger Gem = csCashItemInfoManager.GetInstance().GetItemCountCash(csCashItemInfoManager.CashStateType.CashStateType_GEM, false);
            BigInteger GemFree = csCashItemInfoManager.GetInstance().GetItemCountCash(csCashItemInfoManager.CashStateType.CashStateType_GEMFREE, false);
            int RedMax = int.Parse(csLabManager.GetLabItemValue("lab_item_10"));
			mGemText.text = Gem.ToString();
			// Free gems are shown against the lab cap, e.g. "30/100" with the cap in white.
			mRubyText.text = GemFree.ToString() + "<color=#FFFFFFFF>/" + RedMax.ToString() + "</color>";
			mHonorText.text = csCashItemInfoManager.GetInstance().GetItemCountCash(csCashItemInfoManager.CashStateType.CashStateType_HONOR, false).ToString();
		}
	}
	
	public void ButtonActionShop( string _type)
	{
		// Gold and Gem open shop tab 2, Honor and Ruby open tab 0; any other type opens nothing.
		if (_type == "Gold" || _type == "Gem") {
			mPopupController.ShowShopPopup(2);
        }
        else if (_type == "Honor" || _type == "Ruby") {
            mPopupController.ShowShopPopup(0);
        }
	}

	/// <summary>
	/// Groups keys into LEGEND, EPIC, RARE and NORMAL order by their table grade, keeping the
	/// original order within each grade. Keys whose grade is none of these four are left out of the
	/// result.
	/// </summary>
	private void SortHeroKey()
	{
		List<string> returnKeyList = new List<string>();
		List<string> legendKeyList = new List<string>();
		List<string> epicKeyList = new List<string>();
		List<string> rareKeyList = new List<string>();
		List<string> normalKeyList = new List<string>();	
		
		for (int i = 0; i < mPartyKeyList.Count; ++i)
		{
			string key = csTableManager.GetInstance().GetTableDataValue(csTableManager.TABLEKEY.TABLEKEY_Hero, mPartyKeyList[i], "grade");
			
			if (key == "NORMAL")
			{
				normalKeyList.Add(mPartyKeyList[i]);
			}
			else if (key == "RARE")
			{
				rareKeyList.Add(mPartyKeyList[i]);
			}
			else if (key == "EPIC")
			{
				epicKeyList.Add(mPartyKeyList[i]);
			}
			else if (key == "LEGEND")
			{
				legendKeyList.Add(mPartyKeyList[i]);
			}
		}

		for (int i = 0; i < legendKeyList.Count; i++)
		{
			returnKeyList.Add(legendKeyList[i]);
		}
		
		for (int i = 0; i < epicKeyList.Count; i++)
		{
			returnKeyList.Add(epicKeyList[i]);
		}

		for (int i = 0; i < rareKeyList.Count; i++)
		{
			returnKeyList.Add(rareKeyList[i]);
		}

		for (int i = 0; i < normalKeyList.Count; i++)
		{
			returnKeyList.Add(normalKeyList[i]);
		}
		
		mPartyKeyList = new List<string>(returnKeyList);
	}

	public void ButtonActionDictionary()
	{
		mPopupController.ShowPopupHeroDictionary(string.Empty);
	}

	public void ButtonActionDestiny()
	{
		mPopupController.ShowDestiny();
	}

	public void ButtonActionUpdate()
	{
		mPopupController.ShowSystemPopup("Text982");
	}
}
