/*
 * Draws one row of the destiny buff overview list from the key that the owning
 * csPopupDestinyController put at this row's index in mBuffKeyList. The row shows the destiny's
 * name, its level (the owned item count) and, when the level is above 0, its buff text. Rows at
 * level 0 are drawn at half opacity.
 */
using OneP.InfinityScrollView;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class csPopupDestinyBuffList : InfinityBaseItem
{
    public csPopupDestinyController mController;

    public Text mLevText;

    public Text mTitle;

    public Text mDec;

    private int mIndex;

    private string mDestinyKey = string.Empty;

    public override void Reload(InfinityScrollView infinity, int _index)
    {
        // A negative index keeps the row's previous mIndex, so the row redraws its last entry.
        if (_index >= 0)
        {
            mIndex = _index;
        }
        // The controller sets mBuffRefresh to false while it rebuilds mBuffKeyList, so rows draw
        // only from a finished list.
        if (mController.mBuffRefresh)
        {
            mDestinyKey = mController.mBuffKeyList[mIndex];
            RefreshList();
        }
    }

    public void RefreshList()
    {
        Dictionary<string, string> tableDataDic = csTableManager.GetInstance().GetTableDataDic(csTableManager.TABLEKEY.TABLEKEY_Destiny, mDestinyKey);
        int itemCountInt = csCashItemInfoManager.GetInstance().GetItemCountInt(mDestinyKey);
        if (itemCountInt > 0)
        {
            mDec.color = new Color(1f, 1f, 1f, 1f);
            mLevText.color = new Color(1f, 1f, 1f, 1f);
            mTitle.color = new Color(1f, 1f, 1f, 1f);
            // The level picks the table column: level 2 reads "reward_skill_value2" into the
            // [VALUE] slot.
            mDec.text = LO.UILabelString(tableDataDic["dec"]).Replace("[VALUE]", tableDataDic["reward_skill_value" + itemCountInt]);
        }
        else
        {
            mDec.color = new Color(1f, 1f, 1f, 0.5f);
            mLevText.color = new Color(1f, 1f, 1f, 0.5f);
            mTitle.color = new Color(1f, 1f, 1f, 0.5f);
            mDec.text = string.Empty;
        }
        mLevText.text = "LV. <color=#FDAA08FF>" + itemCountInt + "</color>";
        mTitle.text = LO.UILabelString(tableDataDic["name"]);
    }
}
