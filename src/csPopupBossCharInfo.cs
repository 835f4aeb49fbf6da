/*
 * Lets the player pick up to three heroes for the boss-battle party from a scrolling, filterable
 * hero list. mPartyKeyList holds the sorted hero keys that the row items read. mPartyBattleKey
 * mirrors the three stored party slots, and mPartyCom remembers which list item shows each party
 * hero so that item can be redrawn when the hero is removed. Selecting writes through
 * csHeroInfoManager, which returns the slot index, and sets the hero's BossBattleState to "S";
 * removing sets it back to "Y" and clears the stored slot.
 */
using System.Collections.Generic;
using System;
using UnityEngine;
using UnityEngine.UI;
using OneP.InfinityScrollView;

public class csPopupBossCharInfo : csPopupBase
{
    public InfinityScrollView mScrollView;
    public GameObject mSortOrderArrow;

    public List<Image> mTapImage;
    public List<GameObject> mPartyOnObj;
    public List<Image> mPartyHeroImage;
    public List<Image> mPartyGrade;
    public List<Text> mPartyHeroLevel;
    public List<Image> mPartyIcon;

    /// <summary>
    /// Three entries, one per party slot. An entry stays null until a hero is selected through this
    /// popup.
    /// </summary>
    List<csPopupBossCharListItem> mPartyCom;
    public List<string> mPartyKeyList;
    public List<string> mPartyBattleKey;
    bool mOrderState = true;

    public GameObject mTutoEventObject1;
    public GameObject mTutoEventObject2;

    /// <summary>
    /// Pre-fills the three party slot entries so index access works before RefreshList runs.
    /// </summary>
    public csPopupBossCharInfo()
    {
        mTapImage = new List<Image>();
        mPartyHeroImage = new List<Image>();
        mPartyGrade = new List<Image>();
        mPartyHeroLevel = new List<Text>();
        mPartyIcon = new List<Image>();
        List<csPopupBossCharListItem> com = new List<csPopupBossCharListItem>();
        com.Add(null);
        com.Add(null);
        com.Add(null);
        mPartyCom = com;
        mPartyKeyList = new List<string>();
        List<string> key = new List<string>();
        key.Add(string.Empty);
        key.Add(string.Empty);
        key.Add(string.Empty);
        mPartyBattleKey = key;
        mOrderState = true;
    }


    public void ShowBossCharInfo(csPopupController _popup)
    {
        SetPopup(_popup);

        mPartyKeyList = csHeroInfoManager.GetEnableHeroKeyList(false, string.Empty);

        SortHeroKey();

        RefreshList();



        // 11 rows, matching the row limit in csPopupBossCharList.
        mScrollView.Setup(11);
        mScrollView.PumbaAllReload();
    }

    public void RefreshList()
    {
        // Reloads the three slot keys from storage, then draws each filled slot and hides each
        // empty one.
        for (int i = 0; i < mPartyBattleKey.Count; i++)
        {
            mPartyBattleKey[i] = csHeroInfoManager.GetKeyFromBossPartyHeroSlot(i);
        }

        for (int i = 0; i < mPartyBattleKey.Count; i++)
        {
            if (mPartyBattleKey[i] != string.Empty)
            {
                mPartyOnObj[i].SetActive(true);
                var table = csTableManager.GetInstance().GetTableDataDic(csTableManager.TABLEKEY.TABLEKEY_Hero, mPartyBattleKey[i]);
                mPartyHeroImage[i].sprite = csSpriteRESManager.GetInstance().GetSprite(table["icon"]);
                mPartyGrade[i].sprite = csSpriteRESManager.GetInstance().GetSprite(csStringUtill.GradeConverterIcon(table["grade"]));
                mPartyIcon[i].sprite = csSpriteRESManager.GetInstance().GetSprite("Ui_Icon_Symbol_" + table["equip_type"]);
                // The reinforce level is appended in white, as in "LV.
                // 10<color=#FFFFFFFF>(2)</color>".
                mPartyHeroLevel[i].text = "LV. " + csHeroInfoManager.GetHeroInfoValue(mPartyBattleKey[i], "LEV") + "<color=#FFFFFFFF>(" + csHeroInfoManager.GetHeroInfoValue(mPartyBattleKey[i], "ReinforceLEV") + ")</color>";
            }
            else
            {
                mPartyOnObj[i].SetActive(false);
            }
        }
    }



    public void SetPartyCom(int _index, csPopupBossCharListItem _com)
    {
        mPartyCom[_index] = _com;

    }

    public void SelectPartyHero(string _hero, csPopupBossCharListItem _com)
    {
        // Returns the party slot the hero was placed in, or -1 when it was not placed, in which
        // case nothing changes.
        int tempIndex = csHeroInfoManager.SetKeyPartyHeroSlot(10 , _hero, false);
        if (tempIndex > -1)
        {
            Dictionary<string, string> dic = csHeroInfoManager.GetHeroInfo(_hero);
            dic["BossBattleState"] = "S";
            csHeroInfoManager.SetHeroInfo(_hero, dic);
            RefreshList();
            // Set after RefreshList, so the list item is stored in the slot the hero actually went
            // to.
            mPartyCom[tempIndex] = _com;
            _com.RefreshList(_hero);

        }




    }

