using UnityEngine;
using System.Collections.Generic;

/* 적 몇마리 처치, 어떤 스킬 몇번사용, 보스 몇회 처치하라는 퀘스트 매니저 */
public class csQuestManager : MonoBehaviour {
	// 보상 받을 수 있는 퀘스트가 있으면 true
	public static bool GetNewIcon()
	{
		bool _isNew = false;
		
		foreach(string _key in csTableManager.GetInstance().GetTableDataDic( csTableManager.TABLEKEY.TABLEKEY_Quest ).Keys)
		{
			if(CheckQuestState( _key ) == "Y")
				_isNew = true;
		}
		
		return _isNew;
	}
	
	// 1일 1회 퀘스트의 누적 카운트를 체크한다
	// dayquest_01 counts the day's quests whose reward has been taken.
	public static void CheckQuestClearCount()
	{
		SetQuestCount( "dayquest_01", GetTotalSuccessCount() );
	}
	
	// 퀘스트 갯수 증감 시킴
	public static void AddQuestCount( string _key, int _count )
	{
		SetQuestCount( _key, GetQuestCount( _key ) + _count );
	}
	
	// 퀘스트 갯수 고정
	// The count is kept under the quest key (the daily reset zeroes it there). With _check, a quest
	// not yet cleared becomes claimable ("Y") once its count reaches the goal.
	public static void SetQuestCount( string _key, int _count, bool _check = true )
	{
		csCashItemInfoManager.GetInstance().SetItemCount( _key, _count );
		
		if( _check && CheckQuestState( _key ) == "N" && _count >= GetGaugeCount( _key ) )
			csPlayerSecure.GetInstance().SetString( _key + "_State", "Y" );
	}
	
	// 퀘스트 갯수 확인
	public static int GetQuestCount( string _key )
	{
		return csCashItemInfoManager.GetInstance().GetItemCountInt( _key );
	}
	
	// 해당 퀘스트 게이지 확인
	// The goal is the dayquest table's success_value.
	public static int GetGaugeCount( string _key )
	{
		int _findGauge = int.Parse( csTableManager.GetInstance().GetTableDataValue( csTableManager.TABLEKEY.TABLEKEY_Quest, _key, "success_value" ) );
		
		return _findGauge;
	}
	
	// 완료된 퀘스트 총 합
	public static int GetTotalSuccessCount()
	{
		int _tcount = 0;
		
		Dictionary< string,Dictionary< string,string > > _tableData = csTableManager.GetInstance().GetTableDataDic( csTableManager.TABLEKEY.TABLEKEY_Quest );
		
		foreach(string _key in _tableData.Keys)
		{
			string _questState = csPlayerSecure.GetInstance().GetString( _tableData[ _key ][ "key" ] + "_State" );
			
			if(_questState == "End")
			{
				_tcount = _tcount + 1;
			}
		}
		
		return _tcount;
	}
	
	// 해당 퀘스트 상태를 확인
	public static string CheckQuestState( string _key )
	{
		// 완료 : End
		// 가능 : Y
		// 완료 했으나 보상 받지 않음 : Receive
		// 불가능 : N
		
		string _state = csPlayerSecure.GetInstance().GetString( _key + "_State" );
		
		// Quests with no saved state are treated as "N" (not available).
		if(_state == string.Empty)
			_state = "N";
			
		return _state;
	}
}
