/*
 * Reads and raises laboratory upgrade levels and the auto speed level, all stored as item counts
 * in csCashItemInfoManager, and turns them into values with the Laboratory table. GetLabItemValue
 * derives a level's value from the table's base value and per-level increment. GetLabUpgradeState
 * scans the table to see whether an upgrade can be paid for, and marks reached entries as opened
 * in csPlayerSecure as it goes. Lab levels are stored under the item key prefixed with LAB_, so
 * GetLabItemLev and AddLabItemLev must build the key the same way.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

// 실험실 관련 모델링
public class csLabManager
{
	/// <summary>
	/// Returns 1 plus 0.1 per auto speed level, so level 3 gives 1.3. It returns a fixed 1 while a
	/// BOSS, WANTED or PVP map is selected and the GameController object has a csStageController.
	/// </summary>
	public static float GetAutoSpd()
	{
		GameObject _gameController = GameObject.Find("GameController");
		
		csStageController _stageCon = _gameController.GetComponent< csStageController >();
		
		if(_stageCon != null)
		{
			// The map type is checked only when the stage controller component exists; otherwise
			// the level-based speed applies.
			string _mapType = csStageController.GetSelectMap()["TYPE"];
			
			if(_mapType == "BOSS" || _mapType == "WANTED" || _mapType == "PVP")
				return 1f;
		}
		
		float _autoSpd = 1f;
		
		int _lv = csCashItemInfoManager.GetInstance().GetItemCountInt( "Auto_Spd_Lv" );
		_autoSpd += (_lv * 0.1f);
		
		return _autoSpd;
	}
	
	public static int GetAutoSpdLv()
	{
		return csCashItemInfoManager.GetInstance().GetItemCountInt( "Auto_Spd_Lv" );
	}
	
	public static void AddAutoSpd( BigInteger _add )
	{
		csCashItemInfoManager.GetInstance().AddItemCount( "Auto_Spd_Lv", _add );
	}
	
	// 실험실 아이템 레벨 반환
	public static int GetLabItemLev( string _itemKey )
	{
		string _saveKey = "LAB_" + _itemKey;
		
		int _itemLev = csCashItemInfoManager.GetInstance().GetItemCountInt( _saveKey );
		return _itemLev;
	}
	
	// 실험실 아이템 레벨을 더해줌
	public static void AddLabItemLev( string _itemKey, BigInteger _addValue )
	{
		string _saveKey = "LAB_" + _itemKey;
		
		csCashItemInfoManager.GetInstance().AddItemCount( _saveKey, _addValue );
	}
	
	// 실험실 아이템 레벨에 건 수치를 반환
	public static string GetLabItemValue( string _itemKey )
	{
		// Level 0 yields default_value, or an empty string when that field is the text NULL. Level
		// 1 yields value, and higher levels add value_inc once per level above 1. An item key
		// missing from the table yields an empty string.
		Dictionary< string,Dictionary< string,string > > _tableData = csTableManager.GetInstance().GetTableDataDic( csTableManager.TABLEKEY.TABLEKEY_Laboratory );
		
		if(_tableData.ContainsKey( _itemKey ))
		{
			Dictionary< string,string > _tableDetail = _tableData[ _itemKey ];
			
			int _labItemLev = GetLabItemLev( _itemKey );
			
			if(_labItemLev == 0)
			{
				return _tableDetail[ "default_value" ] != "NULL" ? _tableDetail[ "default_value" ] : string.Empty;
			}
			else if(_labItemLev == 1)
			{
				return _tableDetail[ "value" ];
			}
			else
			{
				string _value = _tableDetail[ "value" ];
				string _valueInc = _tableDetail[ "value_inc" ];
				string _valueType = _tableDetail[ "value_type" ];
				
				if(_valueType == "Int")
				{
					// Example: value 10 and value_inc 5 at level 3 give 10 + 2*5 = 20. Any
					// value_type other than Int takes the float path.
					return ( int.Parse( _value ) + (_labItemLev - 1) * int.Parse( _valueInc ) ).ToString();
				}
				else
				{
					return ( float.Parse( _value ) + (_labItemLev - 1f) * float.Parse( _valueInc ) ).ToString();
				}
			}
		}

		return string.Empty;
	}
	
	public static bool GetLabUpgradeState()
	{
		// Balances are read once before the scan. The method returns true as soon as one unmaxed
		// entry whose stage is reached can be paid for in its price_type, Gold or Honor.
		BigInteger _playerGold = csCashItemInfoManager.GetInstance().GetItemCountCash( csCashItemInfoManager.CashStateType.CashStateType_GOLD, false );
		BigInteger _playerHonor = csCashItemInfoManager.GetInstance().GetItemCountCash( csCashItemInfoManager.CashStateType.CashStateType_HONOR, false );
		
		Dictionary< string,Dictionary< string,string > > _labData = csTableManager.GetInstance().GetTableDataDic( csTableManager.TABLEKEY.TABLEKEY_Laboratory );
		
		foreach(string _key in _labData.Keys)
		{
			// stage holds two dash-separated parts: the first picks the saved MAX_STAGE_LEVEL_ key
			// and the second, minus 1, is the level needed. A missing saved level counts as 1.
			// Example: stage 2-5 needs MAX_STAGE_LEVEL_2 of at least 4.
			string[] _stage = _labData[ _key ][ "stage" ].Split( '-' );
			
			string _strStageLev = csPlayerSecure.GetInstance().GetString( "MAX_STAGE_LEVEL_" + _stage[ 0 ] );
			
			if(_strStageLev == string.Empty)
				_strStageLev = "1";
			
			int _stageLev = int.Parse( _strStageLev );
			int _stageStep = int.Parse( _stage[ 1 ] ) - 1;
			
			int _labLev = GetLabItemLev( _key );
			int _labMaxLev = int.Parse( _labData[ _key ][ "max_lv" ] );
			
			if(_labLev < _labMaxLev)
			{
				if(_stageLev >= _stageStep)
				{
					// 해금여부 확인
					string _state = csPlayerSecure.GetInstance().GetString( _key + "Open_State" );
					
					if(_state != "Y")
						csPlayerSecure.GetInstance().SetString( _key + "Open_State", "Y" );
					
					// 업그레이드 시 필요한 재화량을 가져옴
					int _labItemLev = GetLabItemLev( _key );
					
					// The price grows linearly with the current level: upgrade_price 100 and
					// upgrade_price_inc 20 at level 3 cost 100 + 20*3 = 160.
					int _upgradePrice = int.Parse( _labData[ _key ][ "upgrade_price" ] );
					int _upgradePriceInc = int.Parse( _labData[ _key ][ "upgrade_price_inc" ] );
					
					_upgradePrice += (_upgradePriceInc * _labItemLev);
					
					// 재화타입
					string _priceType = _labData[ _key ][ "price_type" ];
					
					if(_priceType == "Gold")
					{
						if((BigInteger)_upgradePrice <= _playerGold)
						{
							return true;
						}
					}
					else if(_priceType == "Honor")
					{
						if((BigInteger)_upgradePrice <= _playerHonor)
						{
							return true;
						}
					}
				}
				else
				{
					// The first unmaxed entry whose stage is not reached ends the scan, so entries
					// after it in dictionary order are not checked.
					return false;
				}
			}
		}
		
		return false;
	}
}
