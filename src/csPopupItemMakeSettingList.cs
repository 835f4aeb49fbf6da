/*
 * Draws one row of the item list: on Reload it reads its pid from the owning setting popup and
 * shows the level, grade and icon, and it highlights itself when its index equals the popup's
 * selected index. Clicking sends this row's index and object back to ShowItemInfo.
 */
using UnityEngine;
using UnityEngine.UI;
using OneP.InfinityScrollView;

public class csPopupItemMakeSettingList : InfinityBaseItem 
{
	public csPopupItemMakeSetting mController;
	public GameObject mBg;
	public Text mItemGrade;
	public Image mItemImage;
	public Text mItemLevel;
	int mIndex;

	public override void Reload(InfinityScrollView infinity, int _index)
	{
		// The index is stored even when mPlay is false, so ButtonActionSelect still has it.
		mIndex = _index;
		if (mController.mPlay)
		{
			string pid = mController.mItemPid[mIndex];
			string data_key = csEquipItemManager.GetItemInfo(pid, true)["KEY"];
			string level = csEquipItemManager.GetItemInfo(pid, true)["LEV"];

			mItemLevel.text = "+" + level;
			mItemGrade.text = csStringUtill.GradeConverterOne(csTableManager.GetInstance().GetTableDataValue(csTableManager.TABLEKEY.TABLEKEY_Equip, data_key, "grade"));
			mItemImage.sprite = csSpriteRESManager.GetInstance().GetSprite(csTableManager.GetInstance().GetTableDataValue(csTableManager.TABLEKEY.TABLEKEY_Equip, data_key, "icon"));
			// The highlight is recomputed on every reload from mSelectIndex and is not remembered
			// by the row.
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

	public void UnSelectItem()
	{
		// An unselected row is drawn at half alpha with its background hidden.
		mItemLevel.color = new Color(1, 1, 1, 0.5f);
		mItemGrade.color = new Color(1, 1, 1, 0.5f);
		mItemImage.color = new Color(1, 1, 1, 0.5f);
		mBg.SetActive(false);
	}

	public void SelectItem()
	{
		mItemLevel.color = new Color(1, 1, 1, 1);
		mItemGrade.color = new Color(1, 1, 1, 1);
		mItemImage.color = new Color(1, 1, 1, 1);
		mBg.SetActive(true);
	}

	public void ButtonActionSelect()
	{
		mController.ShowItemInfo(mIndex, gameObject);
	}
}
