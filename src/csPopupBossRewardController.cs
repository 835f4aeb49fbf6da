/*
 * Shows the boss dungeon result popup. It totals the exp for the boss levels between the run's
 * start map and the current map, and applies purchase and destiny bonuses to that total. It then
 * fills slot 0 with the main hero and the later slots with boss party heroes, and counts the total
 * down into the heroes tick by tick. RefreshList schedules ExpEffect, and ExpEffect reschedules
 * itself with Invoke until the pool is empty. ButtonActionHome stays inert until then.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class csPopupBossRewardController : csPopupBase
{

	public delegate void RewardPopupResult( Dictionary<string, string> _info );
	public RewardPopupResult OnRewardPopupResult;

	public Text mGoldText;
	public Text mBossLevelText;

	public Image mBgImage;

	public List<GameObject> mHeroOnList = new List<GameObject>();
	public List<GameObject> mHeroOffList = new List<GameObject>();
	public List<Image> mHeroImage = new List<Image>();
	public List<Text> mHeroLevelName = new List<Text>();
	public List<Image> mHeroExpGauge = new List<Image>();
	public List<Text> mHeroExpText = new List<Text>();
	public List<GameObject> mExpArrow = new List<GameObject>();
	
	/// <summary>
	/// RefreshList reads MAP_KEY from mStageInfo, so the info must be stored before it runs.
	/// </summary>
	public void ShowBossReward(csPopupController _popup,Dictionary<string, string> _info, RewardPopupResult _listener)
	{
		SetPopup( _popup );
		
		OnRewardPopupResult = _listener;
		mStageInfo = _info;
		
		RefreshList();
	}
	
	private Dictionary<string, string> mStageInfo = new Dictionary<string, string>();
	private string mStartBossMap = string.Empty;
	private int mStartLevel;
	private int mCurrentLevel;
	
	public void RefreshList()
	{
		string currentKey = mStageInfo[@"MAP_KEY"];
		
		string _bgValue = csTableManager.GetInstance().GetTableDataValue( csTableManager.TABLEKEY.TABLEKEY_BossDungeon, currentKey, @"bg_index" );
		
		mBgImage.sprite = csSpriteRESManager.GetInstance().GetSprite( @"Ui_Blur_Map" + _bgValue );
		
		mGoldText.text = csCashItemInfoManager.GetInstance().GetItemCountCash( csCashItemInfoManager.CashStateType.CashStateType_GOLD ).ToString();
		
		mStartBossMap = csPlayerSecure.GetInstance().GetString( @"Start_Boss_Map" );
		// The third underscore-separated part of each key is its level, so boss_dun_03 gives 3. A
		// key with fewer parts, or a third part that is not a number, throws.
		mStartLevel = int.Parse( mStartBossMap.Split('_')[2] );
		mCurrentLevel = int.Parse( currentKey.Split('_')[2] );
		
		mBossLevelText.text = mCurrentLevel.ToString();
		
		mGetExp = 0;
		// Adds the exp column for each level from the start level up to, but not including, the
		// current one. Start 3 and current 5 add boss_dun_03 and boss_dun_04. If the current level
		// is not above the start level, the total stays 0.
		for ( int i = mStartLevel; i < mCurrentLevel; i++ )
		{
			string _mapKey = @"boss_dun_" + i.ToString().PadLeft(2, @"0"[0]);
			mGetExp += int.Parse( csTableManager.GetInstance().GetTableDataValue( csTableManager.TABLEKEY.TABLEKEY_BossDungeon, _mapKey, @"exp" ) );
		}
		
		// The bonus is 0.2 for the premium card, 0.5 for the lifetime purchase, and the destiny
		// value read as a percent. For example, 100 exp with both purchases becomes 100 + 70 =
		// 170, and the cast truncates any fraction.
		double _percent = 0;
		
		string cardState = csPlayerSecure.GetInstance().GetString( @"PremiumCard_Buy_State" ); 
		if ( cardState == @"Y" )
			_percent += 0.2f;
		string timeState = csPlayerSecure.GetInstance().GetString( @"LifeTime_Buy_State" );
		if ( timeState == @"Y" )
			_percent += 0.5f;

		double _destinyValue = csDestinyManager.GetDestinyValue_Double( @"exp_bonus_up" );
		if ( _destinyValue > 0 )
			_percent += ( _destinyValue * 0.01f );

		mGetExp += (int)(mGetExp * _percent);
		
		
		string currentHero = csHeroInfoManager.GetSelectedMainHeroKey();
		Dictionary<string, string> _data = csHeroInfoManager.GetHeroInfo_Table( currentHero );
		
		// Slot 0 gauges show exp before any reward is added, and the number shows the whole pool
		// still to come.
		mHeroOnList[0].SetActive( true );
		mHeroOffList[0].SetActive( false );
		mHeroImage[0].sprite = csSpriteRESManager.GetInstance().GetSprite( _data[ @"icon" ] );
		mHeroLevelName[0].text = @"LV." + csHeroInfoManager.GetHeroInfoValue( currentHero, @"LEV" ) + @" <color=#FFE1B9FF>" + LO.UILabelString( _data[@"name"] ) + @"</color>";

		int iNextExpValue = int.Parse( csHeroInfoManager.GetHeroInfoValue( currentHero, @"LEV" ) );
		
		float fGaugeValue = csHeroInfoManager.CurrentExpValue( currentHero );
		mHeroExpGauge[ 0 ].fillAmount = fGaugeValue;
		
		mHeroExpText[0].text = mGetExp.ToString();
			
		if ( mGetExp == 0 )
			mExpArrow[0].SetActive( false );
		else
			mExpArrow[0].SetActive( true );

		///pertyInven
		for ( int i = 0;	i<mHeroOnList.Count-1; i++ )
		{
			// Boss party slot i fills UI slot i+1, so one fewer party slot is read than
			// mHeroOnList holds. An empty key shows the off object.
			string heroKey = csHeroInfoManager.GetKeyFromBossPartyHeroSlot( i );
			
			if ( heroKey != string.Empty )
			{
				_data = csHeroInfoManager.GetHeroInfo_Table( heroKey );
				
				mHeroOnList[i+1].SetActive( true );
				mHeroOffList[i+1].SetActive( false );
				mHeroImage[i+1].sprite = csSpriteRESManager.GetInstance().GetSprite( _data[ @"icon" ] );
				mHeroLevelName[i+1].text = @"LV." + csHeroInfoManager.GetHeroInfoValue( heroKey, @"LEV" ) + @" <color=#FFE1B9FF>" + LO.UILabelString( _data[@"name"] ) + @"</color>";
				
				iNextExpValue = int.Parse( csHeroInfoManager.GetHeroInfoValue( heroKey, @"LEV" ) );
				
				fGaugeValue = csHeroInfoManager.CurrentExpValue( heroKey );
				mHeroExpGauge[ i+1 ].fillAmount = fGaugeValue;
				mHeroExpText[i+1].text = mGetExp.ToString();

				if ( mGetExp == 0 )
					mExpArrow[i+1].SetActive( false );
				else
					mExpArrow[i+1].SetActive( true );
			}
			else
			{
				mHeroOnList[i+1].SetActive( false );
				mHeroOffList[i+1].SetActive( true );
			}
		}
		
		Invoke( @"ExpEffect", 0.7f );
	}
	
	/// <summary>
	/// Ignored until ExpEffect has drained the pool. After that, it writes NEXT_STATE into the same
	/// dictionary object that ShowBossReward received.
	/// </summary>
	public void ButtonActionHome()
	{
		if ( mExpEffState == true )
		{
			csBGMManager.PlayEffect( @"Sound_Button00" );
			
			mStageInfo[ @"NEXT_STATE" ] = @"Village";
			
			OnRewardPopupResult.Invoke( mStageInfo );
		}
	}
	
	private bool mExpEffState = false;
	private int mGetExp = 0;
	private void ExpEffect()
	{
		// Each tick moves 5 percent of what is left, truncated, with a floor of 1. For example,
		// 170 moves 8 and leaves 162, and below 40 every tick moves 1.
		int _addExp = (int)(mGetExp * 0.05f);
		
		if ( _addExp <= 0 )
			_addExp = 1;
	
		if ( mGetExp > 0 )
		{
			if ( mGetExp < _addExp )
				_addExp = 1;
		
			mGetExp -= _addExp;
		}
		
		// hero exp
		for ( int i = 0;	i<mHeroExpText.Count; i++ )
		{
			// Slot 0 is the main hero, and slot i is party slot i-1 of team 10. The label keeps
			// the level from before the exp is added. A null result leaves that slot unchanged.
			string _heroKey = string.Empty;
			if ( i == 0 )
				_heroKey = csHeroInfoManager.GetSelectedMainHeroKey();
			else
				_heroKey = csHeroInfoManager.GetKeyFromPartyHeroSlot( 10, i-1 );
			string _beforeLevel = csHeroInfoManager.GetHeroInfoValue( _heroKey, @"LEV" );
			
			Dictionary<string, string> _result = csHeroInfoManager.AddHero_ExpValue( _heroKey, _addExp );
			if ( _result == null )
				continue;
			
			string _nextExp = _result[ @"NEED_EXP_LEV_UP" ];
			// MAX pins the gauge full and shows 0. Otherwise the gauge is current exp over needed
			// exp, and the text shows the remaining pool.
			if ( _nextExp != @"MAX" )
			{
				float _currentExp = float.Parse( _result[ @"CURRENT_EXP" ] );
				float _needExp = float.Parse( _result[ @"NEED_EXP_LEV_UP" ] );

				mHeroExpText[i].text = mGetExp.ToString();
				mHeroExpGauge[i].fillAmount = ( _currentExp / _needExp );
			}
			else
			{
				mHeroExpText[i].text = @"0";
				mHeroExpGauge[i].fillAmount = 1.0f;
			}
			mHeroLevelName[i].text = @"LV." + _beforeLevel + @" <color=#FFE1B9FF>" + LO.UILabelString( csTableManager.GetInstance().GetTableDataValue( csTableManager.TABLEKEY.TABLEKEY_Hero, _heroKey, @"name" ) ) + @"</color>";
		}

		// Ticks every 0.05 seconds until the pool is empty, then unlocks ButtonActionHome.
		if ( mGetExp <= 0 )
			mExpEffState = true;
		else
			Invoke( @"ExpEffect", 0.05f );
	}
}
