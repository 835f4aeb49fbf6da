/*
 * One row of the box dungeon list. Row n shows table entry box_boss_ with n+1 padded to two
 * digits, along with its HP, level, rewards and a lock cover. The row also records whether entry
 * is blocked by its special reward, and the enter button passes the same key to EnterBoxDungeon.
 */
using System.Collections.Generic;

using UnityEngine;
using UnityEngine.UI;

using OneP.InfinityScrollView;

public class csPopupBoxDungeonList : InfinityBaseItem
{
	public csPopupBoxDungeonController mController;
	
	public Image mMonImage;
	
	public Text mHpText;
	public Text mLevelText;
	public Text mNameText;
	
	public Image mReward_1_Img;
	public Image mReward_2_Img;
	public Text mReward_1_Count;	
	public Text mReward_2_Count;
	
	//special
	public GameObject mReward_3_Obj;
	public Image mReward_3_Img;
	public Text mReward_3_Count;
	
	public GameObject mOffObj;
	
	private int mIndex;
	
	private bool mEnterState = true;
	
	public override void Reload( InfinityScrollView infinity, int _index )
	{
		mIndex = _index;
		
		// The scroll view reuses rows, so the flag is reset for each index before the special
		// reward check can clear it.
		mEnterState = true;

		// Row 0 is never covered. Row n is uncovered only when BoxDungeon_Clear_n is Y, so row 1
		// (box_boss_02) reads BoxDungeon_Clear_1.
		if ( mIndex > 0 )
		{
			string _value = csPlayerSecure.GetInstance().GetString( @"BoxDungeon_Clear_" + mIndex.ToString() );
			if ( _value == @"Y" )
				mOffObj.SetActive( false );
			else
				mOffObj.SetActive( true );
		}
		else
		{
			mOffObj.SetActive( false );
		}
			
		Dictionary<string, string> _keyData;
		
		{
			// Index 0 becomes box_boss_01, and index 9 becomes box_boss_10.
			string _key = @"box_boss_" + (mIndex+1).ToString().PadLeft(2, @"0"[0]);
			
			_keyData = csTableManager.GetInstance().GetTableDataDic( csTableManager.TABLEKEY.TABLEKEY_BoxDungeon, _key );

			mNameText.text = LO.UILabelString( _keyData[@"name"] );
			
			mLevelText.text = @"LV." + (mIndex+1);
			
			mHpText.text = @"HP <color=#F92116FF> " + _keyData[@"hp"] + @"</color>";
		}

		//reward 1
		//key
		mReward_1_Count.text = @"x" + _keyData[@"reward_key"];
		//2
		mReward_2_Count.text = _keyData[@"reward_gold"];

		//special
		if ( _keyData[@"special_reward_type"] != @"NULL" )
		{
			// The table uses the text NULL to mean no special reward. Any type other than spell_20
			// or skill_book shows the object without setting its image or chance.
			mReward_3_Obj.SetActive( true );
			
			string _type = _keyData[@"special_reward_type"];
			
			if ( _type == @"spell_20" )
			{
				mReward_3_Img.sprite = csSpriteRESManager.GetInstance().GetSprite( @"Icon_Item_Sheet2" );
				mReward_3_Count.text = _keyData[@"special_reward_per"] + @"%";
				
				// While the special item cannot be received (the bag is full), mEnterState blocks entry
				// and Enter shows a notice.
				if ( csEquipItemManager.IsEnableCashReceiverItem( csCashItemInfoManager.CashStateType.CashStateType_SPELL_20 ) == true )
					mEnterState = false;
			}
			else if ( _type == @"skill_book" )
			{
				mReward_3_Img.sprite = csSpriteRESManager.GetInstance().GetSprite( @"Icon_Item_SkillBook" );
				mReward_3_Count.text = _keyData[@"special_reward_per"] + @"%";
				
				if ( csEquipItemManager.IsEnableCashReceiverItem( csCashItemInfoManager.CashStateType.CashStateType_SKILL_S ) == true )
					mEnterState = false;
			}
		}
		else
		{
			mReward_3_Obj.SetActive( false );
		}
	}

	public void ButtonoActionEnter()
	{
		if ( mEnterState == true )
		{
			// Rebuilt from mIndex exactly as in Reload.
			string _key = @"box_boss_" + (mIndex+1).ToString().PadLeft(2, @"0"[0]);
			mController.EnterBoxDungeon( _key );
		}
		else
		{
			mController.mPopupController.ShowSystemPopup( @"Text1462" );
		}
	}
}
