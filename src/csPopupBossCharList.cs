/*
 * One row of the boss hero scroll view. It fills its item slots from the controller's sorted key
 * list, five keys per row.
 */
using System.Collections.Generic;
using OneP.InfinityScrollView;


public class csPopupBossCharList : InfinityBaseItem
{
    public List<csPopupBossCharListItem> mItemList = new List<csPopupBossCharListItem>();

    public csPopupBossCharInfo mController;

    int mSelectIndex;


    /// <summary>
    /// A negative _index redraws the row at its stored index without rebinding it.
    /// </summary>
    public override void Reload(InfinityScrollView infinity, int _index)
    {
        if (_index > -1)
        {
            base.Reload(infinity, _index);
            mSelectIndex = _index;
            if (mSelectIndex == 0)
            {
                // Row 0 hands its first item to the controller as the first tutorial target.
                mController.mTutoEventObject1 = mItemList[0].gameObject;
            }
        }
        // Row 2 starts at key 10. Slots past the end of the list are given an empty key.
        int dataCount = mSelectIndex * 5;
        // Only rows below 11 are drawn, matching the controller's Setup(11).
        if (mSelectIndex < 11)
        {

            for (int i = 0; i < mItemList.Count; i++)
            {
                if (mController.mPartyKeyList.Count > dataCount + i)
                {
                    mItemList[i].RefreshList(mController.mPartyKeyList[dataCount + i]);
                }
                else
                {
                    mItemList[i].RefreshList(string.Empty);
                }
            }
        }




    }



}
