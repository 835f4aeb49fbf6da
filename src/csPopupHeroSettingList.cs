/*
 * Fills one row of the hero setup grid from the controller's sorted key list. Each cell gets its
 * key, or an empty key once the list runs out.
 */
using UnityEngine;
using System.Collections.Generic;
using OneP.InfinityScrollView;

public class csPopupHeroSettingList : InfinityBaseItem {

	public csPopupHeroSettingController mController;
	public List<csPopupHeroSettingListItem> mItemList = new List<csPopupHeroSettingListItem>();
	private int mSelectIndex;	
	public override void Reload (InfinityScrollView infinity, int _index)
	{
		// A negative index redraws the row at the row index it last stored.
		if (_index > -1) {
			base.Reload (infinity, _index);
			mSelectIndex = _index;
		}
		
		// Row r starts at key r*5, so row 2 covers keys 10 onward. The cell holding key 0 is
		// registered as the tutorial cell.
		int baseIndex = mSelectIndex * 5;
		
		if (mSelectIndex < mController.mListOpenIndex) {
			for (int i = 0; i < mItemList.Count; ++i)
			{
				int index	= baseIndex + i;

				if(index == 0) mController.mTutoCellObject =  mItemList[i].gameObject;

				if(  mController.mPartyKeyList.Count > index)
				{
					mItemList[i].RefreshList(mController.mPartyKeyList[index]);
				}
				else
				{
					mItemList[i].RefreshList(string.Empty);
				}
			}
		}
	}

}
