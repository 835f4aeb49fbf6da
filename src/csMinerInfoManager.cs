/*
 * Keeps the player's mining heroes in csPlayerSecure in three places: a JSON list of owned keys
 * under MinerKeyList, a per-hero JSON object under MinerInfo_ plus the key, and four equip slots
 * under Current_MINER_Slot_ plus the index. Extra copies are counted in csCashItemInfoManager
 * under the key plus _COUNT. RandomMinerAdd draws a grade from percentage thresholds, picks a hero
 * of that grade from the Hero table and passes it to AddMinerCount, which either registers a new
 * hero at level 1 or adds a copy unless the card limit is reached. When a pick is refused,
 * RandomMinerKeyList retries within the same grade and writes its outcome to the shared static
 * mMinerGetState, which RandomMinerAdd then returns.
 */
using UnityEngine;
using System.Collections.Generic;
using Valvivel.JSON;

public class csMinerInfoManager : MonoBehaviour {
	/// <summary>
	/// Holds the result of RandomMinerKeyList: a hero key, or NULL_ plus the grade when no hero of
	/// that grade could be added. It is read right after that call returns.
	/// </summary>
	public static string mMinerGetState = string.Empty;
	/* 채굴 시스템 */
	// -- 갯수 관련 --
	// 장착 가능한 채굴 영웅 키 리스트를 불러옴
	public static List< string > GetEnableMinerKeyList()
	{
		string _saveKey = "MinerKeyList";
		
		JSONObject _outObject = csPlayerSecure.GetInstance().GetJsonObject( _saveKey );
		
		List< string > _keyList = new List<string>();
		
		if(_outObject != null && _outObject.list != null)
		{
			for(int i=0;i<_outObject.list.Count;i++)
			{
				JSONObject _subObject = _outObject.list[i];
				
				// Entries in the stored list that are not strings are skipped.
				if(_subObject.IsString == true)
				{
	    			_keyList.Add( _subObject.str );
				}
			}
		}
		
		return _keyList;
	}
	
	// 장착 가능한 채굴 영웅 키 리스트를 저장
	public static void SetEnableMinerKeyList( List< string > _keyList )
	{
		string _saveKey = "MinerKeyList";
		
		// The whole list is rewritten each time, so callers pass the full owned list, not only the
		// new keys.
		JSONObject _outObject = new JSONObject();
		
		for(int i=0;i<_keyList.Count;i++)
		{
			_outObject.Add( _keyList[ i ] );
		}
		
		csPlayerSecure.GetInstance().SetJsonObject( _saveKey, _outObject );
	}
	
	// 채굴 영웅의 정보를 가져옴
	public static Dictionary< string,string > GetMinerInfo( string _heroKey )
	{
		// Returns null when no object is stored for the hero; otherwise it returns a dictionary of
		// the object's fields and their string values.
		JSONObject _outObject = csPlayerSecure.GetInstance().GetJsonObject( "MinerInfo_" + _heroKey );
		
		if(_outObject != null)
		{
			Dictionary< string,string > _infoContainer = new Dictionary< string, string >();
			
			foreach(string _field in _outObject.keys)
            {
                if(_outObject.HasField(_field))
                {
				   _infoContainer.Add( _field, _outObject.GetField( _field ).str );
                }
			}
			
			return _infoContainer;
		}
		
		return null;
	}
	
	// 채굴 영웅의 정보 중 특정 키에 대한 밸류를 가져옴
	public static string GetMinerInfoValue( string _heroKey, string _infoKey )
	{
		// Does the same read as GetMinerInfo, but yields an empty string when the hero or the
		// field is missing.
		JSONObject _outObject = csPlayerSecure.GetInstance().GetJsonObject( "MinerInfo_" + _heroKey );
		
		if(_outObject != null)
		{
			Dictionary< string,string > _infoContainer = new Dictionary< string, string >();
			
			foreach(string _field in _outObject.keys)
            {
                if(_outObject.HasField(_field))
                {
				    _infoContainer.Add( _field, _outObject.GetField( _field ).str );
                }
			}
			
			if(_infoContainer.ContainsKey( _infoKey ))
				return _infoContainer[ _infoKey ];
			else
				return string.Empty;
		}
		else
		{
			return string.Empty;
		}
	}
		
