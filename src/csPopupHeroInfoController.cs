/*
 * Runs a hero detail popup with three tabs (stats, inventory, skills). It shows a hero's name,
 * level, experience, reinforcement progress, eight combined stats and equipment slots, and it
 * handles stat spending, stat reset, slot purchase, reinforcement, equipping and stepping between
 * heroes. Every view reads two dictionaries that RefreshInfo rebuilds, the hero's table row and
 * its computed values, so RefreshInfo must run before RefreshHeroTopInfo or RefreshStateInfo read
 * them; ButtonActionTapOn keeps that order. Actions that cost currency open a confirmation popup
 * with this object as listener and a tag, and Listener applies the purchase later, using state
 * such as mUpPrice or mEquipSlotBuyIndex saved when the popup opened. After each change to hero
 * data the code calls RefreshInfo, usually with RefreshHeroTopInfo, so every label follows the
 * saved values.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class csPopupHeroInfoController : csPopupBase
{
    /// <summary>
    /// Skill tab panel, refreshed when a hero is shown, when tab 2 opens and after each stat raise.
    /// </summary>
    public csPopupHeroInfoSkill mSKillPopup;
    /// <summary>
    /// Inventory tab panel: ShowInventory fills it when tab 1 opens, it is refreshed after
    /// equipping, and its item effects are paused while the reinforcement result is shown.
    /// </summary>
    public csPopupHeroInventory mInventoryPopup;
    /// <summary>
    /// Shows the details of an equipped item when its slot is pressed.
    /// </summary>
    public csPopupInventoryInfo mInventoryInfoPopup;
    /// <summary>
    /// Opened by ButtonActionSuperReinforce once the grade and level checks pass.
    /// </summary>
    public csPopupHeroSuperUpgradeController mSuperController;

    /// <summary>
    /// Lists indexed by tab number (0 stats, 1 inventory, 2 skills). ButtonActionTapOn walks
    /// mTapPopupObj and uses the same index into mTapButtonOnObj, so that list must be at least as
    /// long.
    /// </summary>
    public List<GameObject> mTapPopupObj;
    public List<GameObject> mTapButtonOnObj;
    /// <summary>
    /// Index 0 marks unspent stat points and is set in RefreshStateInfo. Index 1 marks new
    /// equipment: it comes from the saved flag in ShowHeroInfo and is cleared when the inventory
    /// tab opens.
    /// </summary>
    public List<GameObject> mTapNewIcon;

    public GameObject mHeroEff;
    public GameObject mSuperEff;
    /// <summary>
    /// True when the hero has at least one super reinforcement level. RefreshHeroTopInfo writes it,
    /// so InfoEffState only brings back the super effect for such heroes.
    /// </summary>
    bool mSuperState = false;

    /// <summary>
    /// Charging effect shown while a paid reinforcement waits for its result; HeroLvUpTemperEffOn
    /// swaps it for mEffTeper two seconds later.
    /// </summary>
    public GameObject mEffTemping;
    public GameObject mEffTeper;
    /// <summary>
    /// Per-stat button effects, indexed like ButtonActionStatUp's argument; they are switched off
    /// and on to replay.
    /// </summary>
    public List<GameObject> mStatUpEffObj;

    // PartyInfo
    public Text mHeroName;
    public Image mHeroType;
    public Text mHeroLevel;
    public Text mHeroExp;
    public Image mExpGauge;
    public Image mGradeImage;
    public Image mHeroImage;

    public GameObject mHeroChangeButton;
    /// <summary>
    /// Reinforcement copy counter and gauge, written by RefreshHeroTopInfo.
    /// </summary>
    public Text mUpgradeCount;
    public Image mUpgradeGauge;
    /// <summary>
    /// Honor price picked by ButtonActionLvUp and read back when Listener receives the HeroLvUp
    /// tag.
    /// </summary>
    int mUpPrice = 0;

    // EquipState
    public List<Image> mEquipBgImage;
    /// <summary>
    /// Empty-slot placeholders indexed by equip slot; RefreshInfo shows them all, then hides those
    /// of filled slots.
    /// </summary>
    public List<GameObject> mNoneImage;
    /// <summary>
    /// Purchasable slot (0, 1 or 2) chosen in ButtonActionLeftItemSelect and bought by Listener
    /// under the EquipSlotOpen tag.
    /// </summary>
    int mEquipSlotBuyIndex = 0;

    /// <summary>
    /// Per-slot icon, grade and level widgets, indexed by equip slot ("0" to "5" in
    /// EquipItemSetting).
    /// </summary>
    public List<Image> mEquipImageList;
    public List<Text> mEquipGrade;
    public List<Text> mEquipLev;
    /// <summary>
    /// Items equipped by the current hero; each entry is read for its KEY, PID and LEV. RefreshInfo
    /// reloads it.
    /// </summary>
    List<Dictionary<string, string>> mEquipItem = new List<Dictionary<string, string>>();

    // Stat
    public List<Text> mHeroAllState;
    /// <summary>
    /// Change markers beside the eight rows of mHeroAllState; RefreshInfo indexes the first eight,
    /// so the list needs at least that many.
    /// </summary>
    public List<GameObject> mStatUpEff;

    // 주인공 정보
    List<string> mHeroAllStatAgoInfo = new List<string> { string.Empty, string.Empty, string.Empty,
                                                        string.Empty, string.Empty, string.Empty,
                                                        string.Empty, string.Empty};
    /// <summary>
    /// Set by ButtonActionStatUp just before a refresh so that RefreshInfo compares the new stat
    /// texts with the snapshot.
    /// </summary>
    bool mStatUpState = false;

    // 스텟 셋팅
    public Text mStateUpPointText;

    public Image mAttTypeImage;
    public Text mAttTypeText;

    /// <summary>
    /// Four-entry lists in the order str, dex, int, con, matching mStatNeedPoint and the blocks in
    /// RefreshStateInfo.
    /// </summary>
    public List<Text> mStateNameText = new List<Text>();
    public List<Text> mCurrentStateText = new List<Text>();
    public List<GameObject> mStatPlusButtonOn = new List<GameObject>();
    public List<GameObject> mStateButtonOn = new List<GameObject>();
    public List<GameObject> mStateUpArrow = new List<GameObject>();

    /// <summary>
    /// The hero's table row (name, grade, icon, equip_type, max_lv, lv_inc, ats and so on),
    /// reloaded by RefreshInfo.
    /// </summary>
    Dictionary<string, string> mXmlInfo = new Dictionary<string, string>();
    /// <summary>
    /// Saved and computed values for the current hero (LEV, StatPoint, ReinforceLEV, the total_
    /// stats and so on), rebuilt through csPlayerController.CreateHeroInfo.
    /// </summary>
    Dictionary<string, string> mHeroInfo = new Dictionary<string, string>();

    /// <summary>
    /// ButtonActionStatUp maps its own UI index onto this order.
    /// </summary>
    List<int> mStatNeedPoint = new List<int>{ 1, 1, 1, 1 }; // 힘, 민, 지, 체력
 
    // HeroLVUp
    public GameObject mHeroLvUpPopup;
    public Image mHeroLvUpImage;
    public Text mHeroLvUpName;
    public Text mHeroLvUpInfo;
    /// <summary>
    /// Level as of the last RefreshHeroTopInfo; HeroExpUp compares the new level against it to
    /// detect a level gain.
    /// </summary>
    public int mHeroLv = 0;

    public bool mIsMain = false;
    public string mHeroKey = string.Empty;
    /// <summary>
    /// -1 means no tab is selected yet, so the first ButtonActionTapOn always switches panels.
    /// </summary>
    int mSelectTap = -1;
    /// <summary>
    /// When true, the party buttons open the boss character popup instead of the hero list.
    /// </summary>
    bool mIsBoss = false;

    /// <summary>
    /// Item chosen for equipping. EquipItemSetting does nothing and returns false while it is
    /// empty.
    /// </summary>
    public string mSelectItemPid = string.Empty;
    public GameObject mStatUpEffect;

    /// <summary>
    /// Set by HeroExpUp when the main hero gains a level; ButtonActionClose then notifies the
    /// village.
    /// </summary>
    bool mExpUpState = false;

	/// <summary>
	/// Gives every list and dictionary an empty starting value and resets the selection state,
	/// including the browse list that ShowHeroInfo builds only while it is empty.
	/// </summary>
	public csPopupHeroInfoController()
	{
        mTapPopupObj = new List<GameObject>();
        mTapButtonOnObj = new List<GameObject>();
        mTapNewIcon = new List<GameObject>();

        mStatUpEffObj = new List<GameObject>();

        mEquipBgImage = new List<Image>();
        mNoneImage = new List<GameObject>();

        mEquipImageList = new List<Image>();
        mEquipGrade = new List<Text>();
        mEquipLev = new List<Text>();
        mEquipItem = new List<Dictionary<string, string>>();

        mHeroAllState = new List<Text>();
        mStatUpEff = new List<GameObject>();

        mHeroAllStatAgoInfo = new List<string>{ string.Empty, string.Empty, string.Empty,
                                                string.Empty, string.Empty, string.Empty,
                                                string.Empty, string.Empty};

        mStateNameText = new List<Text>();
        mCurrentStateText = new List<Text>();
        mStatPlusButtonOn = new List<GameObject>();
        mStateButtonOn = new List<GameObject>();
        mStateUpArrow = new List<GameObject>();

        mXmlInfo = new Dictionary<string, string>();
        mHeroInfo = new Dictionary<string, string>();

        mStatNeedPoint = new List<int> { 1, 1, 1, 1 }; // 힘, 민, 지, 체력

        mHeroKey = string.Empty;
        mSelectTap = -1;
        mSelectItemPid = string.Empty;
        mHeroKeyList = new List<string>();
	}

	/// <summary>
	/// Points the popup at hero _key, opens the stats tab, builds the browse list on first use and
	/// sets the equipment tab's new marker from a saved flag.
	/// </summary>
	public void ShowHeroInfo(csPopupController _popup ,string _key, bool _isMain, bool _boss = false)
	{
        SetPopup(_popup);
        mHeroKey = _key;
        mIsMain = _isMain;
        mIsBoss = _boss;

        // Only heroes other than the main one can be swapped from here.
        mHeroChangeButton.SetActive(!mIsMain);
        // Opening tab 0 also runs RefreshInfo and RefreshHeroTopInfo, so the labels show the new
        // hero before the list and the icon below are set.
        ButtonActionTapOn(0);
        mSKillPopup.RefreshSkillInfo();
        
        // The list is built only while empty, so the arrow buttons reuse it and mSelectHeroIndex
        // keeps its value between heroes.
        if (mHeroKeyList.Count == 0)
        {
            // For a hero in the battle party, browsing covers the party's non-empty keys in party
            // order.
            List<string> BattleHeroKeyList = csHeroInfoManager.GetKeyFromBattleHeroKey(-1);
            if (BattleHeroKeyList.Contains(_key))
            {
                for (int i = 0; i < BattleHeroKeyList.Count; i++)
                {
                    if (BattleHeroKeyList[i] != string.Empty)
                        mHeroKeyList.Add(BattleHeroKeyList[i]);
                }
            }
            else
            {
                // Otherwise browsing covers all enabled heroes, minus keys with no saved hero
                // info, sorted by grade.
                mHeroKeyList = csHeroInfoManager.GetEnableHeroKeyList(mIsMain, string.Empty);

                // Keys are collected first and removed afterwards so that the list is not changed
                // while it is being walked.
                List<string> delKeyList = new List<string>();
                for (int i = 0; i < mHeroKeyList.Count; i++)
                {
                    var heroInfo = csHeroInfoManager.GetHeroInfo(mHeroKeyList[i]);
                    if (heroInfo == null)
                    {
                        delKeyList.Add(mHeroKeyList[i]);
                    }
                }

                if (delKeyList.Count > 0)
                {
                    for (int i = 0; i < delKeyList.Count; i++)
                    {
                        mHeroKeyList.Remove(delKeyList[i]);
                    }
                }

                SortHeroKey();
            }

            // This is -1 if the key is not in the list. The arrow buttons then start from -1, so
            // the right arrow goes to 0 and the left arrow wraps to the last entry.
            mSelectHeroIndex = mHeroKeyList.IndexOf(mHeroKey);
        }

        // A saved "Y" shows the new-equipment marker on tab 1; any other value hides it.
        string checkIcon = csPlayerSecure.GetInstance().GetString("EquipNewIconState");
        if (checkIcon == "Y")
        {
            mTapNewIcon[1].SetActive(true);
        }
        else
        {
            mTapNewIcon[1].SetActive(false);
        }
	}

    /// <summary>
    /// Rebuilds mHeroKeyList as LEGEND, EPIC, RARE, then NORMAL groups, keeping the original order
    /// within each group. For example [N1, L1, R1, L2] becomes [L1, L2, R1, N1]. A key whose table
    /// grade is none of these four is left out of the result.
    /// </summary>
    void SortHeroKey()
    {
        List<string> retHero = new List<string>();
        List<string> legendHero = new List<string>();
        List<string> epicHero = new List<string>();
        List<string> rareHero = new List<string>();
        List<string> normalHero = new List<string>();

        for (int i = 0; i < mHeroKeyList.Count; i++)
        {
            string grade = csTableManager.GetInstance().GetTableDataValue(csTableManager.TABLEKEY.TABLEKEY_Hero, mHeroKeyList[i], "grade");
            if (grade == "NORMAL")
            {
                normalHero.Add(mHeroKeyList[i]);
            }
            else if (grade == "RARE")
            {
                rareHero.Add(mHeroKeyList[i]);
            }
            else if (grade == "EPIC")
            {
                epicHero.Add(mHeroKeyList[i]);
            }
            else if (grade == "LEGEND")
            {
                legendHero.Add(mHeroKeyList[i]);
            }
        }

        for (int i = 0; i < legendHero.Count; i++)
        {
            retHero.Add(legendHero[i]);
        }
        for (int i = 0; i < epicHero.Count; i++)
        {
            retHero.Add(epicHero[i]);
        }
        for (int i = 0; i < rareHero.Count; i++)
        {
            retHero.Add(rareHero[i]);
        }
        for (int i = 0; i < normalHero.Count; i++)
        {
            retHero.Add(normalHero[i]);
        }

        mHeroKeyList = new List<string>(retHero);
    }

    /// <summary>
    /// Panels switch, with a click sound, only when a different tab is picked. Both refreshes run
    /// every time, so pressing the current tab again reloads its data.
    /// </summary>
    public void ButtonActionTapOn(int _index)
    {
        if (mSelectTap != _index)
        {
            csBGMManager.PlayEffect("Sound_Button00");
            mSelectTap = _index;
            for (int i = 0; i < mTapPopupObj.Count; i++)
            {
                if (mSelectTap != i)
                {
                    mTapPopupObj[i].SetActive(false);
                    mTapButtonOnObj[i].SetActive(false);
                }
                else
                {
                    mTapPopupObj[i].SetActive(true);
                    mTapButtonOnObj[i].SetActive(true);
                }
            }
        }

        // RefreshInfo must come first: it reloads mXmlInfo and mHeroInfo, which RefreshHeroTopInfo
        // reads.
        RefreshInfo();
        RefreshHeroTopInfo();
    }

    /// <summary>
    /// Writes the header from the dictionaries loaded by RefreshInfo: name with reinforcement
    /// level, level and cap, experience, copy progress, type and grade icons, and the super effect.
    /// </summary>
    public void RefreshHeroTopInfo()
    {
        mHeroName.text = LO.UILabelString(mXmlInfo["name"]) + "<color=#FEF3DEFF>(" + mHeroInfo["ReinforceLEV"] + ")</color>";
        // The level cap grows by 5 per reinforcement level. For example, max_lv 30 with
        // ReinforceLEV 2 gives a cap of 40.
        int maxLev = int.Parse(mXmlInfo["max_lv"]) + (5 * int.Parse(csHeroInfoManager.GetHeroInfoValue(mHeroKey, "ReinforceLEV")));
        mHeroLevel.text = "LV." + mHeroInfo["LEV"] + "/" + maxLev;

        int lev = int.Parse(mHeroInfo["LEV"]);
        mHeroLv = lev;

        float currentExp = csHeroInfoManager.CurrentExpValue(mHeroKey);
        // CurrentExpValue is treated as a fraction from 0 to 1: 0.456 shows "46%" and fills the
        // gauge to 0.456.
        mHeroExp.text = (currentExp * 100).ToString("N0") + "%";
        mExpGauge.fillAmount = currentExp;

        int itemCount = csCashItemInfoManager.GetInstance().GetItemCountInt(mHeroKey + "_COUNT");

        int reinforceLev = int.Parse(csHeroInfoManager.GetHeroInfoValue(mHeroKey, "ReinforceLEV"));

        // The next reinforcement needs ReinforceLEV + 1 copies. With ReinforceLEV 2 and 1 copy the
        // label reads 1/3 and the gauge fills a third. At 3 or more copies the label switches to a
        // text key.
        int maxCount = reinforceLev + 1;
        if (itemCount >= maxCount)
        {
            mUpgradeCount.text = LO.UILabelString("Text1094");
        }
        else
        {
            mUpgradeCount.text = itemCount.ToString() + "/" + maxCount.ToString();
        }

        float fill = (float)itemCount / (float)maxCount;
        mUpgradeGauge.fillAmount = fill;

        mHeroType.sprite = csSpriteRESManager.GetInstance().GetSprite("Ui_Icon_Symbol_" + mXmlInfo["equip_type"]);

        mHeroImage.sprite = csSpriteRESManager.GetInstance().GetSprite(mXmlInfo["icon"]);
        mGradeImage.sprite = csSpriteRESManager.GetInstance().GetSprite(csStringUtill.GradeConverterIcon(mXmlInfo["grade"]));

        // The super effect is switched on or off here to match the hero, and
        // InfoEffState also reads mSuperState.
        int superReinforceLev = int.Parse(mHeroInfo["SuperReinforceLEV"]);
        if (superReinforceLev >= 1)
        {
            mSuperState = true;
            mSuperEff.SetActive(true);
        }
        else
        {
            mSuperState = false;
            mSuperEff.SetActive(false);
        }
    }

    /// <summary>
    /// Reloads the table row and computed values for mHeroKey, writes the eight stat rows and marks
    /// rows changed by a stat raise. It then lays out equipped items and slot backgrounds and
    /// refreshes the open tab's right-hand panel.
    /// </summary>
    public void RefreshInfo()
    {
        mXmlInfo = csHeroInfoManager.GetHeroInfo_Table(mHeroKey);
        mHeroInfo = csPlayerController.CreateHeroInfo(mHeroKey, mIsMain, null);

        // Each row is parsed as a double and formatted: N0 gives thousand separators and no
        // decimals, N1 gives one decimal.
        mHeroAllState[0].text = double.Parse(mHeroInfo["total_hp"]).ToString("N0");
        mHeroAllState[1].text = double.Parse(mHeroInfo["total_att_min"]).ToString("N0") + "-" + double.Parse(mHeroInfo["total_att_max"]).ToString("N0");
        mHeroAllState[2].text = double.Parse(mHeroInfo["total_cri_per"]).ToString("N1") + "%";
        mHeroAllState[3].text = double.Parse(mHeroInfo["total_ignore_def_dmg"]).ToString("N1");

        // HP regen is shown only for the main hero; every other hero shows 0.
        if (mIsMain)
        {
            mHeroAllState[4].text = double.Parse(mHeroInfo["total_hp_regen"]).ToString("N0");
        }
        else
        {
            mHeroAllState[4].text = "0";
        }

        double def = double.Parse(mHeroInfo["total_def"]);
        // Defence above 95 is displayed as a fixed, coloured 95%; 95 or below is shown as
        // computed.
        if (def > 95)
        {
            mHeroAllState[5].text = "<color=#F844FFFF>95</color>%";
        }
        else
        {
            mHeroAllState[5].text = double.Parse(mHeroInfo["total_def"]).ToString("N1") + "%";
        }

        mHeroAllState[6].text = double.Parse(mHeroInfo["total_cri_dmg_per"]).ToString("N1") + "%";

        double baseAttackSpeed = double.Parse(mXmlInfo["ats"]);
        double changeAttackSpeed = double.Parse(mHeroInfo["total_ats"]);

        // Attack speed is shown as the percent change from the table base. Base 1.0 and total 1.25
        // give 25.0%; a slower total gives a negative value.
        changeAttackSpeed = ((changeAttackSpeed - baseAttackSpeed) / baseAttackSpeed) * 100;

        mHeroAllState[7].text = changeAttackSpeed.ToString("N1") + "%";

        // Only when mStatUpState is set are the new texts compared with the snapshot; each row
        // whose text changed gets its marker lit.
        if (mStatUpState)
        {
            for (int i = 0; i < mHeroAllStatAgoInfo.Count; i++)
            {
                mStatUpEff[i].SetActive(false);
                if (!mHeroAllState[i].text.Equals(mHeroAllStatAgoInfo[i]))
                {
                    mStatUpEff[i].SetActive(true);
                }
            }
        }
        
        // The snapshot is taken on every refresh and the flag is cleared, so the next comparison
        // runs against this display.
        mHeroAllStatAgoInfo[0] = mHeroAllState[0].text;
        mHeroAllStatAgoInfo[1] = mHeroAllState[1].text;
        mHeroAllStatAgoInfo[2] = mHeroAllState[2].text;
        mHeroAllStatAgoInfo[3] = mHeroAllState[3].text;
        mHeroAllStatAgoInfo[4] = mHeroAllState[4].text;
        mHeroAllStatAgoInfo[5] = mHeroAllState[5].text;
        mHeroAllStatAgoInfo[6] = mHeroAllState[6].text;
        mHeroAllStatAgoInfo[7] = mHeroAllState[7].text;
        mStatUpState = false;

        // 장비 관련 셋팅
        mEquipItem = csEquipItemManager.GetEquipedItemList(mHeroKey, false);
        // Holds the slot index of each filled slot and -1 for empty ones. It has six entries
        // indexed by slot, so mEquipImageList may hold at most six slots.
        List<int> equipListOrder = new List<int> { -1, -1, -1, -1, -1, -1 };

        for (int i = 0; i < mNoneImage.Count; i++)
        {
            mNoneImage[i].SetActive(true);
        }

        // Each pass places at most one equipped item (position i in mEquipItem) into its own slot
        // and sets the background of slot i.
        for (int i = 0; i < mEquipImageList.Count; i++)
        {
            if (i < mEquipItem.Count)
            {
                // The equipment table is looked up by the item's KEY; icon and grade come from the
                // table, and the +level comes from the saved item.
                Dictionary<string, string> item = csTableManager.GetInstance().GetTableDataDic(csTableManager.TABLEKEY.TABLEKEY_Equip)[mEquipItem[i]["KEY"]];
                // An item's position in the list and its slot can differ, so the widgets are
                // indexed by the slot the manager reports.
                int slotIndex = csEquipItemManager.GetEquipedItemSlotIndex(mHeroKey, mEquipItem[i]["PID"]);
                mEquipImageList[slotIndex].gameObject.SetActive(true);
                mEquipGrade[slotIndex].gameObject.SetActive(true);

                mEquipImageList[slotIndex].sprite = csSpriteRESManager.GetInstance().GetSprite(item["icon"]);
                mEquipGrade[slotIndex].text = csStringUtill.GradeConverterOne(item["grade"]);
                mEquipLev[slotIndex].text = "+" + mEquipItem[i]["LEV"];
                equipListOrder[slotIndex] = slotIndex;

                mNoneImage[slotIndex].SetActive(false);
            }

            // 장비 슬롯 오픈 여부
            if (mEquipBgImage.Count > i)
            {
                // Slots are bought per hero under a saved key ending in the slot number. Only open
                // slots 0, 1 and 2 get distinct sprites; any closed slot gets the lock sprite.
                string equipSlotOpen = csPlayerSecure.GetInstance().GetString(mHeroKey + "_Equip_Slot_Open_" + i.ToString());
                if (equipSlotOpen == "Y")
                {
                    if (i == 0)
                    {
                        mEquipBgImage[i].sprite = csSpriteRESManager.GetInstance().GetSprite("Ui_Icon_Equip4");
                    }
                    else if (i == 1)
                    {
                        mEquipBgImage[i].sprite = csSpriteRESManager.GetInstance().GetSprite("Ui_Icon_Equip1");
                    }
                    else if (i == 2)
                    {
                        mEquipBgImage[i].sprite = csSpriteRESManager.GetInstance().GetSprite("Ui_Icon_Equip3");
                    }
                }
                else
                {
                    mEquipBgImage[i].sprite = csSpriteRESManager.GetInstance().GetSprite("Ui_Icon_Lock2");
                }
            }
        }

        // The second pass hides the icon and grade of every slot not marked above, which clears
        // items left over from a previous hero.
        for (int i = 0; i < mEquipImageList.Count; i++)
        {
            if (equipListOrder[i] != i)
            {
                mEquipImageList[i].gameObject.SetActive(false);
                mEquipGrade[i].gameObject.SetActive(false);
            }
        }

        RefreshRightInfo();
    }

    // 우측 정보 셋팅
    void RefreshRightInfo()
    {
        // Tab 0 rebuilds the stat panel, tab 1 fills the inventory and clears its new marker, and
        // tab 2 refreshes skills. Any other value, such as the initial -1, refreshes nothing.
        if (mSelectTap == 0)
        {
            // 스텟
            RefreshStateInfo();
        }
        else if (mSelectTap == 1)
        {
            // 인벤토리 셋팅을 여기서 한다.
            mInventoryPopup.ShowInventory();
            mTapNewIcon[1].SetActive(false);
        }
        else if (mSelectTap == 2)
        {
            mSKillPopup.RefreshSkillInfo();
        }
    }

    // Stat Refresh

    // 스텟 셋팅
    void RefreshStateInfo()
    {
        // The four blocks below share one rule. A stat's plus button is opaque with its arrow
        // shown when StatPoint covers the cost in mStatNeedPoint, and half transparent otherwise.
        // That cost ends at 1, so any remaining point lights all four buttons.
        mStateUpPointText.text = mHeroInfo["StatPoint"];
        int point = int.Parse(mHeroInfo["StatPoint"]);

        mStatNeedPoint[0] = csHeroInfoManager.StatUpNeedPoint(int.Parse(mHeroInfo["str"]));

        // Set when any stat can be raised; it drives the stats tab's new marker.
        bool mainPointOn = false;

        mStatNeedPoint[0] = 1;
        if (point >= mStatNeedPoint[0])
        {
            mainPointOn = true;
            mStatPlusButtonOn[0].GetComponent<Image>().color = new Color(1f, 1f, 1f, 1f);
            mStateButtonOn[0].SetActive(true);
            mStateUpArrow[0].SetActive(true);
        }
        else
        {
            mStatPlusButtonOn[0].GetComponent<Image>().color = new Color(1f, 1f, 1f, 0.5f);
            mStateButtonOn[0].SetActive(false);
            mStateUpArrow[0].SetActive(false);
        }

        // The stat tied to the hero's weapon type gets a coloured name: Sword for str, Bow for
        // dex, Staff for int. con is never coloured.
        if (mXmlInfo["equip_type"] == "Sword")
        {
            mStateNameText[0].text = "<color=#E12900FF>" + LO.UILabelString("Text677") + "</color>";
        }
        else
        {
            mStateNameText[0].text = LO.UILabelString("Text677");
        }

        mStatNeedPoint[1] = csHeroInfoManager.StatUpNeedPoint(int.Parse(mHeroInfo["dex"]));

        mStatNeedPoint[1] = 1;
        if (point >= mStatNeedPoint[1])
        {
            mainPointOn = true;
            mStatPlusButtonOn[1].GetComponent<Image>().color = new Color(1f, 1f, 1f, 1f);
            mStateButtonOn[1].SetActive(true);
            mStateUpArrow[1].SetActive(true);
        }
        else
        {
            mStatPlusButtonOn[1].GetComponent<Image>().color = new Color(1f, 1f, 1f, 0.5f);
            mStateButtonOn[1].SetActive(false);
            mStateUpArrow[1].SetActive(false);
        }

        if (mXmlInfo["equip_type"] == "Bow")
        {
            mStateNameText[1].text = "<color=#E12900FF>" + LO.UILabelString("Text678") + "</color>";
        }
        else
        {
            mStateNameText[1].text = LO.UILabelString("Text678");
        }

        mStatNeedPoint[2] = csHeroInfoManager.StatUpNeedPoint(int.Parse(mHeroInfo["int"]));

        mStatNeedPoint[2] = 1;

        if (point >= mStatNeedPoint[2])
        {
            mainPointOn = true;
            mStatPlusButtonOn[2].GetComponent<Image>().color = new Color(1f, 1f, 1f, 1f);
            mStateButtonOn[2].SetActive(true);
            mStateUpArrow[2].SetActive(true);
        }
        else
        {
            mStatPlusButtonOn[2].GetComponent<Image>().color = new Color(1f, 1f, 1f, 0.5f);
            mStateButtonOn[2].SetActive(false);
            mStateUpArrow[2].SetActive(false);
        }

        if (mXmlInfo["equip_type"] == "Staff")
        {
            mStateNameText[2].text = "<color=#E12900FF>" + LO.UILabelString("Text679") + "</color>";
        }
        else
        {
            mStateNameText[2].text = LO.UILabelString("Text679");
        }

        mStatNeedPoint[3] = csHeroInfoManager.StatUpNeedPoint(int.Parse(mHeroInfo["con"]));
        mStatNeedPoint[3] = 1;

        if (point >= mStatNeedPoint[3])
        {
            mainPointOn = true;
            mStatPlusButtonOn[3].GetComponent<Image>().color = new Color(1f, 1f, 1f, 1f);
            mStateButtonOn[3].SetActive(true);
            mStateUpArrow[3].SetActive(true);
        }
        else
        {
            mStatPlusButtonOn[3].GetComponent<Image>().color = new Color(1f, 1f, 1f, 0.5f); 
            mStateButtonOn[3].SetActive(false);
            mStateUpArrow[3].SetActive(false);
        }

        mStateNameText[3].text = LO.UILabelString("Text680");

        mTapNewIcon[0].SetActive(mainPointOn);
        
        // Each stat shows the hero's own raised value with the bonus from everything else in
        // brackets. For example, str 12 and total_str 20 give "12(+8)". Both values are parsed as
        // floats and truncated to int.
        List<string> statNameList = new List<string> { "str", "dex", "int", "con" };

        Dictionary<string, string> heroTable = csHeroInfoManager.GetHeroInfo_Table(mHeroKey);

        for (int i = 0; i < statNameList.Count; i++)
        {
            int upgradeStat = (int)float.Parse(mHeroInfo[statNameList[i]]);
            int totalStat = (int)float.Parse(mHeroInfo["total_" + statNameList[i]]);

            int upStat = totalStat - upgradeStat;

            mCurrentStateText[i].text = upgradeStat.ToString() + "(+" + upStat.ToString() + ")";
        }

        mAttTypeImage.sprite = csSpriteRESManager.GetInstance().GetSprite("Ui_Icon_Symbol_" + mXmlInfo["equip_type"]);
        mAttTypeText.text = LO.UILabelString(mXmlInfo["equip_type_txt"]);
	}

    // 상단 스텟 UP Index = 0 힘, 1 = 지능, 2 = 민첩, 3 = 체력
    public void ButtonActionStatUp(int _index)
    {
        // Switching the effect off and on restarts it even while it is still playing.
        mStatUpEffObj[_index].SetActive(false);
        mStatUpEffObj[_index].SetActive(true);
        
        int needPoint = 0;

        int point = int.Parse(mHeroInfo["StatPoint"]);
        string statType = "str";

        // The UI order (str, int, dex, con) differs from mStatNeedPoint's order (str, dex, int,
        // con), so indices 1 and 2 read each other's cost.
        needPoint = mStatNeedPoint[_index];

        if (_index == 1)
        {
            statType = "int";
            needPoint = mStatNeedPoint[2];
        }
        else if (_index == 2)
        {
            statType = "dex";
            needPoint = mStatNeedPoint[1];
        }
        else if (_index == 3)
        {
            statType = "con";
        }

        string heroStat = csHeroInfoManager.GetHeroInfoValue(mHeroKey, statType);
        int nowStat = 0;
        if(heroStat != string.Empty)
        {
            nowStat = int.Parse(heroStat);
        }

        // One point is charged per raise.
        needPoint = 1;
        if (point >= needPoint)
        {
            csBGMManager.PlayEffect("Sound_Stats00");
            // Set before the refresh so that RefreshInfo lights the markers of the rows that
            // changed.
            mStatUpState = true;
            mStatUpEffect.SetActive(false);
            mStatUpEffect.SetActive(true);

            // The raise and the charge are written to saved hero data first, and the view is then
            // rebuilt from it.
            csHeroInfoManager.AddValueHeroInfo(mHeroKey, statType, 1);
            csHeroInfoManager.SubValueHeroInfo(mHeroKey, "StatPoint", needPoint); // 사용될 포인트만큼 
            mHeroInfo = csPlayerController.CreateHeroInfo(mHeroKey, mIsMain, null);
            RefreshInfo();
            mSKillPopup.RefreshSkillInfo();
        }
        else
        {
            csBGMManager.PlayEffect("Sound_Button00");
            mPopupController.ShowSystemPopup("Text987");
        }
    }
    // 스텟 리셋
    public void ButtonActionStatReset()
    {
        // Nothing happens without a selected hero.
        if (mHeroKey != string.Empty)
        {
            // 귀속 통합
            BigInteger rubyCount = csCashItemInfoManager.GetInstance().GetItemCountCash(csCashItemInfoManager.CashStateType.CashStateType_GEM, true);
            // At least 60 gems are needed just to open the confirmation; the charge itself is
            // taken in Listener under the StatReset tag.
            if (rubyCount >= 60)
            {
                csBGMManager.PlayEffect("Sound_Button00");
                mPopupController.ShowNoticePopup("Text980", "Text981", this, "StatReset", string.Empty, false);
            }
            else
            {
                mPopupController.ShowSystemPopup("Text715");
            }
        }
    }

    // 인벤토리의 값 변경
    // 귀속, 일반 구분해서 셋팅하지 않는다.
    // 그러므로 귀속, 일반을 통합한 값을 가지고 와서 셋팅한다.
    // 통합값만큼 무조건 감소, 단 귀속 아이템을 먼저 감소하고 일반템 감소
    public override void Listener(string _tag, Dictionary<string, string> _info = null)
    {
        // The points spent on stats are returned to the pool: ButtonActionStatUp charges 1 point
        // per stat and keeps the raised amount in the hero's saved str/int/dex/con, so each saved
        // value is given back 1:1. Then all four stats are zeroed and saved as one dictionary.
        if (_tag == "StatReset")
        {
            // 60 gems are taken here; the balance was checked when the confirmation was opened.
            csCashItemInfoManager.GetInstance().SubItemCountCash(csCashItemInfoManager.CashStateType.CashStateType_GEM, 60, true);
            Dictionary<string, string> setHeroInfo = csHeroInfoManager.GetHeroInfo(mHeroKey);
            int baseSetPoint = 0;
            foreach (string statType in new string[] { "str", "int", "dex", "con" })
            {
                // Missing stat keys add nothing. For example, str 3, int 0, dex 2 and con 5 with
                // StatPoint 4 leave StatPoint at 14.
                if (setHeroInfo.ContainsKey(statType))
                    baseSetPoint += int.Parse(setHeroInfo[statType]);
            }

            int point = int.Parse(setHeroInfo["StatPoint"]);
            setHeroInfo["StatPoint"] = (point + baseSetPoint).ToString();

            setHeroInfo["str"] = "0";
            setHeroInfo["int"] = "0";
            setHeroInfo["dex"] = "0";
            setHeroInfo["con"] = "0";

            csHeroInfoManager.SetHeroInfo(mHeroKey, setHeroInfo);
            RefreshInfo();
        }
        else if (_tag == "EquipSlotOpen")
        {
            // Slot 2 costs 800 Honor and the other slots cost 60 gems. The balance is checked
            // here, at confirmation time, before the slot flag is saved and the price is taken.
            BigInteger count = 0;
            int price = 0;
            csCashItemInfoManager.CashStateType cType = csCashItemInfoManager.CashStateType.CashStateType_GEM;
            if (mEquipSlotBuyIndex == 2)
            {
                cType = csCashItemInfoManager.CashStateType.CashStateType_HONOR;
                count = csCashItemInfoManager.GetInstance().GetItemCountCash(cType, false);
                price = 800;
            }
            else
            {
                cType = csCashItemInfoManager.CashStateType.CashStateType_GEM;
                count = csCashItemInfoManager.GetInstance().GetItemCountCash(cType, true);
                price = 60;
            }

            if (count >= price)
            {
                // The open flag is saved before payment; RefreshInfo then redraws the slot without
                // the lock.
                csPlayerSecure.GetInstance().SetString(mHeroKey + "_Equip_Slot_Open_" + mEquipSlotBuyIndex.ToString(), "Y");

                csCashItemInfoManager.GetInstance().SubItemCountCash(cType, price, true);

                RefreshInfo();
            }
            else
            {
                // The failure message depends on which currency was short.
                if (cType == csCashItemInfoManager.CashStateType.CashStateType_GEM)
                {
                    mPopupController.ShowSystemPopup("Text715");
                }
                else
                {
                    mPopupController.ShowSystemPopup("Text976");
                }
            }
        }
        else if (_tag == "HeroLvUp")
        {
            // Honor must cover mUpPrice, the price ButtonActionLvUp chose when it opened this
            // confirmation.
            BigInteger count = csCashItemInfoManager.GetInstance().GetItemCountCash(csCashItemInfoManager.CashStateType.CashStateType_HONOR, false);

            if (count >= mUpPrice)
            {
                csBGMManager.PlayEffect("Sound_Temping00");
                mEffTemping.SetActive(true);

                mHeroLvUpPopup.SetActive(true);
                mInventoryPopup.ItemListEffSetting(false);
                mHeroLvUpImage.sprite = mHeroImage.sprite;
                // heroLev is the reinforcement level being reached. It equals the copy count
                // ButtonActionLvUp required, and that many copies are consumed below.
                int heroLev = int.Parse( mHeroInfo["ReinforceLEV"]) + 1;
                mHeroLvUpName.text = LO.UILabelString(mXmlInfo["name"]) + "<color=#FD4A08FF>(" + heroLev.ToString() + ")</color>";

                int maxLev = int.Parse(mXmlInfo["max_lv"]);
                int heroLvUpTable = int.Parse(mXmlInfo["lv_inc"]);
                // The result popup shows max_lv plus lv_inc per earlier reinforcement, then that
                // value plus 5. For example, max_lv 30, lv_inc 5 and reaching level 3 show 40▶45.
                maxLev += (heroLev - 1) * heroLvUpTable;
                mHeroLvUpInfo.text = maxLev.ToString() + "▶ <color=#F89C07FF>" + (maxLev + 5).ToString() + "</color>";

                csCashItemInfoManager.GetInstance().SubItemCount(mHeroKey + "_COUNT", heroLev, true);
                csCashItemInfoManager.GetInstance().SubItemCountCash(csCashItemInfoManager.CashStateType.CashStateType_HONOR, mUpPrice, true);
                // ReinforceLEV is raised last, and both refreshes then redraw the name suffix,
                // level cap and copy gauge.
                csHeroInfoManager.AddValueHeroInfo(mHeroKey, "ReinforceLEV", 1);
                RefreshInfo();
                RefreshHeroTopInfo();
                // After two seconds HeroLvUpTemperEffOn swaps the charging effect for the result
                // effect and triggers the popup animation.
                Invoke("HeroLvUpTemperEffOn", 2.0f);
            }
            else
            {
                csPopupController.GetPopupController().ShowSystemPopup("Text976");
            }
        }
        else if (_tag == "HeroLvUpCancel")
        {
            // Cancelling the confirmation brings back the effects that ButtonActionLvUp hid.
            InfoEffState(true);
        }
    }

    /// <summary>
    /// Runs through Invoke two seconds after a paid reinforcement, with the result popup already
    /// open; that popup's Animator is given the Upgrade trigger.
    /// </summary>
    void HeroLvUpTemperEffOn()
    {
        csBGMManager.PlayEffect("Sound_Enhance00");
        mEffTemping.SetActive(false);
        mEffTeper.SetActive(true);
        mHeroLvUpPopup.GetComponent<Animator>().SetTrigger("Upgrade");
    }

    /// <summary>
    /// Closes the reinforcement result and restores the hero effects and inventory item effects
    /// that were paused for it.
    /// </summary>
    public void ButtonActionHeroLvUpClose()
    {
        csBGMManager.PlayEffect("Sound_Button00");
        mEffTeper.SetActive(false);
        mHeroLvUpPopup.SetActive(false);
        InfoEffState(true);
        mInventoryPopup.ItemListEffSetting(true);
    }

    /// <summary>
    /// An equipped slot opens its item details. An empty odd slot 1, 3 or 5 maps to purchasable
    /// slot 0, 1 or 2; if that slot is not bought yet, a purchase confirmation opens with the same
    /// prices Listener charges. Any other empty slot opens the inventory tab.
    /// </summary>
    public void ButtonActionLeftItemSelect(int _index)
    {
        int slotIndex = _index;

        csBGMManager.PlayEffect("Sound_Button00");

        string equipedPid = csEquipItemManager.GetEquipedItemPid(mHeroKey, slotIndex.ToString());
        if (equipedPid != string.Empty)
        {
            mInventoryInfoPopup.ShowInfo(csEquipItemManager.GetItemInfo(equipedPid, true), slotIndex);
        }
        else
        {
            if (slotIndex == 1 || slotIndex == 3 || slotIndex == 5)
            {
                if (slotIndex == 1)
                {
                    slotIndex = 0;
                }
                else if (slotIndex == 3)
                {
                    slotIndex = 1;
                }
                else if (slotIndex == 5)
                {
                    slotIndex = 2;
                }

                string equipSlotOpen = csPlayerSecure.GetInstance().GetString(mHeroKey + "_Equip_Slot_Open_" + slotIndex.ToString());
                if (equipSlotOpen != "Y")
                {
                    // Remembered so that Listener buys this slot when the purchase is confirmed.
                    mEquipSlotBuyIndex = slotIndex;

                    if (slotIndex == 2)
                    {
                        mPopupController.ShowNoticeCashPopup("Text984", "Text983", "Honor", "800", this, "EquipSlotOpen", string.Empty);
                    }
                    else
                    {
                        mPopupController.ShowNoticeCashPopup("Text984", "Text983", "GemRuby", "60", this, "EquipSlotOpen", string.Empty);
                    }
                }
                else
                {
                    ButtonActionTapOn(1);
                }
            }
            else
            {
                ButtonActionTapOn(1);
            }
        }
    }

    /// <summary>
    /// Refreshes the village bottom bar on every close. If HeroExpUp saw the main hero level up
    /// while this popup was open, it also notifies the village before the base close.
    /// </summary>
    public override void ButtonActionClose(bool _popup = false)
    {
        csVillageGameController.GetVillageContrller().mUIBottomController.RefreshState();
        if(mExpUpState)
        {
            csVillageGameController.GetVillageContrller().NotifyChangeLEV_MainChar();
        }
        
        base.ButtonActionClose(_popup);
    }

    /// <summary>
    /// Only for heroes other than the main one: a boss view opens the boss character popup;
    /// otherwise this popup closes through the override above and the hero list opens with the
    /// current key.
    /// </summary>
    public void ButtonActionPartySelectPopup()
    {
        if (!mIsMain)
        {
            csBGMManager.PlayEffect("Sound_Button00");
            if (mIsBoss)
            {
                mPopupController.ShowBossCharInfoPopup();
            }
            else
            {
                ButtonActionClose(false);
                mPopupController.ShowHeroListPopup(mIsMain, mHeroKey);
            }
        }
    }

    public void ButtonActionLvUp()
    {
        csBGMManager.PlayEffect("Sound_Button00");

        int itemCount = csCashItemInfoManager.GetInstance().GetItemCountInt(mHeroKey + "_COUNT");

        // The level being reached is ReinforceLEV + 1, and nothing happens past 10.
        int reinforceLev = int.Parse(csHeroInfoManager.GetHeroInfoValue(mHeroKey, "ReinforceLEV")) + 1;

        if (reinforceLev <= 10)
        {
            // Reaching a level needs that many copies of the hero item. For example, going from
            // ReinforceLEV 2 to 3 needs 3 copies and costs 50 Honor.
            if (itemCount >= reinforceLev)
            {
                mUpPrice = 0;

                if (reinforceLev == 1)
                {
                    mUpPrice = 10;
                }
                else if (reinforceLev == 2)
                {
                    mUpPrice = 30;
                }
                else if (reinforceLev == 3)
                {
                    mUpPrice = 50;
                }
                else if (reinforceLev == 4)
                {
                    mUpPrice = 80;
                }
                else if (reinforceLev == 5)
                {
                    mUpPrice = 120;
                }
                else if (reinforceLev == 6)
                {
                    mUpPrice = 200;
                }
                else if (reinforceLev == 7)
                {
                    mUpPrice = 450;
                }
                else if (reinforceLev == 8)
                {
                    mUpPrice = 800;
                }
                else if (reinforceLev == 9)
                {
                    mUpPrice = 1200;
                }
                else if (reinforceLev == 10)
                {
                    mUpPrice = 2000;
                }

                // The price stays in mUpPrice for Listener's HeroLvUp branch. The hero effects
                // stay hidden until the result closes or the confirmation is cancelled.
                csPopupController.GetPopupController().ShowNoticeCashPopup("Text978", "Text979", "Honor", mUpPrice.ToString(), this, "HeroLvUp", string.Empty);
                InfoEffState(false);
            }
            else
            {
                csPopupController.GetPopupController().ShowSystemPopup("Text1006");
            }
        }
    }

    /// <summary>
    /// Equips the item in mSelectItemPid to slot _index ("0" to "5") of the current hero and
    /// returns true when it was equipped. Weapons (Sword, Bow, Staff) fit slots 0 and 1 and must
    /// match the hero's equip_type; Mail fits 2 and 3, Accesary 4 and 5. A too-high item level or a
    /// wrong weapon type shows a message and returns false.
    /// </summary>
    public bool EquipItemSetting(string _index)
    {
        // _index = type * 2, type * 2 + 1; 총 6개
        if (mSelectItemPid != string.Empty)
        {
            string itemIndex = string.Empty;
            if (mSelectItemPid != string.Empty) { itemIndex = mSelectItemPid; }

            int equipIndex = csEquipItemManager.GetEquipedItemSlotIndex(mHeroKey, itemIndex);			// 장착되어있는 인덱스
            // An item already worn by this hero (slot index 0 or more) is not moved, and the call
            // returns false.
            if (equipIndex < 0)
            {
                string currentEquipPid = csEquipItemManager.GetEquipedItemPid(mHeroKey, _index);
                string equipType = csTableManager.GetInstance().GetTableDataDic( csTableManager.TABLEKEY.TABLEKEY_Equip)[csEquipItemManager.GetItemInfo(itemIndex, true)["KEY"]]["category"];

                int level = int.Parse(csTableManager.GetInstance().GetTableDataValue(csTableManager.TABLEKEY.TABLEKEY_Equip, csEquipItemManager.GetItemInfo(itemIndex, true)["KEY"], "level")); // 장착하고자 하는 장비의 레벨
                int heroLevel = int.Parse(csHeroInfoManager.GetHeroInfoValue(mHeroKey, "LEV")); // 소유하고 있는 히어로의 레벨
                int heroSuperLevel = int.Parse(csHeroInfoManager.GetHeroInfoValue(mHeroKey, "SuperReinforceLEV"));
                // A hero with a super reinforcement is checked against SuperMaxLevel instead of
                // LEV. For example, a level 60 item fits a level 50 hero only if that value is at
                // least 60.
                if (heroSuperLevel >= 1)
                {
                    heroLevel = int.Parse(csHeroInfoManager.GetHeroInfoValue(mHeroKey, "SuperMaxLevel"));
                }

                bool levelCheck = true;

                if (level > heroLevel)
                {
                    levelCheck = false;
                }

                if (levelCheck)
                {
                    string equipEnableHero = csTableManager.GetInstance().GetTableDataValue(csTableManager.TABLEKEY.TABLEKEY_Hero, mHeroKey, "equip_type");
                    bool typeCheck = true;
                    bool idxCheck = false;

                    // Any other category leaves idxCheck false, and so does a slot outside the
                    // category's pair; both return false without a message.
                    if (equipType == "Sword" || equipType == "Bow" || equipType == "Staff")
                    {
                        if (_index == "0" || _index == "1") { idxCheck = true; }

                        if (equipEnableHero != equipType)
                        {
                            typeCheck = false;
                        }
                    }
                    else if (equipType == "Mail")
                    {
                        if (_index == "2" || _index == "3") { idxCheck = true; }
                    }
                    else if (equipType == "Accesary")
                    {
                        if (_index == "4" || _index == "5") { idxCheck = true; }
                    }

                    if (typeCheck)
                    {
                        if (idxCheck)
                        {
                            // An empty slot takes the item directly. An occupied slot releases its
                            // item first, then the new item is equipped into the same slot.
                            if(currentEquipPid == string.Empty)
                            {
                                if (_index == "0" || _index == "1")
                                {
                                    csBGMManager.PlayEffect("Sound_EquipWeapon00");
                                }
                                else if (_index == "2" || _index == "3")
                                {
                                    csBGMManager.PlayEffect("Sound_EquipMail00");
                                }
                                else if (_index == "4" || _index == "5")
                                {
                                    csBGMManager.PlayEffect("Sound_EquipAcc00");
                                }

                                Debug.Log("EquipItemToHero  Index === " + _index);
                                csEquipItemManager.EquipItemToHero(mHeroKey, itemIndex, _index);
                            }
                            else
                            {
                                string equipedPid = csEquipItemManager.GetEquipedItemPid(mHeroKey, _index);
                                string equipedId = csEquipItemManager.GetItemInfo(equipedPid, true)["KEY"];
                                string itemId = csEquipItemManager.GetItemInfo(itemIndex, true)["KEY"];

                                {
                                    if (_index == "0" || _index == "1")
                                    {
                                        csBGMManager.PlayEffect("Sound_EquipWeapon00");
                                    }
                                    else if (_index == "2" || _index == "3")
                                    {
                                        csBGMManager.PlayEffect("Sound_EquipMail00");
                                    }
                                    else if (_index == "4" || _index == "5")
                                    {
                                        csBGMManager.PlayEffect("Sound_EquipAcc00");
                                    }

                                    Debug.Log("ReleaseItemFromHero  Index === " + _index);
                                    csEquipItemManager.ReleaseItemFromHero(mHeroKey, _index);

                                    Debug.Log("EquipItemToHero  Index === " + _index);
                                    csEquipItemManager.EquipItemToHero(mHeroKey, itemIndex, _index);

                                    RefreshInfo();
                                    RefreshHeroTopInfo();
                                    mInventoryPopup.RefreshList();
                                }
                            }

                            // Stats, header and inventory list are redrawn after the change.
                            RefreshInfo();
                            RefreshHeroTopInfo();
                            mInventoryPopup.RefreshList();

                            return true;
                        }
                    }
                    else
                    {
                        csPopupController.GetPopupController().ShowSystemPopup("Text1031");
                        return false;
                    }
                }
                else
                {
                    csPopupController.GetPopupController().ShowSystemPopup("Text1328");
                    return false;
                }
            }

            return false;
        }
        else
        {
            return false;
        }
    }

    /// <summary>
    /// "Stat" adds 10 points and "Stat_S" adds 1, each counting one book under a per-hero item key;
    /// any other type only refreshes.
    /// </summary>
    public void ButtonActionStatPointAdd(string _type)
    {
        csBGMManager.PlayEffect("Sound_Button00");
        if (_type == "Stat")
        {
            csHeroInfoManager.AddValueHeroInfo(mHeroKey, "StatPoint", 10);
            csCashItemInfoManager.GetInstance().AddItemCount(mHeroKey + "_StatBook_10", 1);
        }
        else if (_type == "Stat_S")
        {
            csHeroInfoManager.AddValueHeroInfo(mHeroKey, "StatPoint", 1);
            csCashItemInfoManager.GetInstance().AddItemCount(mHeroKey + "_StatBook_1", 1);
        }
        RefreshHeroTopInfo();
        RefreshInfo();
    }

    /// <summary>
    /// Adds experience through csHeroInfoManager and sets the gauge from the returned CURRENT_EXP
    /// over NEED_EXP_LEV_UP; for example, 30 of 120 fills a quarter.
    /// </summary>
    public void HeroExpUp(int _exp)
    {
        Dictionary<string, string> retHero = csHeroInfoManager.AddHero_ExpValue(mHeroKey, _exp);
        string levelCheck = retHero["NEED_EXP_LEV_UP"];

        // A NEED_EXP_LEV_UP of "MAX" empties the gauge. In both branches a main hero whose
        // returned LEV exceeds mHeroLv sets mExpUpState.
        if (levelCheck != "MAX")
        {
            float cur = float.Parse(retHero["CURRENT_EXP"]);
            float max = float.Parse(retHero["NEED_EXP_LEV_UP"]);
            mExpGauge.fillAmount = cur / max;

            if(mIsMain)
            {
                int lev = int.Parse(retHero["LEV"]);
                if (mHeroLv < lev)
                {
                    mExpUpState = true;
                }
            }
        }
        else
        {
            mExpGauge.fillAmount = 0;

            if (mIsMain)
            {
                int lev = int.Parse(retHero["LEV"]);
                if (mHeroLv < lev)
                {
                    mExpUpState = true;
                }
            }
        }

        RefreshInfo();

        RefreshHeroTopInfo();
    }

    /// <summary>
    /// Adds _point skill points and counts one skill book under a key naming the amount. For
    /// example, 5 points count one mHeroKey + "_SKillBook_5".
    /// </summary>
    public void HeroSkillPointUp(int _point)
    {
        csHeroInfoManager.AddValueHeroInfo(mHeroKey, "SkillPoint", _point);
        
        csCashItemInfoManager.GetInstance().AddItemCount(mHeroKey + "_SKillBook_" + _point.ToString(), 1);

        RefreshInfo();

        RefreshHeroTopInfo();
    }

    /// <summary>
    /// Only plays a click and shows a fixed system message.
    /// </summary>
    public void ButtonActionUpdate()
    {
        csBGMManager.PlayEffect("Sound_Button00");
        mPopupController.ShowSystemPopup("Text982");

    }

    /// <summary>
    /// Position of mHeroKey in mHeroKeyList, set when the list is built; -1 when the hero is not in
    /// it.
    /// </summary>
    int mSelectHeroIndex = 0;

    /// <summary>
    /// Browse order for the arrow buttons; ShowHeroInfo builds it once while it is empty and keeps
    /// it afterwards.
    /// </summary>
    List<string> mHeroKeyList = new List<string>();

    /// <summary>
    /// Steps back with wrap-around, from 0 or -1 to the last entry. The new hero's main flag is
    /// looked up, and ShowHeroInfo reuses the list because it is no longer empty.
    /// </summary>
    public void ButtonActionLeftHero()
    {
        csBGMManager.PlayEffect("Sound_Button00");
        if (mSelectHeroIndex <= 0)
        {
            mSelectHeroIndex = mHeroKeyList.Count - 1;
        }
        else
        {
            mSelectHeroIndex--;
        }

        mIsMain = csHeroInfoManager.MainHeroCheck(mHeroKeyList[mSelectHeroIndex]);
        ShowHeroInfo(mPopupController, mHeroKeyList[mSelectHeroIndex], mIsMain, false);
    }

    /// <summary>
    /// Steps forward and wraps from the last entry to 0; from -1 it moves to 0.
    /// </summary>
    public void ButtonActionRightHero()
    {
        csBGMManager.PlayEffect("Sound_Button00");
        if (mHeroKeyList.Count - 1 > mSelectHeroIndex)
        {
            mSelectHeroIndex++;
        }
        else
        {
            mSelectHeroIndex = 0;
        }

        mIsMain = csHeroInfoManager.MainHeroCheck(mHeroKeyList[mSelectHeroIndex]);
        ShowHeroInfo(mPopupController, mHeroKeyList[mSelectHeroIndex], mIsMain, false);
    }

    /// <summary>
    /// A boss view opens the boss character popup. The main hero opens the hero list without
    /// closing this popup. Any other hero closes through the base class, without this class's
    /// bottom-bar refresh, and opens the list for its key.
    /// </summary>
    public void ButtonActionPartySetting()
    {
        if (mIsBoss)
        {
            mPopupController.ShowBossCharInfoPopup();
        }
        else
        {
            if (csHeroInfoManager.MainHeroCheck(mHeroKey))
            {
                mPopupController.ShowHeroListPopup(false, string.Empty);
            }
            else
            {
                base.ButtonActionClose(false);
                mPopupController.ShowHeroListPopup(false, mHeroKey);
            }
        }
    }

    /// <summary>
    /// Super reinforcement opens only for EPIC, LEGEND or EX heroes at level 50 or above; each
    /// failed check shows its own message.
    /// </summary>
    public void ButtonActionSuperReinforce()
    {
        Dictionary<string, string> retInfo = csHeroInfoManager.GetHeroInfo_Table(mHeroKey);
        string check = retInfo["grade"];
        if (check == "EPIC" || check == "LEGEND" || check == "EX")
        {
            int lev = int.Parse(mHeroInfo["LEV"]);
            if (lev >= 50)
            {
                mSuperController.ShowSuperUpgrade(mHeroKey);
            }
            else
            {
                mPopupController.ShowSystemPopup("Text1636");
            }
        }
        else
        {
            mPopupController.ShowSystemPopup("Text1655");
        }
    }

    /// <summary>
    /// Shows or hides the hero effect. The super effect follows only for heroes with mSuperState,
    /// so a hero without it keeps the super effect off.
    /// </summary>
    public void InfoEffState(bool _state)
    {
        mHeroEff.SetActive(_state);
        if (mSuperState)
        {
            mSuperEff.SetActive(_state);
        }
    }


    // 튜토리얼 관련 변수들
    [Header("튜토리얼 오브젝트")]

    public GameObject mTutoEventObject1;
    public GameObject mTutoEventObject1_1;

    public GameObject mTutoEventObject2;
   
    public GameObject mTutoEventObject3;
    public GameObject mTutoEventObject3_1;
    public GameObject mTutoEventObject4;

    public GameObject mTutoEventObject6;
    public GameObject mTutoEventObject6_1;

    public GameObject mTutoEventObject7;
}
