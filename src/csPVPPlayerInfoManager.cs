/*
 * Holds PvP match state in one persistent component that GetInstance creates on demand: the room
 * id, the opponent, and both teams' hero info lists. InitHeroProcess asks the server for a room.
 * On success it builds per-hero state from the two info lists, selects the PVP map and loads the
 * play scene, so the lists need to be set through SetHeroInfoContainer before that call. During
 * play, SetHeroPVPState marks heroes dead by key and team, and the wanted point helpers map points
 * to grades 1 to 8.
 */
using UnityEngine;
using System.Collections.Generic;
using Valvivel.JSON;

public class csPVPPlayerInfoManager : MonoBehaviour {
	
	/// <summary>
	/// Set by GetInstance; Awake keeps the object across scene loads.
	/// </summary>
	static public csPVPPlayerInfoManager _instance;
	
	/// <summary>
	/// Battle flags for one hero. Team 0 is the player's side and team 1 the enemy's, as
	/// CreateHeroState assigns them.
	/// </summary>
	public class PVPHeroSTATE
	{
		public string mHeroKey = string.Empty;
		
		public bool mIsMain = false;
		public bool mIsDie = false;
		
		public int mTeam = 0;
		
		public static PVPHeroSTATE CreateHeroState( string _key, bool _isMain, int _team, bool _isDie = false )
		{
			PVPHeroSTATE _pvpHeroState = new PVPHeroSTATE();
			
			_pvpHeroState.mHeroKey = _key;
			_pvpHeroState.mIsMain = _isMain;
			_pvpHeroState.mIsDie = _isDie;
			_pvpHeroState.mTeam = _team;
			
			return _pvpHeroState;
		}
	}
	
	/// <summary>
	/// Taken from the pvpKey field of the room creation response.
	/// </summary>
	public string mRoomId = string.Empty;
	public string mEnemyUserId = string.Empty;
	public string mEnemyNickName = string.Empty;
	
	public bool mAutoMode = false;
	
	/// <summary>
	/// The enemy's wanted points, compared with the player's own in PvpGradeCheck.
	/// </summary>
	public int mEnemyWanted = 0;
	
	/// <summary>
	/// Each entry is one hero info dictionary; CreateHeroState reads its key and MAIN_CHAR fields.
	/// </summary>
	public List< Dictionary< string,string > > mMyPlayerInfoContainer = new List<Dictionary<string, string>>();
	public List< Dictionary< string,string > > mEnermyPlayerInfoContainer = new List<Dictionary<string, string>>();
	
	public List< PVPHeroSTATE > mTotalHeroStateContainer = new List<PVPHeroSTATE>();
	
	void Awake()
	{
		GameObject.DontDestroyOnLoad( this.gameObject );
	}
	
	public static csPVPPlayerInfoManager GetInstance()
	{
		// Builds a new GameObject with this component when no instance is set; Awake then keeps it
		// alive across scene changes.
		if(_instance == null)
		{
			GameObject _instanceObject = new GameObject( "PVPPlayerInfoManager" );
			
			_instance = _instanceObject.AddComponent< csPVPPlayerInfoManager >();
		}
		
		return _instance;
	}
	
	// 영웅 정보를 출력시키기 위한 서버통신 완료 후 호출하는 함수
	public void InitHeroProcess( string _enemyId )
	{
		mEnemyUserId = _enemyId;
		
		// Clears the saved Pvp_Enemy_UserId before the room is requested.
		csPlayerSecure.GetInstance().SetString( "Pvp_Enemy_UserId", string.Empty );
		
		csSolrofenHttpManager.GetInstance().PvpCreateRoom( delegate (JSONObject _result, csSolrofenHttpManager.ResponseStatus _state)
		{
			if(_state == csSolrofenHttpManager.ResponseStatus.ResponseStatus_Success)
			{
				string _roomId = _result.GetField("result").GetField("pvpKey").ToString();
				mRoomId = _roomId;
				
				// 해당 방이 생성되었음
				CreateHeroState();
				
				// A failed response does nothing. On success the scene change goes through the
				// village controller if one exists, otherwise through the play game controller.
				csStageController.SetSelectMap( "PVP", string.Empty, string.Empty );
				
				if(csVillageGameController.GetVillageContrller() != null)
				{
					csVillageGameController.GetVillageContrller().MoveScene( "ScenePlayGame" );
				}
				else if(csPlayGameController.GetGameController() != null)
				{
					csPlayGameController.GetGameController().MoveScene( "ScenePlayGame" );
				}
			}
		}, _enemyId );
	}
	