	// 채굴 영웅 랜덤 가챠 돌리기
	public static string RandomMinerAdd( string _grade, string _grade1, string[] _per )
	{
		// _grade and _grade1 bound the grade range inclusively through GradeConverterInt. Heroes
		// in range are sorted into four per-grade lists, so a hero graded EX lands in none of
		// them.
		Dictionary< string,Dictionary< string,string > > _heroTable = csTableManager.GetInstance().GetTableDataDic( csTableManager.TABLEKEY.TABLEKEY_Hero );
		
		List< string > _normalKeyList = new List<string>();
		List< string > _rareKeyList = new List<string>();
		List< string > _epicKeyList = new List<string>();
		List< string > _legendKeyList = new List<string>();
		
		// 등급에 해당되는 영웅만 리스트에 담기		
		int _gradeStep = csMinerInfoManager.GradeConverterInt( _grade );
		int _gradeStep1 = csMinerInfoManager.GradeConverterInt( _grade1 );
		
		foreach(string _heroKey in _heroTable.Keys)
		{
			string _gradeString = csTableManager.GetInstance().GetTableDataValue( csTableManager.TABLEKEY.TABLEKEY_Hero, _heroKey, "grade" );
			int _curGrade = csMinerInfoManager.GradeConverterInt( _gradeString );
			
			if(_curGrade >= _gradeStep && _curGrade <= _gradeStep1)
			{
				if(_gradeString == "NORMAL")
					_normalKeyList.Add( _heroKey );
				else if(_gradeString == "RARE")
					_rareKeyList.Add( _heroKey );
				else if(_gradeString == "EPIC")
					_epicKeyList.Add( _heroKey );
				else if(_gradeString == "LEGEND")
					_legendKeyList.Add( _heroKey );
			}
		}
		
		// _per holds cumulative thresholds out of 100 for NORMAL, RARE, EPIC and LEGEND; with
		// 60,85,97,100 a roll of 90 picks EPIC. A roll at or above the last threshold leaves both
		// the list and the grade key empty.
		int _picNumber = Random.Range( 0, 100 );
		// 그레이드에 따른 영웅 선정
		string _curGradeKey = string.Empty;
		List< string > _curUseList = new List<string>();
		
		if(_picNumber < int.Parse( _per[ 0 ] ))
		{
			_curUseList = _normalKeyList;
			_curGradeKey = "NORMAL";
		}
		else if(_picNumber >= int.Parse( _per[ 0 ] ) && _picNumber < int.Parse( _per[ 1 ] ))
		{
			_curUseList = _rareKeyList;
			_curGradeKey = "RARE";
		}
		else if(_picNumber >= int.Parse( _per[ 1 ] ) && _picNumber < int.Parse( _per[ 2 ] ))
		{
			_curUseList = _epicKeyList;
			_curGradeKey = "EPIC";
		}
		else if(_picNumber >= int.Parse( _per[ 2 ] ) && _picNumber < int.Parse( _per[ 3 ] ))
		{
			_curUseList = _legendKeyList;
			_curGradeKey = "LEGEND";
		}

		// 뽑힌 리스트에서 랜덤 헤로돌이
		if(_curUseList.Count == 0)
		{
			// An empty grade list goes straight to the retry helper, which reports NULL_ plus the
			// grade.
			csMinerInfoManager.RandomMinerKeyList( _curUseList, _curGradeKey );
			
			return csMinerInfoManager.mMinerGetState;
		}
		
		int _pickHero = Random.Range( 0, _curUseList.Count );

		string _curPickHeroKey = _curUseList[ _pickHero ];
		
		// 갯수 부분 체크 하는 부분
		bool _result = csMinerInfoManager.AddMinerCount( _curPickHeroKey );
		
		if(_result == true)
			return _curPickHeroKey;
		else
		{
			// The refused hero is removed, and the retry draws only from the remaining heroes of
			// the same grade.
			_curUseList.Remove( _curPickHeroKey );
			
			csMinerInfoManager.RandomMinerKeyList( _curUseList, _curGradeKey );
			
			return csMinerInfoManager.mMinerGetState;
		}
	}
	
