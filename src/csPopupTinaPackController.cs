/*
 * Shows a purchased reward pack whose rewards are claimed one slot at a time. RefreshList reads
 * the buy flag, the next claim index and the last claim date from csPlayerSecure. It marks slots
 * below the index as claimed and offers the claim button only on the current slot, and only when
 * the stored date differs from ServerDate. ButtonActionGetItem grants that slot's reward, lists
 * what was received, stores the date and the advanced index, redraws and flushes saved data.
 * Closing also updates the village's left pack icon when a village controller exists.
 */
using UnityEngine;
using System.Collections.Generic;

public class csPopupTinaPackController : csPopupBase
{
	public List<GameObject>				mGetRewardObj = new List<GameObject>();
	public List<GameObject>				mGetButton = new List<GameObject>() ;
	
	/// <summary>
	/// Index of the next unclaimed slot, loaded from "TinaPackGetIndex"; ButtonActionGetItem only
	/// grants when its argument equals this.
	/// </summary>
	int									mGetIndex	= 0 ;
	
	public void ShowTinaPack( csPopupController _popup )
	{
		this.SetPopup( _popup );
	}



	void OnEnable ()
	{
		this.RefreshList();
	}
	
	
	void RefreshList()
	{
		string nt = csPlayerSecure.GetInstance().GetString("ServerDate"); 
		
		string isEnablePack = csPlayerSecure.GetInstance().GetString( "TinaPackage_Buy_State" );
		
		string getIndex = csPlayerSecure.GetInstance().GetString( "TinaPackGetIndex" ) ;
		
		if( getIndex == string.Empty )
		{
			getIndex = "0" ;
		}
		
		this.mGetIndex = int.Parse( getIndex );
		
		// Loops over mGetRewardObj's count but also indexes mGetButton, so both lists must be at
		// least that long and in the same slot order.
		for( int index = 0 ; index < this.mGetRewardObj.Count ; index++ )
		{
			this.mGetButton[ index ].SetActive( false ) ;
			
			// Without the "Y" buy flag, every slot shows as unclaimed and no button appears.
			if( isEnablePack == "Y" )
			{
				if( this.mGetIndex == index )
				{
					string getPackDate = csPlayerSecure.GetInstance().GetString( "Get_Tina_Pack_Date") ;
					// E.g. with index 2, slots 0 and 1 show as claimed, and slot 2's button
					// appears only if the last claim date differs from the current ServerDate.
					if( getPackDate != nt )
					{		
						this.mGetButton[ index ].SetActive( true ) ;
					}
				}	
				
				if( this.mGetIndex > index )
				{
					this.mGetRewardObj[ index ].SetActive( true ) ;
				}
				else
				{
					this.mGetRewardObj[ index ].SetActive( false ) ;
				}
			}
			else
			{
				this.mGetRewardObj[ index ].SetActive( false ) ;
			}
		}
	}
	
	
	public void ButtonActionGetItem( int _index )
	{
		// A mismatched index grants nothing but still reaches the flush at the end.
		if( this.mGetIndex == _index ) 
		{
			csBGMManager.PlayEffect("Sound_Button00");
			
			string nt = csPlayerSecure.GetInstance().GetString("ServerDate"); 
			
			
			List<string> keyList = new List< string >() ; 
			List<string> valueList = new List< string >() ;
			bool gettingSucess = true ;
			if( _index == 0 ) 
			{
				string[] heroStarRate = new string[]{ "0" , "0" , "100" , "0" , "0" } ;
				string randomHero = csHeroInfoManager.RandomHeroAdd( "All" , "EPIC" , "EPIC" , heroStarRate ) ;
				// A result containing "NULL" is replaced by 3 box keys, which appear in the
				// receive popup. A real hero opens the hero popup instead and adds nothing to
				// keyList.
				if( randomHero.Contains("NULL") == true )
				{
					keyList.Add( "Key" ) ;					
					valueList.Add( "3") ;
					csCashItemInfoManager.GetInstance().AddItemCountCash( csCashItemInfoManager.CashStateType.CashStateType_BOXKEY , 3 );
				}
				else
				{
					// Falls back to the shared controller when mPopupController has not been set.
					if( this.mPopupController == null )
					{
						this.mPopupController = csPopupController.GetPopupController() ;
					}

					mPopupController.ShowHeroGetPopup( randomHero , 1 );
				}
			}
			else if( _index == 1 )
			{
				csCashItemInfoManager.GetInstance().AddItemCountCash( csCashItemInfoManager.CashStateType.CashStateType_GEM , 600 );
				keyList.Add("Gem") ;
				valueList.Add("600") ;
			}
			else if( _index == 2 )
			{
				// If this check returns true, nothing is granted and the index and date stay
				// unchanged. A system popup is shown instead, so the slot stays claimable.
				if( csEquipItemManager.IsEnableCashReceiverItem( csCashItemInfoManager.CashStateType.CashStateType_STAT ) == false )
				{
					csCashItemInfoManager.GetInstance().AddItemCountCash( csCashItemInfoManager.CashStateType.CashStateType_STAT , 2 );
					keyList.Add("Stat") ;
					valueList.Add("2") ;
				}
				else
				{
					gettingSucess = false ;
				}
			}
			else if( _index == 3 )
			{
				// Two separate rolls, each adding one entry with count 1.
				for( int index = 0 ; index < 2 ; index ++ )
				{
					string[] equipRate = new string[]{"0","0","100","0"};
					string randomItem = csEquipItemManager.GetRandomEquipItem("","EPIC","EPIC",equipRate,csEquipItemManager.IsEnableReceiveItem(1),"Accesary");
					string getItemKey = string.Empty ;
					
					// A result containing "Item_Type_" is used as the key as it is; otherwise the
					// key is read from the item's info row.
					if( randomItem.Contains("Item_Type_") == true )
					{
						getItemKey = randomItem ;
					}
					else
					{
						getItemKey = csEquipItemManager.GetItemInfo(randomItem,true)["KEY"];
					}
					
					keyList.Add( getItemKey ) ;
					valueList.Add("1") ;
				}
			}
			else if( _index == 4 )
			{
				csCashItemInfoManager.GetInstance().AddItemCountCash( csCashItemInfoManager.CashStateType.CashStateType_GEM , 900 );
				keyList.Add("Gem") ;
				valueList.Add("900") ;
			}
			else if( _index == 5 )
			{
				string[] equipRate = new string[]{"0","0","0","100"};
				string randomItem = csEquipItemManager.GetRandomEquipItem("","LEGEND","LEGEND",equipRate,csEquipItemManager.IsEnableReceiveItem(1),"Accesary");
				string getItemKey = string.Empty ;
				
				if( randomItem.Contains("Item_Type_") == true )
				{
					getItemKey = randomItem ;
				}
				else
				{
					getItemKey = csEquipItemManager.GetItemInfo(randomItem,true)["KEY"];
				}
				
				keyList.Add( getItemKey ) ;
				valueList.Add("1") ;
			}
			else if( _index == 6 )
			{
				string[] heroStarRate = new string[]{ "0" , "0" , "0" , "100", "0" } ;
				string randomHero = csHeroInfoManager.RandomHeroAdd( "All" , "LEGEND" , "LEGEND" , heroStarRate ) ;
				if( randomHero.Contains("NULL") == true )
				{
					keyList.Add( "Key" ) ;					
					valueList.Add( "3") ;
					csCashItemInfoManager.GetInstance().AddItemCountCash( csCashItemInfoManager.CashStateType.CashStateType_BOXKEY , 3 );
				}
				else
				{
					if( this.mPopupController == null )
					{
						this.mPopupController = csPopupController.GetPopupController() ;
					}
					
					mPopupController.ShowHeroGetPopup( randomHero , 1 );
				}
			}
			
			// Slot indexes outside 0 to 6 arrive here with an empty keyList, so they still advance
			// the index and date without granting anything.
			if( gettingSucess == true )
			{
				if( keyList.Count > 0 )
				{
					csPopupController.GetPopupController().ShowItemReceviePopup( keyList , valueList ,"Text1299","Text1300") ;
				}
				
				csPlayerSecure.GetInstance().SetString( "Get_Tina_Pack_Date" , nt ) ;
				
				// E.g. advancing from 3 to 4 while storing the current date hides every button
				// until ServerDate changes; RefreshList then offers slot 4.
				csPlayerSecure.GetInstance().SetString( "TinaPackGetIndex" , ( this.mGetIndex + 1  ).ToString()) ;
				
				this.RefreshList() ;
			}
			else
			{
				csPopupController.GetPopupController().ShowSystemPopup("Text1023");
			}
		}
		
		// Runs on every tap, including a mismatched index or a failed grant.
		csDataReadWriteManager.GetInstance().FlushData();
	}
	
	public override void ButtonActionClose(bool _popup = false)
	{
		if( csVillageGameController.GetVillageContrller() != null )
		{
			// Lets the village update its pack icon before the popup closes.
			csVillageGameController.GetVillageContrller().LeftIconPackSetting();
		}
		
		base.ButtonActionClose( _popup ) ;
	}
}
