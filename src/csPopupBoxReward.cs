/*
 * The result popup after a box dungeon run. It reads the map and play time from the stage
 * dictionary, credits gold and box keys from the table, rolls the special reward and displays what
 * was granted. ButtonActionReturn hands the same dictionary back with NEXT_STATE set to Village.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class csPopupBoxReward : csPopupBase
{
	public delegate void RewardPopupResult( Dictionary<string, string> _info );
	public RewardPopupResult OnRewardPopupResult;
	
	public Text mGoldText;
	public Text mNameText;
	public Text mPlayTimeText;
	
	public List<Text> mRewardCount = new List<Text>();
	
	public Text mReward_3_Name;
	public Image mReward_3_Img;
	public GameObject mReward_3_Obj;
	
	public void ShowBoxReward( csPopupController _popup, Dictionary<string, string> _info, RewardPopupResult _listener )
	{
		OnRewardPopupResult = _listener;
		
		mStageInfo = _info;
		
		SetPopup( _popup );

		RefreshList();
	}
	
	private Dictionary<string, string> mStageInfo = new Dictionary<string, string>();
	/// <summary>
	/// This changes balances, not only the display, so every call grants the rewards again.
	/// ShowBoxReward calls it once.
	/// </summary>
	public void RefreshList()
	{
		string currentKey = mStageInfo[ @"MAP_KEY" ];
		
		Dictionary<string, string> _rewardKey;

		_rewardKey =  csTableManager.GetInstance().GetTableDataDic( csTableManager.TABLEKEY.TABLEKEY_BoxDungeon, currentKey );

		mNameText.text = LO.UILabelString( _rewardKey[ @"name" ] );
		
		int _playTime = int.Parse( mStageInfo["PLAYTIME"] );
		
		mPlayTimeText.text = csStringUtill.GetChangeToTimeString( _playTime );
		
		//reward gold key
		//gold key
		csCashItemInfoManager.GetInstance().AddItemCountCash( csCashItemInfoManager.CashStateType.CashStateType_GOLD, int.Parse( _rewardKey[@"reward_gold"] ) );
		csCashItemInfoManager.GetInstance().AddItemCountCash( csCashItemInfoManager.CashStateType.CashStateType_BOXKEY, int.Parse( _rewardKey[ @"reward_key" ] ) );

		mRewardCount[0].text = _rewardKey[ @"reward_gold" ];
		mRewardCount[1].text = _rewardKey[ @"reward_key" ];
		
		//special
		if ( _rewardKey[ @"special_reward_type" ] != @"NULL" )
		{
			int _random = int.Parse( _rewardKey[ @"special_reward_per" ] );
			// Random.Range with int bounds returns 0 to 99. A special_reward_per of 30 succeeds on
			// 30 of 100 rolls, and 0 never succeeds.
			int _ran = Random.Range(0,100 );
			
			if ( _ran < _random )
			{
				mReward_3_Obj.SetActive( true );
				
				string _type = _rewardKey[ @"special_reward_type" ];
	
				if ( _type == @"spell_20" )
				{
					mReward_3_Name.text = LO.UILabelString( @"Text1433" );
					mReward_3_Img.sprite = csSpriteRESManager.GetInstance().GetSprite( @"Icon_Item_Sheet2" );
		
					csCashItemInfoManager.GetInstance().AddItemCountCash( csCashItemInfoManager.CashStateType.CashStateType_SPELL_20, 1 );


				}
				else if ( _type == @"skill_book" )
				{
					mReward_3_Name.text = LO.UILabelString( @"Text1460" );
					mReward_3_Img.sprite = csSpriteRESManager.GetInstance().GetSprite( @"Icon_Item_SkillBook" );
		
					csCashItemInfoManager.GetInstance().AddItemCountCash( csCashItemInfoManager.CashStateType.CashStateType_SKILL_S, 1 );
				}
				
				// The third count is written only when the item is granted.
				mRewardCount[2].text = "x1";

			}
			else
				mReward_3_Obj.SetActive( false );
		}
		else
			mReward_3_Obj.SetActive( false );
	

		// Read after the grants, so the shown gold already includes this run's reward.
		mGoldText.text = csCashItemInfoManager.GetInstance().GetItemCountCash( csCashItemInfoManager.CashStateType.CashStateType_GOLD ).ToString();
	}
	
	public void ButtonActionReturn()
	{
		mStageInfo[ @"NEXT_STATE" ] = @"Village";
		OnRewardPopupResult.Invoke( mStageInfo );
	}
}
