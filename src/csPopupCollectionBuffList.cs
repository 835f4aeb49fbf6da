/*
 * A row of the collection buff list. It shows a collection's level and name, and when the level is
 * above 0 it also shows the description at full opacity with that level's bonus.
 */
using System.Collections.Generic;

using UnityEngine;
using UnityEngine.UI;

using OneP.InfinityScrollView;

public class csPopupCollectionBuffList : InfinityBaseItem
{
	public csPopupItemCollection mController;
	public Text mLevText;
	public Text mTitle;
	public Text mDec;
	private int mIndex;
	
	public override void Reload( InfinityScrollView infinity, int _index )
	{
		// A negative index keeps the previous mIndex. The row redraws only while the controller's
		// mBuffRefresh is set.
		if ( _index >= 0 )
		{
			mIndex = _index;
		}
		if ( mController.mBuffRefresh == true )
		{
			mCollectionKey = mController.mBuffKeyList[ mIndex ];
			RefreshList();
		}
	}

	private string mCollectionKey = string.Empty;
	public void RefreshList()
	{
		Dictionary<string, string> _data = csTableManager.GetInstance().GetTableDataDic( csTableManager.TABLEKEY.TABLEKEY_Collection, mCollectionKey );
	
		int _csv = csCashItemInfoManager.GetInstance().GetItemCountInt( mCollectionKey );

		if ( _csv > 0 )
		{
			mDec.color = new Color(1,1,1,1);
			mLevText.color = new Color(1,1,1,1);
			mTitle.color = new Color(1,1,1,1);
			// [VALUE] comes from the column for the current level, so level 2 reads
			// reward_skill_value2. Level 0 dims the row to half opacity and clears the text.
			mDec.text = LO.UILabelString( _data[@"dec"] ).Replace( @"[VALUE]", _data[ "reward_skill_value" + _csv.ToString() ] );
		}
		else
		{
			mDec.color = new Color(1,1,1,0.5f);
			mLevText.color = new Color(1,1,1,0.5f);
			mTitle.color = new Color(1,1,1,0.5f);
			mDec.text = string.Empty;
		}
		
		mLevText.text = "LV. <color=#FDAA08FF>" + _csv.ToString() + @"</color>";
		mTitle.text = LO.UILabelString( _data[@"name"] );
	}
}