	// 키리스트 내부에서 리롤 시도 결과
	private static void RandomMinerKeyList( List< string > _herokey, string _grade )
	{
		// Draws a random hero, removes it when refused and recurses until one is accepted or the
		// list is empty. The list passed in is shrunk in place.
		if(_herokey.Count > 0)
		{
			int _pickHero = Random.Range( 0, _herokey.Count );
			
			string _curPickHeroKey = _herokey[ _pickHero ];
			
			bool _result = csMinerInfoManager.AddMinerCount( _curPickHeroKey, 1 );
			
			if(_result == true)
			{
				mMinerGetState = _curPickHeroKey;
			}
			else
			{
				_herokey.Remove( _curPickHeroKey );
				
				RandomMinerKeyList( _herokey, _grade );
			}
		}
		else
		{
			mMinerGetState = "NULL_" + _grade;
		}
	}
	
	// 그레이드 변환
	private static int GradeConverterInt( string _grade )
	{
		// Unknown grades map to 0, the same as NORMAL.
		if(_grade == "NORMAL")
			return 0;
		else if(_grade == "RARE")
			return 1;
		else if(_grade == "EPIC")
			return 2;
		else if(_grade == "LEGEND")
			return 3;
		else if(_grade == "EX")
			return 4;
		
		return 0;
	}
	
	// 채굴 영웅 갯수를 증가시킴 / 1칸이 55개 넘지 않는지 체크해야함
	public static bool AddMinerCount( string _heroKey, int _count = 1 )
	{
		// A hero not yet owned gets a level 1 info object, is added to the owned list and turns on
		// the mine new icon. That first copy is the hero itself, so only _count minus 1 goes to
		// the _COUNT item: _count 3 stores 2.
		List< string > _heroList = csMinerInfoManager.GetEnableMinerKeyList();
		
		// 초기 보유 체크
		if(_heroList.Contains( _heroKey ) == false)
		{
			// 미보유 영웅
			string _saveKey = "MinerInfo_" + _heroKey;
			
			// 초기 세팅값 ( 레벨1 )
			JSONObject _outObject = new JSONObject();
			
			_outObject.AddField( "KEY", _heroKey );
			_outObject.AddField( "LEV", "1" );
			_outObject.AddField( "ReinforceLEV", "0" );
			_outObject.AddField( "SuperReinforceLEV", "0" );
			
			csPlayerSecure.GetInstance().SetJsonObject( _saveKey, _outObject );
			
			// 초기 보유 리스트에 추가해줌
			_heroList.Add( _heroKey );
			
			csMinerInfoManager.SetEnableMinerKeyList( _heroList );
			
			// 갯수 
			if(_count > 1)
			{
				_count -= 1;
				
				csCashItemInfoManager.GetInstance().AddItemCount( _heroKey + "_COUNT", (BigInteger)_count );
			}
			
			// 채굴 영웅 알림 띄우기
			if(csNewIconController.GetNewIconController() != null)
			{
				csNewIconController.GetNewIconController().MineNewIconState( true );
			}
		}
		else
		{
			// 갯수를 증가
			int _cardCount = csCashItemInfoManager.GetInstance().GetItemCountInt( _heroKey + "_COUNT" );
			
			// 강화횟수만큼 가감된 수치만큼 카드 보유갯수 추가
			int _reinCount = int.Parse( csMinerInfoManager.GetMinerInfoValue( _heroKey, "ReinforceLEV" ) );
			
			// For an owned hero, reinforce level n adds 1+2+...+n to the effective count. With 10
			// stored copies and ReinforceLEV 3, the check uses 10+6 = 16.
			for(int i=1;i<=_reinCount;i++)
			{
				_cardCount = _cardCount + i;
			}			
			
			// At an effective count of 55 or more, no copy is added and false is returned.
			if(_cardCount < 55)
			{
				// 가산
				csCashItemInfoManager.GetInstance().AddItemCount( _heroKey + "_COUNT", (BigInteger)_count );
			}
			else
			{
				// 카드보유갯수를 넘었음
				return false;
			}
		}

		return true;
	}
	
