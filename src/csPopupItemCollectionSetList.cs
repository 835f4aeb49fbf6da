/*
 * One pooled row of the collection-set scroll list, refilled by the infinity scroll view for
 * whatever index it currently shows. It reads the pid list, play flag and selected index from its
 * csPopupItemCollectionSet and reports taps back through ShowItemInfo.
 */
using OneP.InfinityScrollView;
using UnityEngine;
using UnityEngine.UI;

public class csPopupItemCollectionSetList : InfinityBaseItem
{

    public csPopupItemCollectionSet mController;

    public GameObject mBg;

    public Text mItemGrade;
    public Image mItemImage;
    public Text mItemLevel;

    int mIndex;




    /// <summary>
    /// Rows are recycled, so every reload resets the highlight to match the controller's
    /// mSelectIndex. Nothing is filled until the controller sets mPlay.
    /// </summary>
    public override void Reload(InfinityScrollView infinity, int _index)
    {
        mIndex = _index;

        if (mController.mPlay)
        {
            string tempItemKey = csEquipItemManager.GetItemInfo(mController.mItemPid[mIndex], true)["KEY"];
            string tempItemLev = csEquipItemManager.GetItemInfo(mController.mItemPid[mIndex], true)["LEV"];

            mItemLevel.text = "+" + tempItemLev;

            mItemGrade.text = csStringUtill.GradeConverterOne(
                csTableManager.GetInstance().GetTableDataValue(csTableManager.TABLEKEY.TABLEKEY_Equip, tempItemKey, "grade"));

            mItemImage.sprite = csSpriteRESManager.GetInstance().GetSprite(
                csTableManager.GetInstance().GetTableDataValue(csTableManager.TABLEKEY.TABLEKEY_Equip, tempItemKey, "icon"));

            if (mController.mSelectIndex == mIndex)
            {
                SelectItem();
            }
            else
            {
                UnSelectItem();
            }
        }

    }

    /// <summary>
    /// An unselected row is drawn at half alpha with its background hidden.
    /// </summary>
    public void UnSelectItem()
    {
        mItemLevel.color = new Color(1, 1, 1, 0.5f);
        mItemGrade.color = new Color(1, 1, 1, 0.5f);
        mItemImage.color = new Color(1, 1, 1, 0.5f);

        mBg.SetActive(false);
    }

    public void SelectItem()
    {
        mItemLevel.color = new Color(1, 1, 1, 1f);
        mItemGrade.color = new Color(1, 1, 1, 1f);
        mItemImage.color = new Color(1, 1, 1, 1f);

        mBg.SetActive(true);
    }




    /// <summary>
    /// Passes this row's object so the controller can remove its highlight later.
    /// </summary>
    public void ButtonActionSelect()
    {
        mController.ShowItemInfo(mIndex, gameObject);
    }



}
