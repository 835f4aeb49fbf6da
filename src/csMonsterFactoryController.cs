/*
 * Spawns monster objects from the MonsterBase or BoxMonsterBase prefab under the play controller's
 * game field, places them by a position type, and keeps every spawned monster in
 * mActiveMonsterContainer. DestMonster removes a dead monster from that list. It tells
 * csStageController the stage is cleared when a boss, a box monster or the last wanted or
 * boss-mode monster dies, or when the field empties after enough play time. ReleaseAllMonster
 * destroys everything still in the list.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class csMonsterFactoryController : MonoBehaviour
{
	private int mMonsterMaxCount = 5;
	
	/// <summary>
	/// Every monster spawned by the Create methods, in spawn order; DestMonster and
	/// ReleaseAllMonster remove from it.
	/// </summary>
	public List<GameObject> mActiveMonsterContainer = new List<GameObject>();
	
	/// <summary>
	/// The first four values place spawns in CreateMonster; the four WantedSlot values pick fixed x
	/// positions in CreateWantedMonster.
	/// </summary>
	public enum CreatePosType
	{
		CreatePosType_SideRand = 0,
		CreatePosType_SideLeft,
		CreatePosType_SideRight,
		CreatePosType_FallenRand,
		
		CreatePosType_WantedSlot_1,
		CreatePosType_WantedSlot_2,
		CreatePosType_WantedSlot_3,
		CreatePosType_WantedSlot_4,
	}
	
	public int TestMonster = 0;
	
	/// <summary>
	/// Cached on first call from the component on the GameController object.
	/// </summary>
	public static csMonsterFactoryController _instance = null;
	public static csMonsterFactoryController GetMonsterFactoryController()
	{
		if( _instance == null )
		{
			GameObject go = GameObject.Find("GameController");
			_instance = go.GetComponent<csMonsterFactoryController>();
		}
		
		return _instance;
	}
	
	//DestroyCall
	void Destory()
	{
		_instance = null;
	}

	void Start()
	{
	}
	
	void Creater()
	{	
	}
	
	void Update()
	{
	}
	
	public GameObject CreateMonster(string _monsterKey, string _monsterLv, CreatePosType _posType, csMonsterBase.MonsterType _currentType = csMonsterBase.MonsterType.MonsterType_Normal, bool _isTuto = false)
	{
		// At 20 or more live monsters, normal monsters are refused with null; bosses and other
		// types still spawn, so the list can grow past 20.
		if(mActiveMonsterContainer.Count >= 20)
		{
			if(_currentType == csMonsterBase.MonsterType.MonsterType_Normal)
				return null;
		}
		
		GameObject addMonsterObject = csGameObjectManager.GetInstance().GetGameObjectFromPrefabString( "MonsterBase", "/new_char");
		// Kept inactive while it is parented and placed, then activated before InitInfo.
		addMonsterObject.SetActive(false);
		
		csPlayGameController kPlayController = csPlayGameController.GetGameController();
		
		addMonsterObject.transform.parent = kPlayController.mGameFieldObject.transform;
		
		float xPos = 0;
		float yPos = 0;
		
		if(_posType == CreatePosType.CreatePosType_SideRand)
		{
			// Range(10, 10) returns 10, so this picks x = 10 or x = -10 with even odds.
			if(UnityEngine.Random.Range(0,2) == 0)
				xPos = UnityEngine.Random.Range(10.0f, 10.0f);
			else
				xPos = UnityEngine.Random.Range(-10.0f, -10.0f);
		}
		else if(_posType == CreatePosType.CreatePosType_SideLeft)
		{
			xPos = -10.0f;
		}
		else if(_posType == CreatePosType.CreatePosType_SideRight)
		{
			xPos = 10.0f;
		}
		else if(_posType == CreatePosType.CreatePosType_FallenRand)
		{
			// Range(0, 2) yields 0 or 1; x is 2 to 10 on either side, and y = 3 starts the monster
			// above the ground.
			if(UnityEngine.Random.Range(0,2) != 1)
				xPos = UnityEngine.Random.Range(2.0f, 10.0f);
			else
				xPos = UnityEngine.Random.Range(2.0f, 10.0f) * -1;
			
			yPos = 3.0f;
		}
		else if(_currentType == csMonsterBase.MonsterType.MonsterType_Tutorial)
		{
			xPos = 5.0f;
		}
		
		addMonsterObject.transform.localPosition = new Vector3(xPos,yPos,0);
		
		mActiveMonsterContainer.Add(addMonsterObject);
		
		csMonsterBase kNewBase = addMonsterObject.GetComponent<csMonsterBase>();
		
		addMonsterObject.SetActive(true);
		
		kNewBase.InitInfo( _monsterKey, _monsterLv, _currentType );
		
		return addMonsterObject;
	}
	
	/// <summary>
	/// Forwards with the boss type; because that type is not normal, the 20-monster cap in
	/// CreateMonster does not stop it.
	/// </summary>
	public GameObject CreateBossMonster(string _monsterKey, string _monsterLv, CreatePosType _posType, csMonsterBase.MonsterType _currentType = csMonsterBase.MonsterType.MonsterType_Boss)
	{
		return CreateMonster(_monsterKey, _monsterLv, _posType, _currentType);
	}
	
	public GameObject CreateWantedMonster(string _monsterKey, string _monsterLv, CreatePosType _posType, csMonsterBase.MonsterType _currentType = csMonsterBase.MonsterType.MonsterType_WantedMonster)
	{
		// No cap and no inactive phase here; the object is added and initialised while active.
		GameObject addMonsterObject = csGameObjectManager.GetInstance().GetGameObjectFromPrefabString( "MonsterBase", "/new_char");
		
		csPlayGameController kPlayController = csPlayGameController.GetGameController();
		
		addMonsterObject.transform.parent = kPlayController.mGameFieldObject.transform;
		
		float xPos = 0;
		
		// Slots 1 to 4 sit at x = 6, 7.5, 9 and 11; any other position type gives x = 0.
		if(_posType == CreatePosType.CreatePosType_WantedSlot_1)
		{
			xPos = 6.0f;
		}
		else if(_posType == CreatePosType.CreatePosType_WantedSlot_2)
		{
			xPos = 7.5f;
		}
		else if(_posType == CreatePosType.CreatePosType_WantedSlot_3)
		{
			xPos = 9.0f;
		}
		else if(_posType == CreatePosType.CreatePosType_WantedSlot_4)
		{
			xPos = 11.0f;
		}
		
		addMonsterObject.transform.localPosition = new Vector3(xPos, 0.0f, 0);
		
		mActiveMonsterContainer.Add(addMonsterObject);
		
		csMonsterBase kNewBase = addMonsterObject.GetComponent<csMonsterBase>();
		
		kNewBase.InitInfo( _monsterKey, _monsterLv, _currentType );
		
		return addMonsterObject;
	}
	
	public GameObject CreateBoxMonster(csMonsterBase.MonsterType _currentType = csMonsterBase.MonsterType.MonsterType_BoxMonster)
	{
		// The selected stage's STAGE value picks the box dungeon table row that InitInfo receives.
		Dictionary<string, string> stageInfo = csStageController.GetSelectMap();
		string mapKey = stageInfo["STAGE"];
		
		Dictionary<string, string> kBoxTableInfo = csTableManager.GetInstance().GetTableDataDic( csTableManager.TABLEKEY.TABLEKEY_BoxDungeon, mapKey );
		
		GameObject addMonsterObject = csGameObjectManager.GetInstance().GetGameObjectFromPrefabString( "BoxMonsterBase", "/new_char");
		addMonsterObject.SetActive(false);
		
		csPlayGameController kPlayController = csPlayGameController.GetGameController();
		
		addMonsterObject.transform.parent = kPlayController.mGameFieldObject.transform;
		
		float xPos = 0;
		float yPos = 0;

		// Box monsters always spawn at the field origin.
		addMonsterObject.transform.localPosition = new Vector3(xPos,yPos,0);
		
		mActiveMonsterContainer.Add(addMonsterObject);
		
		csMonsterBase kNewBase = addMonsterObject.GetComponent<csMonsterBase>();
		
		addMonsterObject.SetActive(true);
		
		kNewBase.InitInfo( kBoxTableInfo, csMonsterBase.MonsterType.MonsterType_BoxMonster);
		
		return addMonsterObject;
	}
	
	/// <summary>
	/// Does not destroy the object; it only updates the list and the stage. More than one check can
	/// fire in one call: a boss that is the last monster after 365 of play time reports the clear
	/// twice.
	/// </summary>
	public void DestMonster(GameObject _monsterObject)
	{
		csMonsterBase kNewBase = _monsterObject.GetComponent<csMonsterBase>();
		// The boss check runs before the monster is removed from the list.
		if(kNewBase.GetMonsterType() == csMonsterBase.MonsterType.MonsterType_Boss)
		{
			csStageController.GetInstance().ListenerStageEND(csStageController.StageState.StageState_FinishClear);
		}
		
		if(mActiveMonsterContainer.Contains(_monsterObject))
		{
			mActiveMonsterContainer.Remove(_monsterObject);
		}
		
		if(kNewBase.GetMonsterType() == csMonsterBase.MonsterType.MonsterType_WantedMonster
			|| kNewBase.GetMonsterType() == csMonsterBase.MonsterType.MonsterType_BossModeMonster)
		{
			// Counted after removal, so the last wanted or boss-mode monster to die ends the
			// stage.
			if(mActiveMonsterContainer.Count == 0)
			{
				csStageController.GetInstance().ListenerStageEND(csStageController.StageState.StageState_FinishClear);
			}
		}
		
		if(kNewBase.GetMonsterType() == csMonsterBase.MonsterType.MonsterType_BoxMonster)
		{
			csStageController.GetInstance().ListenerStageEND(csStageController.StageState.StageState_FinishClear);
		}
		
		if(mActiveMonsterContainer.Count == 0)
		{
			int playTime = csStageController.GetInstance().GetPlayTime();
			// When the field is empty and play time is at least 365, the stage ends as cleared
			// whatever the monster type.
			if(playTime >= 365)
			{
				csStageController.GetInstance().ListenerStageEND(csStageController.StageState.StageState_FinishClear);
			}
		}
	}
	
	public List<GameObject> GetMonsterList()
	{
		// Returns the live list, not a copy, so callers that change it change the factory's
		// tracking.
		return mActiveMonsterContainer;
	}
	
	public void ReleaseAllMonster()
	{
		List<GameObject> removeObject = new List<GameObject>();
		while(mActiveMonsterContainer.Count > 0)
		{
			GameObject _monsterObject = mActiveMonsterContainer[0];
			
			// Each monster's HP bar item is reset before the object is destroyed; removing index 0
			// on each pass empties the list.
			_monsterObject.GetComponent<csMonsterBase>().mHpProgress.RestItem();
			
			mActiveMonsterContainer.RemoveAt(0);
			Destroy(_monsterObject);
		}
	}
}