	// -- 보유정보 관련 --
	
	// 채굴 영웅의 정보를 저장
	public static void SetMinerInfo( string _heroKey, Dictionary< string,string > _info )
	{
		// Replaces the stored object with exactly the given fields, so fields missing from _info
		// are dropped.
		JSONObject _outObject = new JSONObject();
		
		foreach(string _key in _info.Keys)
		{
			_outObject.SetField( _key, _info[ _key ] );
		}
		
		csPlayerSecure.GetInstance().SetJsonObject( "MinerInfo_" + _heroKey, _outObject );
	}
	
	// 채굴 영웅 정보 중 특정 항목의 키값 밸류를 증감시킴
	public static void AddValueHeroInfo( string _heroKey, string _key, int _addValue )
	{
		// Reads, changes and writes back the whole info object. An existing field is parsed as an
		// int and summed; a missing field is set to _addValue.
		Dictionary< string,string > _clearMinerData = csMinerInfoManager.GetMinerInfo( _heroKey );
		
		string _curValue = string.Empty;
		
		if(_clearMinerData.ContainsKey( _key ))
		{
			_curValue = _clearMinerData[ _key ];
			
			_clearMinerData[ _key ] = ( int.Parse( _curValue ) + _addValue ).ToString();
		}
		else
		{
			_clearMinerData[ _key ] = _addValue.ToString();
		}
		
		csMinerInfoManager.SetMinerInfo( _heroKey, _clearMinerData );
	}
	
	// -- 장착 관련 --
	// 슬롯에 장착된 채굴 영웅 키를 받아옴
	public static string GetKeyFromMinerSlot( int _slot )
	{
		// A null read becomes an empty string, which SetKeyMiner treats as a free slot.
		string _heroKey = csPlayerSecure.GetInstance().GetString( "Current_MINER_Slot_" + _slot );
		
		if(_heroKey == null)
			_heroKey = string.Empty;
			
		return _heroKey;
	}
	
	// 영웅키에 해당하는 슬롯 번호를 얻어옴
	public static int GetMinerSlotIndex( string _key )
	{
		// Scans slots 0 to 3 and returns the first one holding the key, or -1.
		for(int i=0;i<4;i++)
		{
			string _heroKey = csMinerInfoManager.GetKeyFromMinerSlot( i );
			
			if(_heroKey.Equals( _key ) == true)
			{
				return i;
			}
		}
		
		return -1;
	}
	
	// 슬롯에 장착된 채굴 영웅 키를 세팅
	public static void SetKeyMinerSlot( string _slot, string _heroKey )
	{
		csPlayerSecure.GetInstance().SetString( "Current_MINER_Slot_" + _slot, _heroKey );
	}
	
	// 빈슬롯에 장착 시킴 ( 슬롯의 인덱스를 반환 )
	public static int SetKeyMiner( string _heroKey )
	{
		// Fills the lowest empty slot of the four and returns its index, or -1 when all are taken.
		for(int i=0;i<4;i++)
		{
			string _key = csMinerInfoManager.GetKeyFromMinerSlot( i );
			
			if(_key == string.Empty)
			{
				SetKeyMinerSlot( i.ToString(), _heroKey );
				
				return i;
			}
		}
		
		return -1;
	}

	// 슬롯을 비움
	public static void RemoveMinerSlot( string _slot )
	{
		// Clearing writes an empty string rather than deleting the key, which matches the
		// empty-slot test in SetKeyMiner.
		csPlayerSecure.GetInstance().SetString( "Current_MINER_Slot_" + _slot, string.Empty );
	}
	
	// 테이블에 있는 채굴 영웅의 정보를 찾아옴
	public static Dictionary< string,string > GetMinerInfo_Table( string _heroKey )
	{
		// Returns the Miner table row for the hero, or null when the key is not in the table.
		Dictionary< string,Dictionary<string,string> > _minerTable = csTableManager.GetInstance().GetTableDataDic( csTableManager.TABLEKEY.TABLEKEY_Miner );
		
		if(_minerTable.ContainsKey( _heroKey ))
		{
			return _minerTable[ _heroKey ];
		}
		
		return null;
	}
}
