/*
 * Runs the hero dictionary popup. It shows a paged grid of twelve csPopupHeroDicSlot, filtered by
 * tab (All, Sword, Bow, Staff) and reversible with a sort toggle, plus a detail panel shown in
 * place of the grid. ShowDictionary builds the owned-hero list and grade-ordered key lists from
 * the hero table, then opens the All tab. The tab, page and sort buttons change mTapType,
 * mCurrentPage and mSortState, and each ends in RefreshPageHero, which fills the twelve slots.
 * Selecting a hero swaps mListObj for mInfoObj and passes the key to csPopupHeroDicInfo, which
 * reads mEnableHeroKey back from this class.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class csPopupHeroDictionary : csPopupBase 
{
    public GameObject mListObj;
    public GameObject mInfoObj;
    public csPopupHeroDicInfo mInfoCom;

    public GameObject mSortArrow;

    public List<GameObject> mTapOnList = new List<GameObject>();
    public List<GameObject> mTapOffList = new List<GameObject>();

    public GameObject mPageLeftObj;
    public GameObject mPageRightObj;

    public Text mPageText;

    public List<csPopupHeroDicSlot> mSlotCom = new List<csPopupHeroDicSlot>();

    /// <summary>
    /// Display order: EX first, then LEGEND, EPIC, RARE and NORMAL. The Sword, Bow and Staff lists
    /// keep the same order, filtered by equip type.
    /// </summary>
    private List<string> mAllHeroKey = new List<string>();
    private List<string> mSwordHeroKey = new List<string>();
    private List<string> mBowHeroKey = new List<string>();
    private List<string> mStaffHeroKey = new List<string>();
    /// <summary>
    /// Public because csPopupHeroDicInfo reads it to choose a hero's owned or unowned portrait.
    /// </summary>
    public List<string> mEnableHeroKey = new List<string>();

    /// <summary>
    /// Current tab, compared as a string against "All", "Sword", "Bow" and "Staff".
    /// </summary>
    private string mTapType = "All";
    
    private int mCurrentPage = 1;
    private int mMaxPage = 11;

    /// <summary>
    /// "Down" shows the key lists in stored order; "Up" shows them reversed.
    /// </summary>
    private string mSortState = "Down";

    private string mSelectHeroKey = string.Empty;
    public void ShowDictionary(csPopupController _popup, string _herokey = "")
    {
        SetPopup(_popup);

        // The owned list joins the results of GetEnableHeroKeyList called with true and with
        // false.
        mEnableHeroKey =
            csHeroInfoManager.GetEnableHeroKeyList(true, string.Empty);
        mEnableHeroKey.AddRange(csHeroInfoManager.GetEnableHeroKeyList(false, string.Empty));
        


        List<string> nomalTempKeyList = new List<string>();
        List<string> rareTempKeyList = new List<string>();
        List<string> epicTempKeyList = new List<string>();
        List<string> legendTempKeyList = new List<string>();
        List<string> exTempKeyList = new List<string>();


        Dictionary<string, Dictionary<string, string>> heroTable =
            csTableManager.GetInstance().mTableDataContainer[csTableManager.TABLEKEY.TABLEKEY_Hero];
        
        // EX heroes are added to the result lists as the table is read. The other grades are held
        // back and added afterwards in descending grade. Heroes with a grade other than these five
        // never appear.
        foreach (string key in heroTable.Keys)
        {
            if (heroTable[key]["grade"] == "NORMAL")
            {
                nomalTempKeyList.Add(key);
            }
            else if (heroTable[key]["grade"] == "RARE")
            {
                rareTempKeyList.Add(key);
            }
            else if (heroTable[key]["grade"] == "EPIC")
            {
                epicTempKeyList.Add(key);
            }
            else if (heroTable[key]["grade"] == "LEGEND")
            {
                legendTempKeyList.Add(key);
            }
            else if (heroTable[key]["grade"] == "EX")
            {
                exTempKeyList.Add(key);
                mAllHeroKey.Add(key);
                // A hero whose equip type is not Sword, Bow or Staff appears only under the All
                // tab.
                if (heroTable[key]["equip_type"] == "Sword")
                {
                    mSwordHeroKey.Add(key);
                }
                else if (heroTable[key]["equip_type"] == "Bow")
                {
                    mBowHeroKey.Add(key);
                }
                else if (heroTable[key]["equip_type"] == "Staff")
                {
                    mStaffHeroKey.Add(key);
                }
            }
        }

        for (int i = 0; i < legendTempKeyList.Count; ++i)
        {
            mAllHeroKey.Add(legendTempKeyList[i]);
            if (heroTable[legendTempKeyList[i]]["equip_type"] == "Sword")
            {
                mSwordHeroKey.Add(legendTempKeyList[i]);
            }
            else if (heroTable[legendTempKeyList[i]]["equip_type"] == "Bow")
            {
                mBowHeroKey.Add(legendTempKeyList[i]);
            }
            else if (heroTable[legendTempKeyList[i]]["equip_type"] == "Staff")
            {
                mStaffHeroKey.Add(legendTempKeyList[i]);
            }
        }

        for (int i = 0; i < epicTempKeyList.Count; ++i)
        {
            mAllHeroKey.Add(epicTempKeyList[i]);
            if (heroTable[epicTempKeyList[i]]["equip_type"] == "Sword")
            {
                mSwordHeroKey.Add(epicTempKeyList[i]);
            }
            else if (heroTable[epicTempKeyList[i]]["equip_type"] == "Bow")
            {
                mBowHeroKey.Add(epicTempKeyList[i]);
            }
            else if (heroTable[epicTempKeyList[i]]["equip_type"] == "Staff")
            {
                mStaffHeroKey.Add(epicTempKeyList[i]);
            }
        }

        for (int i = 0; i < rareTempKeyList.Count; ++i)
        {
            mAllHeroKey.Add(rareTempKeyList[i]);
            if (heroTable[rareTempKeyList[i]]["equip_type"] == "Sword")
            {
                mSwordHeroKey.Add(rareTempKeyList[i]);
            }
            else if (heroTable[rareTempKeyList[i]]["equip_type"] == "Bow")
            {
                mBowHeroKey.Add(rareTempKeyList[i]);
            }
            else if (heroTable[rareTempKeyList[i]]["equip_type"] == "Staff")
            {
                mStaffHeroKey.Add(rareTempKeyList[i]);
            }
        }

        for (int i = 0; i < nomalTempKeyList.Count; ++i)
        {
            mAllHeroKey.Add(nomalTempKeyList[i]);
            if (heroTable[nomalTempKeyList[i]]["equip_type"] == "Sword")
            {
                mSwordHeroKey.Add(nomalTempKeyList[i]);
            }
            else if (heroTable[nomalTempKeyList[i]]["equip_type"] == "Bow")
            {
                mBowHeroKey.Add(nomalTempKeyList[i]);
            }
            else if (heroTable[nomalTempKeyList[i]]["equip_type"] == "Staff")
            {
                mStaffHeroKey.Add(nomalTempKeyList[i]);
            }
        }

        mCurrentPage = 1;
        // Integer division: 30 heroes give 30/12=2, plus 1, so 3 pages. An empty list still gives
        // one page. ButtonActionTap recomputes this for the chosen tab.
        mMaxPage = (mAllHeroKey.Count / 12) + 1;

        // Clearing mTapType makes ButtonActionTap("All") see a change, so it runs in full even if
        // All was already the current tab.
        mTapType = string.Empty;
        mSortState = "Down";
        mSortArrow.transform.localScale = new Vector3(1, 1, 1);

        

        ButtonActionTap("All");

        // Passing a key opens its detail panel straight away, over the freshly built grid.
        if (_herokey != string.Empty)
        {
            ShowHeroInfo(_herokey);
        }
    }


    public void RefreshPageHero()
    {
        if (mCurrentPage == 1)
        {
            mPageLeftObj.SetActive(false);
        }
        else
        {
            mPageLeftObj.SetActive(true);
        }


        // The right arrow hides on the last page, so ButtonActionNextPage stops at mMaxPage.
        if (mCurrentPage == mMaxPage)
        {
            mPageRightObj.SetActive(false);
        }
        else
        {
            mPageRightObj.SetActive(true);
        }

        mPageText.text = mCurrentPage.ToString() + " / " + mMaxPage.ToString();

        // Index in the filtered list of this page's first slot; page 2 starts at 12.
        int pBaseIndex = (mCurrentPage - 1) * 12;

        List<string> refreshKeyList = new List<string>();

        if (mTapType == "All")
        {
            // The list is copied only if it reaches this page; otherwise refreshKeyList stays
            // empty and all twelve slots are cleared. Copying also keeps Reverse from reordering
            // the stored list.
            if (mAllHeroKey.Count > pBaseIndex)
            {
                refreshKeyList = new List<string>(mAllHeroKey);
            }
        }
        else if (mTapType == "Sword")
        {
            if (mSwordHeroKey.Count > pBaseIndex)
            {
                refreshKeyList = new List<string>(mSwordHeroKey);
            }
        }
        else if (mTapType == "Bow")
        {
            if (mBowHeroKey.Count > pBaseIndex)
            {
                refreshKeyList = new List<string>(mBowHeroKey);
            }
        }
        else if (mTapType == "Staff")
        {
            if (mStaffHeroKey.Count > pBaseIndex)
            {
                refreshKeyList = new List<string>(mStaffHeroKey);
            }
        }

        // The whole list is reversed, so page 1 under "Up" starts from the end of the "Down"
        // order, with NORMAL heroes first.
        if (mSortState == "Up")
        {
            refreshKeyList.Reverse();
        }

        // Each of the twelve slots takes the next index, and slots past the end get an empty key,
        // which hides them. Example: page 2 with 15 heroes fills slots 0 to 2 from indexes 12 to
        // 14 and hides slots 3 to 11.
        for (int i = 0; i < 12; ++i)
        {
            string refreshKey = string.Empty;

            if (refreshKeyList.Count > pBaseIndex)
            {
                refreshKey = refreshKeyList[pBaseIndex];
                    
            }
            else
            {
                refreshKey = string.Empty;
            }

            if (refreshKey != string.Empty)
            {

                // Whether the hero is in the owned list decides the slot's on or off form.
                mSlotCom[i].RefreshSlot(refreshKey, mEnableHeroKey.Contains(refreshKey));
            }
            else
            {
                mSlotCom[i].RefreshSlot(string.Empty, false);
            }
            pBaseIndex++;
        }
    }

    public void ButtonActionTap(string _type)
    {
        // Choosing the tab that is already selected does nothing, not even the click sound.
        if (mTapType != _type)
        {
            csBGMManager.PlayEffect("Sound_Button00");

            mInfoObj.SetActive(false);
            mListObj.SetActive(true);

            mTapType = _type;

            mCurrentPage = 1;

            // pTapKey is the index of the tab's on/off object pair. An unrecognised type leaves it
            // at 0 and keeps the previous mMaxPage.
            int pTapKey = 0;
            if (_type == "All")
            {
                pTapKey = 0;
                mMaxPage = (mAllHeroKey.Count / 12) + 1;
            }
            else if (_type == "Sword")
            {
                pTapKey = 1;
                mMaxPage = (mSwordHeroKey.Count / 12) + 1;
            }
            else if (_type == "Bow")
            {
                pTapKey = 2;
                mMaxPage = (mBowHeroKey.Count / 12) + 1;
            }
            else if (_type == "Staff")
            {
                pTapKey = 3;
                mMaxPage = (mStaffHeroKey.Count / 12) + 1;
            }

            // mTapOffList is indexed with the same i, so it needs at least as many entries as
            // mTapOnList.
            for (int i = 0; i < mTapOnList.Count; ++i)
            {
                if (i == pTapKey)
                {

                    mTapOnList[i].SetActive(true);
                    mTapOffList[i].SetActive(false);
                }
                else
                {
                    mTapOnList[i].SetActive(false);         
                    mTapOffList[i].SetActive(true);
                }
            }

            RefreshPageHero();
        }
    }


    public void ButtonActionNextPage()
    {
        if (mCurrentPage < mMaxPage)
        {
            csBGMManager.PlayEffect("Sound_Button00");
            mCurrentPage = mCurrentPage + 1;
            RefreshPageHero();
        }
    }

    public void ButtonActionPrevPage()
    {
        if (mCurrentPage > 1)
        {
            csBGMManager.PlayEffect("Sound_Button00");
            mCurrentPage = mCurrentPage - 1;
            RefreshPageHero();
        }
    }

    public void ButtonActionSort()
    {
        csBGMManager.PlayEffect("Sound_Button00");
        if (mSortState == "Down")
        {
            mSortState = "Up";
            // A negative Y scale flips the arrow upside down to mark the "Up" order.
            mSortArrow.transform.localScale = new Vector3(1, -1, 1);
        }
        else
        {
            mSortState = "Down";
            mSortArrow.transform.localScale = new Vector3(1, 1, 1);
        }

        // Reversing changes which heroes each page holds, so the view goes back to page 1.
        mCurrentPage = 1;

        RefreshPageHero();
    }

    

    public void ShowHeroInfo(string _key)
    {
        // The key is kept so HeroInfoRefresh can redraw the same hero later.
        mSelectHeroKey = _key;

        mListObj.SetActive(false);
        mInfoObj.SetActive(true);

        HeroInfoRefresh();        
    }

    public void HeroInfoRefresh()
    {
        mInfoCom.ShowHeroInfo(mSelectHeroKey);
    }   

    public void ButtonActionInfoClose()
    {
        csBGMManager.PlayEffect("Sound_Button00");
        // Only the panels are swapped back. Page, tab and sort stay as they were, and the grid is
        // not refreshed.
        mInfoObj.SetActive(false);
        mListObj.SetActive(true);
    }
}