	public List< Dictionary< string,string > > CreateHeroInfo( List< string > _key )
	{
		// Passive bonuses are computed once for the whole key list and passed to each hero. Null
		// keys are skipped, and the main flag comes from csHeroInfoManager.
		Dictionary< string,string > _passiveInfo = csPlayerController.CalcMembersPassive( _key );
		
		List< Dictionary< string,string > > _heroInfoContainer = new List<Dictionary<string, string>>();
		
		for(int i=0;i<_key.Count;i++)
		{
			if(_key[ i ] != null)
				_heroInfoContainer.Add( csPlayerController.CreateHeroInfo( _key[ i ], ( csHeroInfoManager.MainHeroCheck( _key[ i ] ) ), _passiveInfo ) );
		}
		
		return _heroInfoContainer;
	}
	
	// 자신 정보 가져옴
	public List< Dictionary< string,string > > CreateMyHeroInfo()
	{
		// 가지고 있는 영웅 키 리스트에 대한 정보를 생성 시킨다
		string _mainKey = csHeroInfoManager.GetSelectedMainHeroKey();
		
		// The team is the selected main hero, if any, followed by up to five owned heroes drawn at
		// random, with each pick removed from the list. The entry at index 0 is flagged as main.
		List< string > _allList = csHeroInfoManager.GetEnableHeroKeyList( false, string.Empty );
		
		List< string > _useList = new List< string >();
		
		if(_mainKey != string.Empty)
		{
			_useList.Add( _mainKey );
		}
		
		for(int i=0;i<5 && _allList.Count > 0;i++)
		{
			int _rand = Random.Range( 0, _allList.Count );
			
			string _currentKey = _allList[ _rand ];
			_allList.RemoveAt( _rand );
			
			_useList.Add( _currentKey );
		}
		
		Dictionary< string,string > _passiveInfo = csPlayerController.CalcMembersPassive( _useList );
		
		List< Dictionary< string,string > > _heroInfoContainer = new List<Dictionary<string, string>>();
		
		for(int i=0;i<_useList.Count;i++)
		{
			_heroInfoContainer.Add( csPlayerController.CreateHeroInfo( _useList[ i ], ( i == 0 ? true : false ), _passiveInfo ) );
		}
		
		return _heroInfoContainer;
	}
	
	public void SetHeroInfoContainer( List< Dictionary< string,string > > _heroInfo, string _type )
	{
		// Any type other than MY or ENERMY is ignored.
		if(_type == "MY")
			mMyPlayerInfoContainer = _heroInfo;
		else if(_type == "ENERMY")
			mEnermyPlayerInfoContainer = _heroInfo;
	}
	
	// 측정된 영웅 정보 얻어오기
	public List< Dictionary< string,string > > GetMyHeroInfo()
	{
		return mMyPlayerInfoContainer;
	}
	
	// 적의 영웅 정보 얻어오기
	public List< Dictionary< string,string > > GetEnemyHeroInfo()
	{
		return mEnermyPlayerInfoContainer;
	}
	
	// 생성된 정보를 통해 각 영웅들의 상태를 세팅
	public void CreateHeroState()
	{
		// Rebuilds the list from scratch: player heroes as team 0, then enemy heroes as team 1.
		// Info entries without a key field are skipped.
		mTotalHeroStateContainer.Clear();
		
		for(int i=0;i<mMyPlayerInfoContainer.Count;i++)
		{
			Dictionary< string, string > _heroInfo = mMyPlayerInfoContainer[ i ];
			
			if(_heroInfo.ContainsKey( "key" ))
				mTotalHeroStateContainer.Add( PVPHeroSTATE.CreateHeroState( _heroInfo[ "key" ], ( _heroInfo[ "MAIN_CHAR" ] == "Y" ? true : false ), 0 ) );
		}
		
		for(int i=0;i<mEnermyPlayerInfoContainer.Count;i++)
		{
			Dictionary< string, string > _heroInfo = mEnermyPlayerInfoContainer[ i ];
			
			if(_heroInfo.ContainsKey( "key" ))
				mTotalHeroStateContainer.Add( PVPHeroSTATE.CreateHeroState( _heroInfo[ "key" ], ( _heroInfo[ "MAIN_CHAR" ] == "Y" ? true : false ), 1 ) );
		}
	}
	
