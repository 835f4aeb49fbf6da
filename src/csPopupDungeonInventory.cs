/*
 * Builds the dungeon inventory popup: a paged grid of slot widgets showing an "EquipBox" entry,
 * then any consumable cash items the player holds, then equipment, with gold, ruby, key and
 * auto-gold status alongside. RefreshList is the central redraw. It snapshots the stage
 * controller's gained-item lists, has ItemSort merge them with the equipment list into
 * grade-then-level order, adds the special entries in front, and fills each slot from the current
 * page offset. Paging, slot purchase and key purchase all end by calling RefreshList again. The
 * number of purchased extra pages is kept as a string under "InventoryAddPage" in csPlayerSecure
 * and is re-read wherever the page limit or price matters.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using UnityEngine.EventSystems;

public class csPopupDungeonInventory : csPopupBase
{
    //인포 팝업
    public csPopupInventoryInfo mInfoPopup;

    public csPopupImmediatelyGetGold mImmdeiatelyPopup;

    public GameObject mGoldNewIcon;

    public Text mGoldText;
    public Text mRubyText;

    public csPopupItemTypeSale mItemTypeSale;

    public GameObject mRightArrow;
    public GameObject mLeftArrow;


    public GameObject mLockObj;

    public Text mLockPrice;

    public Image mAutoGoldImage;
    public Text mAutoGoldText;

    public Text mAutoGoldCountText;

    public Animator mAutoGetGoldAnim;

    /// <summary>
    /// Slot widgets filled in order from mStartindex; a slot past the end of the built list is
    /// given empty strings so it shows nothing.
    /// </summary>
    public List<csPopupDungeonInventoryList> mItemList = new List<csPopupDungeonInventoryList>();

    /// <summary>
    /// Index into the built display list of the entry shown in the first slot; it moves by 16 per
    /// page, so page n starts at entry 16 * n.
    /// </summary>
    private int mStartindex = 0;

    public GameObject mSortArrowObj;

    /// <summary>
    /// Only "Grade_Down" changes the output, by reversing the sorted list; "Grade_Up" keeps
    /// ItemSort's order as is.
    /// </summary>
    private string mSortState = "Grade_Up";

    /// <summary>
    /// Zero-based page shown; it is changed only by the page buttons and is not reset when the
    /// popup reopens.
    /// </summary>
    private int mCurrentPageIndex = 0;

    private string mCurrentSortType = "All";

    public Text mKeyCount;

    /// <summary>
    /// Index of the last reachable page, which is the locked one: 2 plus the purchased page count,
    /// so pages 0 to mMaxPage - 1 are open.
    /// </summary>
    private int mMaxPage = 2;

    /// <summary>
    /// Keys from the stage controller's gained-item list; these items are sorted ahead of the rest
    /// and reported as "New" or "NewIcon".
    /// </summary>
    private List<string> mGetItemPid = new List<string>();

    /// <summary>
    /// Copy of the stage's pending new-item keys, taken before that source list is cleared so the
    /// markers last for this display.
    /// </summary>
    private List<string> mGetNewItemPid = new List<string>();

    /// <summary>
    /// Equipment entries fetched on each refresh; ItemSort reads them as the second, non-gained
    /// group.
    /// </summary>
    private List<Dictionary<string, string>> mItemListDic = new List<Dictionary<string, string>>();
    /// <summary>
    /// Sorted equipment built by ItemSort: gained items first, then all others, each group ordered
    /// by grade and then level.
    /// </summary>
    private List<Dictionary<string, string>> mItemSortAll = new List<Dictionary<string, string>>();

    /// <summary>
    /// Entry point when the popup opens; it sets the page limit and the gold badge, then redraws.
    /// </summary>
    public void ShowDungeonInventory(csPopupController _popup)
    {
        SetPopup(_popup);

        // An empty stored value means no pages were bought yet, so it is treated as "0" before
        // parsing.
        string pagestr = csPlayerSecure.GetInstance().GetString("InventoryAddPage");

        if (pagestr == string.Empty)
            pagestr = "0";

        int pageadd = int.Parse(pagestr);

        mMaxPage = 2 + pageadd;

        mCurrentSortType = "All";

        // The badge appears only when the stage gold has changed since the last opening; the
        // current value is then recorded so the next opening without new gold hides it.
        if(csStageController.GetInstance().mInventoryGetGold != csStageController.mGetGold)
        {
            mGoldNewIcon.SetActive(true);
            csStageController.GetInstance().mInventoryGetGold = csStageController.mGetGold;
        }
        else
        {
            mGoldNewIcon.SetActive(false);
        }

        RefreshList();
    }

    /// <summary>
    /// Redraws everything from current state. It clears the stage's pending new-item list, so the
    /// "NewIcon" marker applies only to items gained since the previous refresh.
    /// </summary>
    public void RefreshList()
    {
        csStageController.GetInstance().mInventoryNewIcon.SetActive(false);

        // Three states: no auto-gold charges at all, or every charge used, shows button sprite
        // "Ui_Button_14" with the off label; otherwise sprite "Ui_Button_10" with the label and
        // animation following the on/off flag.
        if (csStageController.GetInstance().mAutoGetGoldMaxCount > 0)
        {
            if (csStageController.mAutoGetGoldCount == csStageController.GetInstance().mAutoGetGoldMaxCount)
            {         
                mAutoGoldImage.sprite = csSpriteRESManager.GetInstance().GetSprite("Ui_Button_14");
                mAutoGoldText.text = LO.UILabelString("Text1427");
                mAutoGetGoldAnim.SetTrigger("Off");
            }
            else
            {
                bool auto = csStageController.mAutoGetGold;

                if (auto == true)
                {
                    mAutoGoldImage.sprite = csSpriteRESManager.GetInstance().GetSprite("Ui_Button_10");
                    mAutoGoldText.text = LO.UILabelString("Text1429");
                    mAutoGetGoldAnim.SetTrigger("On");
                }
                else
                {
                    mAutoGoldImage.sprite = csSpriteRESManager.GetInstance().GetSprite("Ui_Button_10");
                    mAutoGoldText.text = LO.UILabelString("Text1427");
                    mAutoGetGoldAnim.SetTrigger("Off");
                }
            }
        }
        else
        {
            mAutoGoldImage.sprite = csSpriteRESManager.GetInstance().GetSprite("Ui_Button_14");
            mAutoGoldText.text = LO.UILabelString("Text1427");
            mAutoGetGoldAnim.SetTrigger("Off");
        }

        // Shows remaining charges over the maximum, e.g. a maximum of 3 with 1 used gives "2/3".
        int test = csStageController.GetInstance().mAutoGetGoldMaxCount - csStageController.mAutoGetGoldCount;
        mAutoGoldCountText.text = test.ToString() + "/" + csStageController.GetInstance().mAutoGetGoldMaxCount.ToString();

        GoldRefresh();

        mGetItemPid = csStageController.mGetItemKey;

        mGetNewItemPid = new List<string>(csStageController.mGetNewItemKey);

        // Clearing must follow the copy above; otherwise the new markers would be lost before
        // CheckDungeonGetItem can read them.
        csStageController.mGetNewItemKey.Clear();

        mKeyCount.text = csCashItemInfoManager.GetInstance().GetItemCountCash(csCashItemInfoManager.CashStateType.CashStateType_BOXKEY, false).ToString();

        mItemListDic = csEquipItemManager.GetEquipItemList(true);

        // Must run after mGetItemPid and mItemListDic are set, since both feed the ordering.
        ItemSort();

        List<Dictionary<string, string>> arraydic = new List<Dictionary<string, string>>();

        arraydic = new List<Dictionary<string, string>>(mItemSortAll);

        // Works on a copy so that reversing for "Grade_Down" leaves mItemSortAll in ascending
        // order for the next refresh.
        if (mSortState == "Grade_Up")
        {
            
        }
        else if (mSortState == "Grade_Down")
        {
            arraydic.Reverse();
        }

        // The "EquipBox" entry always takes index 0, so it is the first slot of page 0.
        Dictionary<string, string> addItemdic = new Dictionary<string, string>();
        addItemdic.Add("KEY", "EquipBox");
        addItemdic.Add("PID", "EquipBox");

        arraydic.Insert(0, addItemdic);

        // Each held cash item is inserted at index 1, right after "EquipBox", which pushes earlier
        // inserts to the right. The final order is the reverse of the checks: Gem_L, Gem_M, Gem_S,
        // Stat_S, Stat, Spell_20, Exp_L, Exp_M, Exp_S, Skill_L, Skill_M, Skill_S. For example,
        // holding only Skill_S and Gem_L gives EquipBox, Gem_L, Skill_S, then equipment.
        int count = csCashItemInfoManager.GetInstance().GetItemCountCashInt(csCashItemInfoManager.CashStateType.CashStateType_SKILL_S);

        if (count > 0)
        {
            Dictionary<string, string> itemdic = new Dictionary<string, string>();
            itemdic.Add("KEY", "Skill_S");
            itemdic.Add("PID", "Skill_S");

            arraydic.Insert(1, itemdic);
        }

        count = csCashItemInfoManager.GetInstance().GetItemCountCashInt(csCashItemInfoManager.CashStateType.CashStateType_SKILL_M);

        if (count > 0)
        {
            Dictionary<string, string> itemdic = new Dictionary<string, string>();
            itemdic.Add("KEY", "Skill_M");
            itemdic.Add("PID", "Skill_M");

            arraydic.Insert(1, itemdic);
        }

        count = csCashItemInfoManager.GetInstance().GetItemCountCashInt(csCashItemInfoManager.CashStateType.CashStateType_SKILL_L);

        if (count > 0)
        {
            Dictionary<string, string> itemdic = new Dictionary<string, string>();
            itemdic.Add("KEY", "Skill_L");
            itemdic.Add("PID", "Skill_L");

            arraydic.Insert(1, itemdic);
        }

        count = csCashItemInfoManager.GetInstance().GetItemCountCashInt(csCashItemInfoManager.CashStateType.CashStateType_EXP_S);

        if (count > 0)
        {
            Dictionary<string, string> itemdic = new Dictionary<string, string>();
            itemdic.Add("KEY", "Exp_S");
            itemdic.Add("PID", "Exp_S");

            arraydic.Insert(1, itemdic);
        }

        count = csCashItemInfoManager.GetInstance().GetItemCountCashInt(csCashItemInfoManager.CashStateType.CashStateType_EXP_M);

        if (count > 0)
        {
            Dictionary<string, string> itemdic = new Dictionary<string, string>();
            itemdic.Add("KEY", "Exp_M");
            itemdic.Add("PID", "Exp_M");

            arraydic.Insert(1, itemdic);
        }

        count = csCashItemInfoManager.GetInstance().GetItemCountCashInt(csCashItemInfoManager.CashStateType.CashStateType_EXP_L);

        if (count > 0)
        {
            Dictionary<string, string> itemdic = new Dictionary<string, string>();
            itemdic.Add("KEY", "Exp_L");
            itemdic.Add("PID", "Exp_L");

            arraydic.Insert(1, itemdic);
        }

        count = csCashItemInfoManager.GetInstance().GetItemCountCashInt(csCashItemInfoManager.CashStateType.CashStateType_SPELL_20);

        if (count > 0)
        {
            Dictionary<string, string> itemdic = new Dictionary<string, string>();
            itemdic.Add("KEY", "Spell_20");
            itemdic.Add("PID", "Spell_20");

            arraydic.Insert(1, itemdic);
        }

        count = csCashItemInfoManager.GetInstance().GetItemCountCashInt(csCashItemInfoManager.CashStateType.CashStateType_STAT);

        if (count > 0)
        {
            Dictionary<string, string> itemdic = new Dictionary<string, string>();
            itemdic.Add("KEY", "Stat");
            itemdic.Add("PID", "Stat");

            arraydic.Insert(1, itemdic);
        }

        count = csCashItemInfoManager.GetInstance().GetItemCountCashInt(csCashItemInfoManager.CashStateType.CashStateType_STAT_S);

        if (count > 0)
        {
            Dictionary<string, string> itemdic = new Dictionary<string, string>();
            itemdic.Add("KEY", "Stat_S");
            itemdic.Add("PID", "Stat_S");

            arraydic.Insert(1, itemdic);
        }

        count = csCashItemInfoManager.GetInstance().GetItemCountCashInt(csCashItemInfoManager.CashStateType.CashStateType_GEM_S);

        if (count > 0)
        {
            Dictionary<string, string> itemdic = new Dictionary<string, string>();
            itemdic.Add("KEY", "Gem_S");
            itemdic.Add("PID", "Gem_S");

            arraydic.Insert(1, itemdic);
        }

        count = csCashItemInfoManager.GetInstance().GetItemCountCashInt(csCashItemInfoManager.CashStateType.CashStateType_GEM_M);

        if (count > 0)
        {
            Dictionary<string, string> itemdic = new Dictionary<string, string>();
            itemdic.Add("KEY", "Gem_M");
            itemdic.Add("PID", "Gem_M");

            arraydic.Insert(1, itemdic);
        }

        count = csCashItemInfoManager.GetInstance().GetItemCountCashInt(csCashItemInfoManager.CashStateType.CashStateType_GEM_L);

        if (count > 0)
        {
            Dictionary<string, string> itemdic = new Dictionary<string, string>();
            itemdic.Add("KEY", "Gem_L");
            itemdic.Add("PID", "Gem_L");

            arraydic.Insert(1, itemdic);
        }

        // Slot i shows entry mStartindex + i; e.g. on page 1 (offset 16) slot 0 shows entry 16,
        // and slots past the list end are cleared.
        for (int i = 0; i < mItemList.Count; i++)
        {
            if(arraydic.Count > mStartindex + i)
                mItemList[i].ShowItem(arraydic[mStartindex + i]["KEY"], arraydic[mStartindex + i]["PID"]);
            else
                mItemList[i].ShowItem(string.Empty, string.Empty);
        }

        RefreshPageText();
    }

    /// <summary>
    /// Moving onto index mMaxPage is allowed; that page shows the lock overlay and price instead of
    /// being blocked.
    /// </summary>
    public void ButtonActionNextPage()
    {
        if (mCurrentPageIndex < mMaxPage)
        {
            csBGMManager.PlayEffect("Sound_Button00");

            mCurrentPageIndex++;

            mStartindex += 16;

            RefreshList();

            RefreshPageText();
        }
    }

    /// <summary>
    /// Stops at page 0, so mStartindex never goes below zero through these buttons.
    /// </summary>
    public void ButtonActionPrevPage()
    {
        if (mCurrentPageIndex > 0)
        {
            csBGMManager.PlayEffect("Sound_Button00");

            mCurrentPageIndex--;

            mStartindex -= 16;

            RefreshList();

            RefreshPageText();
        }
    }

    /// <summary>
    /// Re-reads the purchased page count so a just-completed purchase moves the lock to the new
    /// last page.
    /// </summary>
    private void RefreshPageText()
    {
        string pagestr = csPlayerSecure.GetInstance().GetString("InventoryAddPage");

        if (pagestr == string.Empty)
            pagestr = "0";

        int pageadd = int.Parse(pagestr);

        mMaxPage = 2 + pageadd;


        // The right arrow hides only on the locked last page and the left arrow only on page 0.
        if(mCurrentPageIndex == mMaxPage)
            mRightArrow.SetActive(false);
        else
            mRightArrow.SetActive(true);

        if (mCurrentPageIndex == 0)
            mLeftArrow.SetActive(false);
        else
            mLeftArrow.SetActive(true);

        if (mCurrentPageIndex == mMaxPage)
        {
            mLockObj.SetActive(true);

            // The unlock price rises by 5 for each page bought: 0 bought costs 50, 2 bought costs
            // 60.
            mLockPrice.text = (50 + pageadd * 5).ToString();
        }
        else
            mLockObj.SetActive(false);
    }

    /// <summary>
    /// Checks the gem balance against the same price formula before asking for confirmation; the
    /// actual purchase happens in Listener under the "SlotBuy" tag.
    /// </summary>
    public void ButtonActionSlotOpen()
    {
        csBGMManager.PlayEffect("Sound_Button00");

        string pagestr = csPlayerSecure.GetInstance().GetString("InventoryAddPage");

        if (pagestr == string.Empty)
            pagestr = "0";

        int pageadd = int.Parse(pagestr);

        int needoxalic = 50 + pageadd * 5;

        BigInteger currentoxalic = csCashItemInfoManager.GetInstance().GetItemCountCash(csCashItemInfoManager.CashStateType.CashStateType_GEM, true);

        // With enough gems, a cash confirmation popup is shown with this popup as listener, so
        // confirming calls back Listener("SlotBuy").
        if (currentoxalic >= (BigInteger)needoxalic)
        {
            csPopupController.GetPopupController().ShowNoticeCashPopup("Text964", "Text963", "GemRuby", needoxalic.ToString(), this, "SlotBuy", string.Empty);
        }
        else
        {
            csPopupController.GetPopupController().ShowSystemPopup("Text715");
        }
    }

    /// <summary>
    /// Callback from confirmation popups. Unknown tags do nothing.
    /// </summary>
    public override void Listener(string _tag, Dictionary<string, string> _info = null)
    {
        if (_tag == "SlotBuy")
        {
            // The price is recomputed from the stored page count at confirmation time, using the
            // formula shown in the lock overlay.
            string pagestr = csPlayerSecure.GetInstance().GetString("InventoryAddPage");

            if (pagestr == string.Empty)
                pagestr = "0";

            int pageadd = int.Parse(pagestr);

            int needoxalic = 50 + pageadd * 5;

            csCashItemInfoManager.GetInstance().SubItemCountCash(csCashItemInfoManager.CashStateType.CashStateType_GEM, (BigInteger)needoxalic, true);

            // Storing the incremented count and then redrawing raises mMaxPage by one. The page
            // the player stands on, which was the locked one, drops below the limit, so the lock
            // hides and the right arrow returns.
            pageadd++;

            csPlayerSecure.GetInstance().SetString("InventoryAddPage", pageadd.ToString());

            RefreshList();
        }
        else if (_tag == "KeyBuy")
        {
            // Exchanges 300 honor for 10 box keys; the key count text updates through the
            // RefreshList call.
            BigInteger currentoxalic = csCashItemInfoManager.GetInstance().GetItemCountCash(csCashItemInfoManager.CashStateType.CashStateType_HONOR, false);


            if (currentoxalic >= (BigInteger)300)
            {
                csCashItemInfoManager.GetInstance().SubItemCountCash(csCashItemInfoManager.CashStateType.CashStateType_HONOR, (BigInteger)300, true);

                csCashItemInfoManager.GetInstance().AddItemCountCash(csCashItemInfoManager.CashStateType.CashStateType_BOXKEY, (BigInteger)10);

                RefreshList();
            }
            else
            {
                csPopupController.GetPopupController().ShowSystemPopup("Text976");
            }
     
        }
    }

    /// <summary>
    /// Fills mItemSortAll in two groups: gained items first, then equipment not in the gained list.
    /// Each group is split by grade and appended EX, LEGEND, EPIC, RARE, NORMAL, with level
    /// ascending inside each grade. Entries of any other grade are left out.
    /// </summary>
    private void ItemSort()
    {
        // Equipment table by item KEY; a KEY missing from it makes the dictionary indexer throw.
        Dictionary<string, Dictionary<string, string>> tabledic = csTableManager.GetInstance().GetTableDataDic(csTableManager.TABLEKEY.TABLEKEY_Equip);

        List<Dictionary<string, string>> ExItemList = new List<Dictionary<string, string>>();
        List<Dictionary<string, string>> LegendItemList = new List<Dictionary<string, string>>();
        List<Dictionary<string, string>> EpicItemList = new List<Dictionary<string, string>>();
        List<Dictionary<string, string>> RareItemList = new List<Dictionary<string, string>>();
        List<Dictionary<string, string>> NormalItemList = new List<Dictionary<string, string>>();

        // Gained keys equal to "Stat_S", or with no item info, are skipped; the rest are resolved
        // to their item info for grading.
        for (int i = 0; i < mGetItemPid.Count; i ++)
        {
            if (mGetItemPid[i] != "Stat_S")
            {
                if (csEquipItemManager.GetItemInfo(mGetItemPid[i], true) != null)
                {
                    string itemkey = csEquipItemManager.GetItemInfo(mGetItemPid[i], true)["KEY"];


                    if (tabledic[itemkey]["grade"] == "EX")
                    {
                        ExItemList.Add(csEquipItemManager.GetItemInfo(mGetItemPid[i], true));
                    }
                    else if (tabledic[itemkey]["grade"] == "LEGEND")
                    {
                        LegendItemList.Add(csEquipItemManager.GetItemInfo(mGetItemPid[i], true));
                    }
                    else if (tabledic[itemkey]["grade"] == "EPIC")
                    {
                        EpicItemList.Add(csEquipItemManager.GetItemInfo(mGetItemPid[i], true));
                    }
                    else if (tabledic[itemkey]["grade"] == "RARE")
                    {
                        RareItemList.Add(csEquipItemManager.GetItemInfo(mGetItemPid[i], true));
                    }
                    else if (tabledic[itemkey]["grade"] == "NORMAL")
                    {
                        NormalItemList.Add(csEquipItemManager.GetItemInfo(mGetItemPid[i], true));
                    }
                }
            }
        }

        ExItemList = ItemLevelSort(ExItemList);
        LegendItemList = ItemLevelSort(LegendItemList);
        EpicItemList = ItemLevelSort(EpicItemList);
        RareItemList = ItemLevelSort(RareItemList);
        NormalItemList = ItemLevelSort(NormalItemList);

        // Cleared here because both groups are appended below; without it, entries from earlier
        // refreshes would pile up.
        mItemSortAll.Clear();

        for (int i = 0; i < ExItemList.Count; i ++)
        {
            mItemSortAll.Add(ExItemList[i]);
        }
        for (int i = 0; i < LegendItemList.Count; i++)
        {
            mItemSortAll.Add(LegendItemList[i]);
        }
        for (int i = 0; i < EpicItemList.Count; i++)
        {
            mItemSortAll.Add(EpicItemList[i]);
        }
        for (int i = 0; i < RareItemList.Count; i++)
        {
            mItemSortAll.Add(RareItemList[i]);
        }
        for (int i = 0; i < NormalItemList.Count; i++)
        {
            mItemSortAll.Add(NormalItemList[i]);
        }






        // Fresh buckets for the second group, so gained items are not counted twice.
        ExItemList = new List<Dictionary<string, string>>();
        LegendItemList = new List<Dictionary<string, string>>();
        EpicItemList = new List<Dictionary<string, string>>();
        RareItemList = new List<Dictionary<string, string>>();
        NormalItemList = new List<Dictionary<string, string>>();


        // Entries whose PID is in the gained list are skipped, since the first group already holds
        // them.
        for (int i = 0; i < mItemListDic.Count; i++)
        {
            if (mGetItemPid.Contains(mItemListDic[i]["PID"]) == false)
            {
                if (tabledic[mItemListDic[i]["KEY"]]["grade"] == "EX")
                {
                    ExItemList.Add(mItemListDic[i]);
                }
                else if (tabledic[mItemListDic[i]["KEY"]]["grade"] == "LEGEND")
                {
                    LegendItemList.Add(mItemListDic[i]);
                }
                else if (tabledic[mItemListDic[i]["KEY"]]["grade"] == "EPIC")
                {
                    EpicItemList.Add(mItemListDic[i]);
                }
                else if (tabledic[mItemListDic[i]["KEY"]]["grade"] == "RARE")
                {
                    RareItemList.Add(mItemListDic[i]);
                }
                else if (tabledic[mItemListDic[i]["KEY"]]["grade"] == "NORMAL")
                {
                    NormalItemList.Add(mItemListDic[i]);
                }
            }
        }

        ExItemList = ItemLevelSort(ExItemList);
        LegendItemList = ItemLevelSort(LegendItemList);
        EpicItemList = ItemLevelSort(EpicItemList);
        RareItemList = ItemLevelSort(RareItemList);
        NormalItemList = ItemLevelSort(NormalItemList);


        for (int i = 0; i < ExItemList.Count; i++)
        {
            mItemSortAll.Add(ExItemList[i]);
        }
        for (int i = 0; i < LegendItemList.Count; i++)
        {
            mItemSortAll.Add(LegendItemList[i]);
        }
        for (int i = 0; i < EpicItemList.Count; i++)
        {
            mItemSortAll.Add(EpicItemList[i]);
        }
        for (int i = 0; i < RareItemList.Count; i++)
        {
            mItemSortAll.Add(RareItemList[i]);
        }
        for (int i = 0; i < NormalItemList.Count; i++)
        {
            mItemSortAll.Add(NormalItemList[i]);
        }
    }

    /// <summary>
    /// Orders entries by integer "LEV", ascending. It sorts the levels, then for each level moves
    /// the first remaining entry with that level to the result, so equal levels keep their input
    /// order. For example, levels [5, 2, 5] give [2, 5 (first), 5 (second)]. The input list is
    /// emptied as a side effect, which is why callers replace it with the return value. A "LEV"
    /// that is not an integer throws on parse.
    /// </summary>
    private List<Dictionary<string, string>> ItemLevelSort(List<Dictionary<string, string>> _temp)
    {
        List<int> templevel = new List<int>();

        for (int i = 0; i < _temp.Count; i ++ )
        {
            templevel.Add(int.Parse(_temp[i]["LEV"]));
        }

        templevel.Sort();

        List<Dictionary<string, string>> templeveldic = new List<Dictionary<string, string>>();

        for(int i = 0; i < templevel.Count; i ++)
        {
            for (int j = 0; j < _temp.Count; j++)
            {
                if (int.Parse(_temp[j]["LEV"]) == templevel[i])
                {
                    templeveldic.Add(_temp[j]);

                    // Removing the match keeps the same entry from being picked again for a
                    // repeated level; the break then restarts the scan for the next level.
                    _temp.RemoveAt(j);

                    break;
                }
            }
        }
      

        return templeveldic;
    }


    public void ButtonActionTypeSale()
    {
        csBGMManager.PlayEffect("Sound_Button00");

        mItemTypeSale.ShowSalePopup();
    }

    public void ShowItemInfo(string _pid)
    {
        Dictionary<string, string> itemInfodic = csEquipItemManager.GetItemInfo(_pid, true);

        mInfoPopup.ShowInfo(itemInfodic, -1);
    }

    /// <summary>
    /// Marker for a slot: "NewIcon" if the PID is in the gained list and was added since the last
    /// refresh, "New" if it is gained but older, otherwise "Old".
    /// </summary>
    public string CheckDungeonGetItem(string _pid)
    {

        if (mGetItemPid.Contains(_pid) == true)
        {
            if(mGetNewItemPid.Contains(_pid) == true)
            {
                return "NewIcon";
            }
            else
            {
                return "New";
            }
        }
        else
        {
            return "Old";
        }
    }

    public void ButtonActionLock()
    {
        csBGMManager.PlayEffect("Sound_Button00");
        mPopupController.ShowSystemPopup("Text913");
    }

    /// <summary>
    /// The gold cap starts from the lab value and grows by the destiny percentage: the stored value
    /// is scaled by 0.01, so a value of 20 adds about a fifth of the base, and the int cast drops
    /// any fraction. A zero or negative percentage leaves the base unchanged.
    /// </summary>
    public void GoldRefresh()
    {
        string goldmax = csLabManager.GetLabItemValue("lab_item_15");
        int gold_max = int.Parse(goldmax);
        double goldmaxper = double.Parse(csDestinyManager.GetDestinyValue("gold_max_per")) * 0.01f;

        if (goldmaxper > 0)
        {
            gold_max = gold_max + (int)(gold_max * goldmaxper);
        }
            

        // Current gold is followed by the cap in a colored rich-text span.
        mGoldText.text = csStageController.mGetGold + "<color=#C0AD8DFF> / " + gold_max + "</color>";
        mRubyText.text = csStageController.mGetItemCount[5].ToString();
    }

    public void ButtonActionImmediatelyAddGold()
    {
        mImmdeiatelyPopup.ShowGetGoldPopup();
    }

    /// <summary>
    /// Uses the same three-state rules as RefreshList. With no charges or all charges used, it
    /// shows a message and leaves the flag alone. Otherwise it flips the shared stage flag and
    /// updates the button to match.
    /// </summary>
    public void ButtonACtionAutoGetGold()
    {
        if (csStageController.GetInstance().mAutoGetGoldMaxCount > 0)
        {
            if (csStageController.mAutoGetGoldCount == csStageController.GetInstance().mAutoGetGoldMaxCount)
            {
                mPopupController.ShowSystemPopup("Text1431");
            }
            else
            {
                bool temp = csStageController.mAutoGetGold;

                if (temp == false)
                {
                    csStageController.mAutoGetGold = true;


                    mAutoGoldImage.sprite = csSpriteRESManager.GetInstance().GetSprite("Ui_Button_10");
                    mAutoGoldText.text = LO.UILabelString("Text1429");
                    mAutoGetGoldAnim.SetTrigger("On");
                }
                else
                {
                    csStageController.mAutoGetGold = false;

                    mAutoGoldImage.sprite = csSpriteRESManager.GetInstance().GetSprite("Ui_Button_10");
                    mAutoGoldText.text = LO.UILabelString("Text1427");
                    mAutoGetGoldAnim.SetTrigger("Off");
                }
            }
        }
        else
        {
            mPopupController.ShowSystemPopup("Text1432");
        }
    }

    /// <summary>
    /// Forwards the effect state to every slot, but only while this popup object is itself active;
    /// calls made while it is hidden are ignored.
    /// </summary>
    public void ItemListEffSetting(bool _state)
    {
        if(this.gameObject.activeSelf == true)
        {
            for (int i = 0; i < mItemList.Count; i ++)
            {
                mItemList[i].EffActiveState(_state);
            }
        }
    }
}
