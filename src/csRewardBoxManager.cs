/*
 * Opens a reward box from the Reward table. The box's grade percentages are scanned for the lowest
 * and highest nonzero grades, and those bounds and the percentages go to csEquipItemManager or
 * csHeroInfoManager to draw the prize. Non_acc boxes draw accessories, Hero boxes draw heroes and
 * then flush saved data, and any other reward_type is passed on as the equipment type.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class csRewardBoxManager : MonoBehaviour {
	// 보상상자의 확률에 대한 결과를 반환시키고 그 결과에 따른 선정 정보를 저장시킴
	public static string BoxItemSetting( string _boxKey )
	{
		string _resultString = string.Empty;
		
		// The box key must exist in the table; each branch reads the grade percent fields it
		// needs.
		Dictionary< string,string > _boxData = csTableManager.GetInstance().GetTableDataDic( csTableManager.TABLEKEY.TABLEKEY_Reward, _boxKey );
		
		string _boxType = _boxData[ "reward_type" ];
		
		if(_boxType == "Non_acc")
		{
			string[] _tempArray = new string[] { _boxData[ "normal_per" ], _boxData[ "rare_per" ], _boxData[ "epic_per" ], _boxData[ "legend_per" ] };
			
			int _lowIndex = -1;
			int _highIndex = -1;
			
			// Grades whose percent text is exactly 0 are left out of the range, so 0,60,40,0 gives
			// RARE as the low grade and EPIC as the high one. If all are 0, both indices stay -1
			// and GradeCoverterInt turns them into NORMAL.
			for(int i=0;i<_tempArray.Length;i++)
			{
				if(_tempArray[ i ] != "0")
				{
					if(_lowIndex == -1)
					{
						_lowIndex = i;
					}
					
					_highIndex = i;
				}
			}
			
			string _gradeLow = csRewardBoxManager.GradeCoverterInt( _lowIndex );
			string _gradeHigh = csRewardBoxManager.GradeCoverterInt( _highIndex );
			
			// 악세사리 부분만 가지고 오기위한 부분추가
			string _randomItem = csEquipItemManager.GetRandomEquipItem( string.Empty, _gradeLow, _gradeHigh, _tempArray, false, "Accesary" );
			
			_resultString = csEquipItemManager.GetItemInfo( _randomItem, true )[ "KEY" ];
			
			// A drawn key containing Item_Type_ is returned as it is; any other key is resolved to
			// the KEY field of its item info.
			if(_randomItem.Contains( "Item_Type_" ) == false)
			{
				_resultString = csEquipItemManager.GetItemInfo( _randomItem, true )[ "KEY" ];
			}
			else
			{
				_resultString = _randomItem;
			}
		}
		else if(_boxType == "Hero")
		{
			// Hero boxes add an ex_per column. When EX is the highest nonzero grade the draw uses
			// All instead of Party.
			string[] _tempArray = new string[] { _boxData[ "normal_per" ], _boxData[ "rare_per" ], _boxData[ "epic_per" ], _boxData[ "legend_per" ], _boxData[ "ex_per" ] };
			
			int _lowIndex = -1;
			int _highIndex = -1;
			
			for(int i=0;i<_tempArray.Length;i++)
			{
				if(_tempArray[ i ] != "0")
				{
					if(_lowIndex == -1)
					{
						_lowIndex = i;
					}
					
					_highIndex = i;
				}
			}
			
			string _gradeLow = csRewardBoxManager.GradeCoverterInt( _lowIndex );
			string _gradeHigh = csRewardBoxManager.GradeCoverterInt( _highIndex );
			
			if(_gradeHigh == "EX")
			{
				_resultString = csHeroInfoManager.RandomHeroAdd( "All", _gradeLow, _gradeHigh, _tempArray );
			}
			else
			{
				_resultString = csHeroInfoManager.RandomHeroAdd( "Party", _gradeLow, _gradeHigh, _tempArray );
			}

			// Saves data right after the hero draw.
			csDataReadWriteManager.GetInstance().FlushData( null );
		}
		else
		{
			string[] _tempArray = new string[] { _boxData[ "normal_per" ], _boxData[ "rare_per" ], _boxData[ "epic_per" ], _boxData[ "legend_per" ] };
			
			int _lowIndex = -1;
			int _highIndex = -1;
			
			for(int i=0;i<_tempArray.Length;i++)
			{
				if(_tempArray[ i ] != "0")
				{
					if(_lowIndex == -1)
					{
						_lowIndex = i;
					}
					
					_highIndex = i;
				}
			}
			
			string _gradeLow = csRewardBoxManager.GradeCoverterInt( _lowIndex );
			string _gradeHigh = csRewardBoxManager.GradeCoverterInt( _highIndex );
			
			string _randomItem = csEquipItemManager.GetRandomEquipItem( _boxType, _gradeLow, _gradeHigh, _tempArray, false, string.Empty );
			
			_resultString = csEquipItemManager.GetItemInfo( _randomItem, true )[ "KEY" ];
			
			if(_randomItem.Contains( "Item_Type_" ) == false)
			{
				_resultString = csEquipItemManager.GetItemInfo( _randomItem, true )[ "KEY" ];
			}
			else
			{
				_resultString = _randomItem;
			}
		}
		
		return _resultString;
	}
	
	// 정수값 문자로 반환시킴
	public static string GradeCoverterInt( int _index )
	{
		// Indices 0 to 4 map to NORMAL, RARE, EPIC, LEGEND and EX; any other value, including -1,
		// gives NORMAL.
		if(_index == 0)
			return "NORMAL";
		else if(_index == 1)
			return "RARE";
		else if(_index == 2)
			return "EPIC";
		else if(_index == 3)
			return "LEGEND";
		else if(_index == 4)
			return "EX";
			
		return "NORMAL";
	}
}
