/*
 * Shows the player's available miners as a grid ordered by grade, with the four battle slots in a
 * row beneath it, and lets the player put a miner into a free slot or empty a slot. ShowMinerList
 * loads the miner keys, sorts them and calls RefreshList. RefreshList rebuilds both the grid and
 * the slot row from csMinerInfoManager and then updates the currency labels. mMinerKeyList maps
 * grid positions to miner keys, and mMinerBattleKeyList maps slot indexes to keys. The button
 * handlers read these two lists, change the manager's slot data and the mine's characters, then
 * call RefreshList again so the display matches the stored state.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class csPopupMinerList : csPopupBase
{
    public Text mGoldText;
    public Text mGemText;
    public Text mHonorText;
    public Text mRubyText;

    /// <summary>
    /// Miner keys in display order: after SortMiner, index i here is the key shown in grid cell i
    /// and passed to the button handlers as _index.
    /// </summary>
    private List<string> mMinerKeyList = new List<string>();
    /// <summary>
    /// One key per battle slot, with string.Empty meaning the slot is free; it always keeps exactly
    /// four entries, because RefreshList writes indexes 0 to 3 directly.
    /// </summary>
    private List<string> mMinerBattleKeyList = new List<string>() { string.Empty, string.Empty, string.Empty, string.Empty };

    /// <summary>
    /// Grid cell lists, indexed by grid position; mMinerImage, mMinerGrade and mMinerUse need at
    /// least as many entries as the cells that can be shown, and mMinerUse needs at least four.
    /// </summary>
    public List<GameObject> mMinerObjList = new List<GameObject>();
    public List<Image> mMinerImage = new List<Image>();
    public List<Image> mMinerGrade = new List<Image>();
    public List<Image> mMinerUse = new List<Image>();//착용중인 이미지 셋팅

    /// <summary>
    /// Slot row lists, indexed by the slot number that GetMinerSlotIndex returns, not by grid
    /// position.
    /// </summary>
    public List<GameObject> mBottomOnList = new List<GameObject>();//착용중
    public List<Image> mBottomImage = new List<Image>();//착용중이미지
    public List<Image> mBottomGrade = new List<Image>();//채굴기 등급
    public List<Text> mBottomLv = new List<Text>();//채굴기레벨

    public GameObject mTutoEventObject_1;
    public GameObject mTutoEventObject_2;
    public GameObject mTutoEventObject_3;

    public void ShowMinerList(csPopupController _popup)
    {
        csNewIconController.GetNewIconController().MineNewIconState(false);
        SetPopup(_popup);

        // Sorting must happen before RefreshList, because both the grid and the handlers' _index
        // rely on the sorted order.
        mMinerKeyList = csMinerInfoManager.GetEnableMinerKeyList();
        SortMiner();
        RefreshList();
    }

    /// <summary>
    /// Buckets the keys by their table grade and joins the buckets in the order LEGEND, EPIC, RARE,
    /// NORMAL, keeping the original order within each bucket. A key whose grade is none of these
    /// four strings is left out of the result, so it no longer appears in the grid. For example,
    /// keys with grades NORMAL, LEGEND, RARE, LEGEND come out as LEGEND, LEGEND, RARE, NORMAL.
    /// </summary>
    private void SortMiner()
    {
        List<string> tSortList = new List<string>();

        List<string> tMinerKeyLegend = new List<string>();
        List<string> tMinerKeyUnique = new List<string>();
        List<string> tMinerKeyRare = new List<string>();
        List<string> tMinerKeyNormal = new List<string>();

        for (int i = 0; i < mMinerKeyList.Count; i++)
        {
            string minerGrade = csTableManager.GetInstance().GetTableDataValue(csTableManager.TABLEKEY.TABLEKEY_Miner,mMinerKeyList[i],"grade");

            if (minerGrade == "NORMAL")
            {
                tMinerKeyNormal.Add(mMinerKeyList[i]);
            }
            else if (minerGrade == "RARE")
            {
                tMinerKeyRare.Add(mMinerKeyList[i]);
            }
            else if (minerGrade == "EPIC")
            {
                tMinerKeyUnique.Add(mMinerKeyList[i]);
            }
            else if (minerGrade == "LEGEND")
            {
                tMinerKeyLegend.Add(mMinerKeyList[i]);
            }
        }

        for (int i = 0; i < tMinerKeyLegend.Count; i++)
        {
            tSortList.Add(tMinerKeyLegend[i]);
        }
        for (int i = 0; i < tMinerKeyUnique.Count; i++)
        {
            tSortList.Add(tMinerKeyUnique[i]);
        }
        for (int i = 0; i < tMinerKeyRare.Count; i++)
        {
            tSortList.Add(tMinerKeyRare[i]);
        }
        for (int i = 0; i < tMinerKeyNormal.Count; i++)
        {
            tSortList.Add(tMinerKeyNormal[i]);
        }

        mMinerKeyList = new List<string>(tSortList);
    }

    private void RefreshList()
    {
        // Clears all four slots first, so a slot whose miner is no longer equipped does not keep
        // its old image or key.
        for (int i = 0; i < 4; i++)
        {
            mMinerBattleKeyList[i] = string.Empty;
            mMinerUse[i].gameObject.SetActive(false);
            mBottomOnList[i].SetActive(false);
        }

        // Grid cells beyond the number of keys are hidden, so five keys with eight cells shows
        // cells 0 to 4.
        for (int i = 0; i < mMinerObjList.Count; i++)
        {
            if (mMinerKeyList.Count > i)
            {
                mMinerObjList[i].SetActive(true);
                mMinerImage[i].sprite = csSpriteRESManager.GetInstance().GetSprite(
                csTableManager.GetInstance().GetTableDataValue(csTableManager.TABLEKEY.TABLEKEY_Miner,mMinerKeyList[i],"icon"));
                mMinerGrade[i].sprite = csSpriteRESManager.GetInstance().GetSprite(
                    csStringUtill.GradeConverterIcon(csTableManager.GetInstance().GetTableDataValue(csTableManager.TABLEKEY.TABLEKEY_Miner,mMinerKeyList[i],"grade")));

                mMinerUse[i].sprite = mMinerImage[i].sprite;
                mMinerUse[i].gameObject.SetActive(false);

                // A non-negative slot index means this miner is equipped. It fills that slot's
                // entry in mMinerBattleKeyList and copies the grid cell's icon and grade sprites
                // into the slot row, which is why the grid sprites are set above first.
                int tSlotIndex = csMinerInfoManager.GetMinerSlotIndex(mMinerKeyList[i]);
                if (tSlotIndex >= 0)//착용중
                {
                    mMinerBattleKeyList[tSlotIndex] = mMinerKeyList[i];
                    mMinerUse[i].gameObject.SetActive(true);
                    mBottomOnList[tSlotIndex].SetActive(true);
                    mBottomImage[tSlotIndex].sprite = mMinerImage[i].sprite;
                    mBottomGrade[tSlotIndex].sprite = mMinerGrade[i].sprite;
                    // The stored reinforce level is shown plus one, so a stored 0 reads "Lv.1";
                    // the value must parse as an int.
                    mBottomLv[tSlotIndex].text = "Lv." + (int.Parse(csMinerInfoManager.GetMinerInfoValue(mMinerKeyList[i],"ReinforceLEV")) + 1).ToString();
                }

            }
            else
            {
                mMinerObjList[i].SetActive(false);
            }
        }

        RefreshCash();
    }

    public void ButtonActionSelectMiner(int _index)
    {
        // A miner that is already in a slot is ignored; otherwise SetKeyMiner supplies the slot to
        // use, and -1 means no slot was given, so nothing changes.
        if (!mMinerBattleKeyList.Contains(mMinerKeyList[_index]))
        {
            int tIndex = csMinerInfoManager.SetKeyMiner(mMinerKeyList[_index]);

            if (tIndex > -1)
            {
                csBGMManager.PlayEffect("Sound_Button00");
                // The slot is recorded in the manager before the character is created in the mine,
                // and RefreshList then reads that record back to mark the cell.
                csMinerInfoManager.SetKeyMinerSlot(tIndex.ToString(), mMinerKeyList[_index]);
                csMineController.GetMineController().CreateMinerCharacter(mMinerKeyList[_index], tIndex);
                RefreshList();
            }
        }
    }

    public void ButtonActionInfo(int _index)
    {
        // Info is blocked while the tutorial is in its Lev10 state. This popup closes before the
        // info popup opens.
        if (csTutorialManager.GetCurrentTutoState() != csTutorialManager.EnableTutoralState.EnableTutoralState_Lev10 && mMinerKeyList[_index] != string.Empty)
        {
            csBGMManager.PlayEffect("Sound_Button00");
            ButtonActionClose();
            mPopupController.ShowMinerInfoPopup(mMinerKeyList[_index]);
        }
    }

    public void ButtonActionSelectSlot(int _index)
    {
        if (mMinerBattleKeyList[_index] != string.Empty)
        {
            csBGMManager.PlayEffect("Sound_Button00");
            // The slot is freed only when the mine still has a game object for that miner; if none
            // is found, the slot data is left as it is.
            GameObject tTempObj = csMineController.GetMineController().GetMinerObj(mMinerBattleKeyList[_index]);
            if (tTempObj != null)
            {
                Destroy(tTempObj);

                csMinerInfoManager.RemoveMinerSlot(_index.ToString());
                mMinerBattleKeyList[_index] = string.Empty;
                RefreshList();
            }
        }
    }

    public void RefreshCash()
    {
        mGoldText.text = csCashItemInfoManager.GetInstance().GetItemCountCash(
            csCashItemInfoManager.CashStateType.CashStateType_GOLD).ToString();

        BigInteger tGem = csCashItemInfoManager.GetInstance().GetItemCountCash(
            csCashItemInfoManager.CashStateType.CashStateType_GEM);

        BigInteger tGemFree = csCashItemInfoManager.GetInstance().GetItemCountCash(
            csCashItemInfoManager.CashStateType.CashStateType_GEMFREE);
        // The free-gem label shows the count over a cap read from lab item 10, with the "/cap"
        // part wrapped in a white rich-text color tag, e.g. "12/50".
        int tGemMax = int.Parse(csLabManager.GetLabItemValue("lab_item_10"));
        mGemText.text = tGem.ToString();
        mRubyText.text = tGemFree.ToString() + "<color=#FFFFFFFF>/" + tGemMax.ToString() + "</color>";
        mHonorText.text = csCashItemInfoManager.GetInstance().GetItemCountCash(
            csCashItemInfoManager.CashStateType.CashStateType_HONOR).ToString();
    }

    public void ButtonActionShop(string _type)
    {
        // Gold and Gem open shop tab 2, Honor and Ruby open tab 0, and any other string does
        // nothing.
        if (_type == "Gold" || _type == "Gem")
        {
            mPopupController.ShowShopPopup(2);
        }
        else if (_type == "Honor" || _type == "Ruby")
        {
            mPopupController.ShowShopPopup(0);
        }
    }

    public override void ButtonActionClose(bool _popup = false)
    {
        // The mine's miner popup is refreshed before closing, so it shows the slot changes made
        // here.
        csMineController.GetMineController().mPopupMiner.RefreshPopup();
        base.ButtonActionClose(_popup);
    }
}