    public void ButtonActionUnSelectHero(int _index)
    {
        if (mPartyBattleKey[_index] != string.Empty)
        {
            csBGMManager.PlayEffect("Sound_Button00");
            Dictionary<string, string> dic = csHeroInfoManager.GetHeroInfo(mPartyBattleKey[_index]);
            dic["BossBattleState"] = "Y";
            csHeroInfoManager.SetHeroInfo(mPartyBattleKey[_index], dic);
            // Clears the same team-10 slot that SelectPartyHero writes through.
            csPlayerSecure.GetInstance().SetString("Current_PartyHERO_Team_10_Slot_" + _index.ToString(), string.Empty);
            if (mPartyCom[_index] != null)
            {
                // The list item is redrawn before the reference is cleared, so it loses its
                // selected look.
                mPartyCom[_index].RefreshList(mPartyBattleKey[_index]);
            }
            mPartyCom[_index] = null;
            mPartyBattleKey[_index] = string.Empty;
            RefreshList();
        }
    }


    public void ButtonActionSortType(string _type)
    {
        csBGMManager.PlayEffect("Sound_Button00");
        // Tab 0 stays selected for any type other than Sword, Bow or Staff.
        int tabIndex = 0;
        if (_type == "Sword")
        {
            tabIndex = 1;
        }
        else if (_type == "Bow")
        {
            tabIndex = 2;

        }
        else if (_type == "Staff")
        {
            tabIndex = 3;

        }

        for (int i = 0; i < mTapImage.Count; i++)
        {
            if (i == tabIndex)
            {
                mTapImage[i].color = new Color(1.0f, 1.0f, 1.0f, 1.0f);
            }
            else
            {
                mTapImage[i].color = new Color(1.0f, 1.0f, 1.0f, 0.5f);
            }
        }
        // Refiltering re-sorts from scratch, so an earlier reverse from ButtonActionSortOrder is
        // not kept.
        mPartyKeyList = csHeroInfoManager.GetEnableHeroKeyList(false, _type);

        SortHeroKey();
        mScrollView.Setup(11);
        mScrollView.PumbaAllReload();

    }

    public void ButtonActionSortOrder()
    {
        csBGMManager.PlayEffect("Sound_Button00");
        // Reverses the current list in place and flips the arrow by negating its y scale.
        mPartyKeyList.Reverse();
        mScrollView.Setup(11);
        mScrollView.PumbaAllReload();
        Vector3 arrow = mSortOrderArrow.transform.localScale;
        arrow.y = arrow.y * (-1.0f);
        mSortOrderArrow.transform.localScale = arrow;

    }

    /// <summary>
    /// Orders keys by grade, LEGEND, EPIC, RARE then NORMAL, keeping table order within a grade.
    /// Heroes whose BossBattleState is "N" move to the end in that same grade order, and keys of
    /// any other grade are dropped. For example, [normal A, legend B with state N, epic C] becomes
    /// [C, A, B].
    /// </summary>
    void SortHeroKey()
    {
        List<string> heroList = new List<string>();
        List<string> legend = new List<string>();
        List<string> epic = new List<string>();
        List<string> rare = new List<string>();
        List<string> normal = new List<string>();
        List<string> none = new List<string>();

        for (int i = 0; i < mPartyKeyList.Count; i++)
        {
            string grade = csTableManager.GetInstance().GetTableDataValue(csTableManager.TABLEKEY.TABLEKEY_Hero, mPartyKeyList[i], "grade");
            if (grade == "NORMAL")
            {
                normal.Add(mPartyKeyList[i]);
            }
            else if (grade == "RARE")
            {
                rare.Add(mPartyKeyList[i]);
            }
            else if (grade == "EPIC")
            {
                epic.Add(mPartyKeyList[i]);
            }
            else if (grade == "LEGEND")
            {
                legend.Add(mPartyKeyList[i]);
            }




        }

        for (int i = 0; i < legend.Count; i++)
        {
            string state = csHeroInfoManager.GetHeroInfoValue(legend[i], "BossBattleState");
            if (state == "N")
            {
                none.Add(legend[i]);
            }
            else
            {
                heroList.Add(legend[i]);
            }
        }

        for (int i = 0; i < epic.Count; i++)
        {
            string state = csHeroInfoManager.GetHeroInfoValue(epic[i], "BossBattleState");
            if (state == "N")
            {
                none.Add(epic[i]);
            }
            else
            {
                heroList.Add(epic[i]);
            }
        }

        for (int i = 0; i < rare.Count; i++)
        {
            string state = csHeroInfoManager.GetHeroInfoValue(rare[i], "BossBattleState");
            if (state == "N")
            {
                none.Add(rare[i]);
            }
            else
            {
                heroList.Add(rare[i]);
            }
        }

        for (int i = 0; i < normal.Count; i++)
        {
            string state = csHeroInfoManager.GetHeroInfoValue(normal[i], "BossBattleState");
            if (state == "N")
            {
                none.Add(normal[i]);
            }
            else
            {
                heroList.Add(normal[i]);
            }
        }

        for (int i = 0; i < none.Count; i++)
        {
            heroList.Add(none[i]);
        }

        mPartyKeyList = new List<string>(heroList);

    }

}
