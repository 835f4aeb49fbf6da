/*
 * Runs the box dungeon lobby popup. It shows currency totals, the daily entry count and recharge
 * price, the selected main hero with arrows that cycle through enabled heroes, and the current
 * team's party slots. Entry and recharge counts live in csPlayerSecure strings. RefreshEnter
 * caches them in mEnterCount and mAddCount, which EnterBoxDungeon and ButtonActionRecharge then
 * read. A recharge is confirmed through a cash popup, which calls Listener with the Recharge tag.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

using OneP.InfinityScrollView;

public class csPopupBoxDungeonController : csPopupBase
{
	public Text mGoldText;
	public Text mGemText;
	public Text mRubyText;
	public Text mKeyText;
	
	public InfinityScrollView mScrollView;
	
	public GameObject mRechargeObj;
	public Text mRechargeGem;
	
	public GameObject mCountObj;
	public Text mEnterCountText;
	
	//main
	public Image mMainHeroImage;
	public Image mMainHeroType;
	public Text mMainHeroName;
	public Image mMainHeroExpGauge;
	public Text mMainHeroExpText;
	public Text mMainHeroLevel;
	public GameObject mRightOn;
	public GameObject mLeftOn;
	
	public List<Image> mPartyHeroImage = new List<Image>();
	public List<Image> mPartyGrade= new List<Image>();
	public List<Image> mPartyHeroExpGauge = new List<Image>();
	public List<Text> mPartyHeroLevel = new List<Text>();
	
	public List<GameObject> mPartyOnObj;
	
	public List<GameObject> mTeamButtonOn = new List<GameObject>();
	
	/// <summary>
	/// Enabled hero keys, in display order. The arrow buttons move mMainSelectIndex through this
	/// list.
	/// </summary>
	private List<string> mMainHeroKey = new List<string>();
	/// <summary>
	/// The key of each party slot from the last refresh, with an empty string for an empty slot.
	/// </summary>
	private List<string> mPartyKey = new List<string>();
	private int mMainSelectIndex = 0;
	private int mSelectTeam = 0;
	private int mEnterCount = 0;
	/// <summary>
	/// The daily entry allowance and the base recharge price. Each recharge made so far adds 10 to
	/// the price.
	/// </summary>
	private int mEntermaxCount = 2;
	private int mAddCountPrice = 100;
	private int mAddCount = 0;
	public void ShowBoxDungeon( csPopupController _popup )
	{
		SetPopup( _popup );
		
		RefreshEnter();
		RefreshList();
	}
	
	public void RefreshList()
	{
		//main
		RefreshCash();
		
		mMainHeroKey = csHeroInfoManager.GetEnableHeroKeyList(true,string.Empty);
		
		string currentKey = csHeroInfoManager.GetSelectedMainHeroKey();

		// If the current main hero is not in the list, mMainSelectIndex keeps its earlier value.
		for ( int i = 0;	i<mMainHeroKey.Count; i++ )
		{
			if ( currentKey == mMainHeroKey[i] )
			{
				mMainSelectIndex = i;
			}
		}
		
		// An arrow shows only when a hero exists on that side, even though the buttons themselves
		// wrap around.
		if ( mMainSelectIndex < mMainHeroKey.Count - 1 )
		{
			mRightOn.SetActive( true );
		}
		else
		{
			mRightOn.SetActive( false );
		}
		
		if ( mMainSelectIndex > 0 )
		{
			mLeftOn.SetActive( true );
		}
		else
		{
			mLeftOn.SetActive( false );
		}
		
		Dictionary<string,string> _data = csHeroInfoManager.GetHeroInfo_Table( currentKey );
		
		mMainHeroImage.sprite = csSpriteRESManager.GetInstance().GetSprite( @"Ui_Map_"+currentKey );
		mMainHeroName.text = LO.UILabelString( _data[ @"name" ] );
		mMainHeroType.sprite = csSpriteRESManager.GetInstance().GetSprite( @"Ui_Icon_Symbol_" + _data[ @"equip_type" ] );

		int iNextExpValue = int.Parse( csHeroInfoManager.GetHeroInfoValue( currentKey, @"LEV" ) );
		
		float fGaugeValue = csHeroInfoManager.CurrentExpValue( mMainHeroKey[ mMainSelectIndex ] );
		mMainHeroExpGauge.fillAmount = fGaugeValue;
		// The gauge is a 0 to 1 fraction shown as a rounded percent, so 0.456 reads 46%.
		mMainHeroExpText.text = (fGaugeValue*100).ToString( @"N0" )+@"%";
		
		int _maxLev = int.Parse( csTableManager.GetInstance().GetTableDataValue( csTableManager.TABLEKEY.TABLEKEY_Hero, mMainHeroKey[ mMainSelectIndex ], @"max_lv" ) ); 
		int _reinfLevel = int.Parse( csHeroInfoManager.GetHeroInfoValue( mMainHeroKey[ mMainSelectIndex ],@"ReinforceLEV" ) );
		// Each reinforce level raises the cap by 5, so max_lv 50 with reinforce 2 shows a cap of
		// 60.
		_maxLev += (5 * _reinfLevel);
		mMainHeroLevel.text = @"LV. " + csHeroInfoManager.GetHeroInfoValue( currentKey, @"LEV" ) + @"/" + _maxLev.ToString();
	
		mPartyKey.Clear();
		mSelectTeam = csHeroInfoManager.GetCurrentSelectTeam();
		
		// Team buttons use the same index i, so mTeamButtonOn needs at least as many entries as
		// mPartyHeroImage.
		for ( int i = 0;	i<mPartyHeroImage.Count; i++ )
		{
			if ( mSelectTeam == i )
				mTeamButtonOn[i].SetActive(true);
			else
				mTeamButtonOn[i].SetActive(false);
				
			string heroKey = csHeroInfoManager.GetKeyFromPartyHeroSlot( mSelectTeam, i);
			
			mPartyKey.Add( heroKey );
			
			if ( heroKey != string.Empty )
			{
				mPartyOnObj[i].SetActive( true );
				
				_data = csHeroInfoManager.GetHeroInfo_Table( heroKey );
				
				mPartyHeroImage[ i ].sprite = csSpriteRESManager.GetInstance().GetSprite( _data[ @"icon" ] );

				iNextExpValue = int.Parse( csHeroInfoManager.GetHeroInfoValue( heroKey, @"LEV" ) );
				
				fGaugeValue = csHeroInfoManager.CurrentExpValue( heroKey );
				mPartyHeroExpGauge[ i ].fillAmount = fGaugeValue;
				
				//grade
				mPartyGrade[i].sprite= csSpriteRESManager.GetInstance().GetSprite( csStringUtill.GradeConverterIcon( _data[ @"grade" ] ) );
				mPartyHeroLevel[ i ].text = @"LV." + csHeroInfoManager.GetHeroInfoValue( heroKey, @"LEV" ) + @" (" + csHeroInfoManager.GetHeroInfoValue( heroKey, @"ReinforceLEV" ) + @")";
			}
			else
			{
				mPartyOnObj[i].SetActive( false );
			}
		}
	}
	
	public void RefreshEnter()
	{
		// A missing recharge count counts as 0, and a missing entry count counts as 2, the full
		// allowance.
		string _level = csPlayerSecure.GetInstance().GetString( @"Box_Dun_Recharge_Count" );
		
		if ( _level == string.Empty )
			_level = @"0";
		
		mAddCount = int.Parse( _level );
		
		string _level2 = csPlayerSecure.GetInstance().GetString( @"BoxDungeon_Enter_Count" );
		
		if ( _level2 == string.Empty )
			_level2 = @"2";
		
		mEnterCount = int.Parse( _level2 );
		
		mEnterCountText.text = LO.UILabelString( @"Text1448" ) + @"(<color=#FFC03AFF>"+mEnterCount.ToString()+@"</color>/"+mEntermaxCount.ToString()+ @")";
	
		// The price is 100 plus 10 per recharge so far, so after 3 recharges it is 130.
		mRechargeGem.text = ( mAddCountPrice + ( mAddCount * 10 ) ).ToString();
	
		if ( mEnterCount <= 0 )
		{
			mRechargeObj.SetActive( true );
			mCountObj.SetActive( false );
		}
		else
		{
			mRechargeObj.SetActive( false );
			mCountObj.SetActive( true );
		}
	}
	public void EnterBoxDungeon( string _key )
	{
		// The guard uses mEnterCount as cached by RefreshEnter, but the decrement reads the stored
		// count again, with the same default of 2. Tutorial and daily quest counters are bumped
		// before the scene change.
		if ( mEnterCount > 0 )
		{
			string beginstate = csPlayerSecure.GetInstance().GetString( @"Beginerr_State" );
			if ( beginstate != @"End" )
				csBeginerrManager.AddBeginerrCount( @"nebquest_08", 1 );
				
			csQuestManager.AddQuestCount( @"dayquest_05", 1 );
	
			string _level2 = csPlayerSecure.GetInstance().GetString( @"BoxDungeon_Enter_Count" );
		
			if ( _level2 == string.Empty )
				_level2 = @"2";
		
			int _count = int.Parse( _level2 );
			_count--;
		
			csPlayerSecure.GetInstance().SetString( @"BoxDungeon_Enter_Count", _count.ToString() );
				
			csStageController.SetSelectMap( @"BOXDUNGEON", _key , @"NORMAL" );
			csVillageGameController.GetVillageContrller().MoveScene( @"ScenePlayGame" );
		}
		else
		{
			mPopupController.ShowSystemPopup( @"Text1469" );
		}
	}
	
	public void ButtonActionLeftMainHero()
	{
		csBGMManager.PlayEffect( @"Sound_Button00" );
	
		// Wraps from the first hero to the last. The new choice is saved as the main hero slot
		// before redrawing.
		if ( mMainSelectIndex == 0 )
			mMainSelectIndex = mMainHeroKey.Count - 1;
		else
			mMainSelectIndex--;
		
		int _itemIndex = csHeroInfoManager.GetHeroSlotIndex( mMainHeroKey[ mMainSelectIndex ] );
		csHeroInfoManager.SetSelectMainHeroSlot( _itemIndex );
		
		RefreshList();
	}
	
	public void ButtonActionRightMainHero()
	{
		csBGMManager.PlayEffect( @"Sound_Button00" );
		
		if ( mMainSelectIndex < mMainHeroKey.Count - 1 )
			mMainSelectIndex++;
		else
			mMainSelectIndex = 0;
			
		int _itemIndex = csHeroInfoManager.GetHeroSlotIndex( mMainHeroKey[ mMainSelectIndex ] );
		csHeroInfoManager.SetSelectMainHeroSlot( _itemIndex );
		
		RefreshList();
	}
	
	/// <summary>
	/// Offered only when no entries are left and the gem balance covers the price. The actual
	/// purchase runs in Listener once the cash popup reports Recharge.
	/// </summary>
	public void ButtonActionRecharge()
	{
		if ( mEnterCount <= 0 )
		{
			BigInteger gemType = csCashItemInfoManager.GetInstance().GetItemCountCash( csCashItemInfoManager.CashStateType.CashStateType_GEM, true );
			
			int _rechargePrice = mAddCountPrice + ( mAddCount * 10 );
			
			if ( gemType >= _rechargePrice )
			{
				mPopupController.ShowNoticeCashPopup( @"Text1447", @"Text1446", @"GemRuby", _rechargePrice.ToString(), this, @"Recharge", string.Empty );
			}
			else
			{
				mPopupController.ShowSystemPopup("Text999");
			}
		}
		else
		{
			mPopupController.ShowSystemPopup( @"Text1445" );
		}
	}
	
	public override void Listener( string _tag, Dictionary<string, string> _info = null )
	{
		if ( _tag == @"Recharge" )
		{
			// Order matters here. The charge uses mAddCount, which still holds the count from
			// before this recharge, because RefreshEnter only raises it afterwards; that makes the
			// next price 10 higher. A recharge sets one entry, not two.
			string _level = csPlayerSecure.GetInstance().GetString( @"Box_Dun_Recharge_Count" );
			
			if ( _level == string.Empty )
				_level = @"0";
			
			int _count = int.Parse( _level );
			_count++;
			
			csPlayerSecure.GetInstance().SetString( @"Box_Dun_Recharge_Count", _count.ToString() );
			
			//pay
			csCashItemInfoManager.GetInstance().SubItemCountCash( csCashItemInfoManager.CashStateType.CashStateType_GEM, (mAddCountPrice + ( mAddCount * 10 )), true );
			
			csPlayerSecure.GetInstance().SetString( @"BoxDungeon_Enter_Count", @"1" );
			RefreshEnter();
			
			RefreshCash();
		}
	}
	
	public void ButtonActionTeam( int _index )
	{
		csBGMManager.PlayEffect( @"Sound_Button00" );
		
		mSelectTeam = _index;
		
		csHeroInfoManager.SetCurrentSeletTeam( _index.ToString() );
		RefreshList();
	}
	
	public void ButtonActionPartyInfo( int _index )
	{
		csBGMManager.PlayEffect( @"Sound_Button00" );
		
		// An occupied slot opens that hero's info. An empty slot opens the hero list with the
		// empty key stored for it.
		if ( mPartyOnObj[_index].activeSelf == true )
		{
			mPopupController.ShowHeroInfoPopup( csHeroInfoManager.GetKeyFromPartyHeroSlot( mSelectTeam, _index ), false );
		}
		else
		{
			mPopupController.ShowHeroListPopup( false, mPartyKey[_index] );
		}
	}
	
	public void ButtonActionMainInfo()
	{
		csBGMManager.PlayEffect( @"Sound_Button00" );
		
		mPopupController.ShowHeroInfoPopup( csHeroInfoManager.GetSelectedMainHeroKey(), true );
	}
	
	public void RefreshCash()
	{
		mGoldText.text = csCashItemInfoManager.GetInstance().GetItemCountCash( csCashItemInfoManager.CashStateType.CashStateType_GOLD ).ToString();

		BigInteger gemType = csCashItemInfoManager.GetInstance().GetItemCountCash( csCashItemInfoManager.CashStateType.CashStateType_GEM );
		BigInteger ruby = csCashItemInfoManager.GetInstance().GetItemCountCash( csCashItemInfoManager.CashStateType.CashStateType_GEMFREE );
		
		// The free gem balance is shown against a cap taken from a lab item value.
		int _maxruby = int.Parse( csLabManager.GetLabItemValue( @"lab_item_10" ) );
		
		mGemText.text = gemType.ToString();
		mRubyText.text = ruby.ToString() + @"<color=#FFFFFFFF>/"+_maxruby.ToString()+"</color>";
		
		mKeyText.text = csCashItemInfoManager.GetInstance().GetItemCountCash( csCashItemInfoManager.CashStateType.CashStateType_BOXKEY ).ToString();
	}
}