	// 영웅의 상태를 갱신
	public void SetHeroPVPState( string _key, int _team, bool _isDie = true )
	{
		// Only the first hero matching both key and team is updated, so the same key on the two
		// sides is tracked separately.
		for( int i=0;i<mTotalHeroStateContainer.Count;i++ )
		{
			PVPHeroSTATE _heroState = mTotalHeroStateContainer[ i ];
			
			if( _heroState.mHeroKey == _key && _heroState.mTeam == _team )
			{
				mTotalHeroStateContainer[ i ].mIsDie = _isDie;
				break;
			}
		}
	}
	
	// 영웅의 상태를 반환
	public List< PVPHeroSTATE > GetHeroPVPState()
	{
		return mTotalHeroStateContainer;
	}
	
	public int PvpGradeCheck()
	{
		// Both sides' points go through the same bands as WantedToGrade, and the higher grade is
		// returned. Example: 25000 and 41000 give grades 3 and 5, so the result is 5.
		int _myWanted = 1;
		
		int _wantedPoint = csCashItemInfoManager.GetInstance().GetItemCountCashInt( csCashItemInfoManager.CashStateType.CashStateType_PVPWANTED );
	
		if(_wantedPoint >= 12000 && _wantedPoint < 20000 ) 				_myWanted = 2;
		else if(_wantedPoint >= 20000 && _wantedPoint < 30000 ) 		_myWanted = 3;
		else if(_wantedPoint >= 30000 && _wantedPoint < 40000 ) 		_myWanted = 4;
		else if(_wantedPoint >= 40000 && _wantedPoint < 45000 ) 		_myWanted = 5;
		else if(_wantedPoint >= 45000 && _wantedPoint < 50000 ) 		_myWanted = 6;
		else if(_wantedPoint >= 50000 && _wantedPoint < 60000 ) 		_myWanted = 7;
		else if(_wantedPoint >= 60000 )               					_myWanted = 8;
		else															_myWanted = 1;
	
		int _enemyWnated = 1;
		
		int _enemyWantedPoint = this.mEnemyWanted;
	
		if(_enemyWantedPoint >= 12000 && _enemyWantedPoint < 20000 ) 			_enemyWnated = 2;
		else if(_enemyWantedPoint >= 20000 && _enemyWantedPoint < 30000 ) 		_enemyWnated = 3;
		else if(_enemyWantedPoint >= 30000 && _enemyWantedPoint < 40000 ) 		_enemyWnated = 4;
		else if(_enemyWantedPoint >= 40000 && _enemyWantedPoint < 45000 ) 		_enemyWnated = 5;
		else if(_enemyWantedPoint >= 45000 && _enemyWantedPoint < 50000 ) 		_enemyWnated = 6;
		else if(_enemyWantedPoint >= 50000 && _enemyWantedPoint < 60000 ) 		_enemyWnated = 7;
		else if(_enemyWantedPoint >= 60000 )               						_enemyWnated = 8;
		else																	_enemyWnated = 1;
		
		if(_enemyWnated > _myWanted)
			return _enemyWnated;
		else
			return _myWanted;
	}
	
	public int WantedToGrade( int _wanted )
	{
		int _grade = 1;
		
		// Points under 12000 give grade 1. Grades 2 to 8 start at 12000, 20000, 30000, 40000,
		// 45000, 50000 and 60000; negative points give 1.
		if(_wanted >= 12000 && _wanted < 20000 ) 				_grade = 2;
		else if(_wanted >= 20000 && _wanted < 30000 ) 			_grade = 3;
		else if(_wanted >= 30000 && _wanted < 40000 ) 			_grade = 4;
		else if(_wanted >= 40000 && _wanted < 45000 ) 			_grade = 5;
		else if(_wanted >= 45000 && _wanted < 50000 ) 			_grade = 6;
		else if(_wanted >= 50000 && _wanted < 60000 ) 			_grade = 7;
		else if(_wanted >= 60000 )               				_grade = 8;
		else													_grade = 1;
		
		return _grade;
	}
}
