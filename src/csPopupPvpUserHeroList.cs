/*
 * Each scroll row shows six heroes from the controller's sorted key list. Row r covers keys r*6 to
 * r*6+5, so row 2 shows keys 12 to 17, and cells past the end get an empty key. A negative index
 * redraws the last assigned row, and rows at or beyond mListOpenIndex are left unchanged.
 */
using System.Collections.Generic;
using UnityEngine;
using OneP.InfinityScrollView;

public class csPopupPvpUserHeroList : InfinityBaseItem
{
	public csPopupPvpUserHeroInfo mController;
	private int mSelectIndex;
	public List<csPopupPvpUserHeroListItem> mItemList = new List<csPopupPvpUserHeroListItem>();

	public override void Reload(InfinityScrollView infinity, int _index)
	{
		if (_index > -1) {
			base.Reload (infinity, _index);
			mSelectIndex = _index;
		}

		int tIndex = mSelectIndex * 6;

		if (mSelectIndex < mController.mListOpenIndex) {
			for (int i = 0; i < mItemList.Count; i++) {
				int tIndex2 = tIndex + i;

				if (mController.mPartyKeyList.Count > tIndex2) {
					mItemList [i].RefreshList (mController.mPartyKeyList [tIndex2]);
				} else {
					mItemList [i].RefreshList (string.Empty);
				}
			}
		}
	}
}
