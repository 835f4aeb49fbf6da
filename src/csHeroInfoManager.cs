/*
 * Manages the player's hero roster, per-hero progress and team slots as entries in the
 * csPlayerSecure store, with fixed data from the csTableManager hero, skill and experience tables.
 * Owned heroes sit in two JSON string lists, main (Hero_56 to Hero_62) and party. Each hero has a
 * HeroInfo_<key> object of string fields that the helpers read, change and write back whole.
 * Random recruitment runs RandomHeroAdd and then AddHeroCount, which adds a new hero or a
 * duplicate copy; the result comes back through mHeroGetState. AddHero_ExpValue turns cumulative
 * experience into levels and points.
 */
using UnityEngine;
using System.Collections.Generic;
using Valvivel.JSON;

public class csHeroInfoManager
{

	/// <summary>
	/// Result slot for the random recruitment path. AddHeroCount clears it to empty, and
	/// RandomHeroKeyList sets it to the granted hero key or to "NULL_" plus the grade when every
	/// candidate was refused. RandomHeroAdd then returns it. Being static, it holds only the latest
	/// outcome.
	/// </summary>
	public static string mHeroGetState = string.Empty;

	/// <summary>
	/// Returns the owned hero keys from the main or party list, in stored order. Non-string entries
	/// are skipped, and a missing list gives an empty result. A non-empty _type keeps only heroes
	/// whose hero-table equip_type equals it.
	/// </summary>
	public static List<string> GetEnableHeroKeyList(bool _isMain, string _type = "")
	{
		string _tag = "PartyHeroKeyList";
		if(_isMain)
		{
		   _tag = "MainHeroKeyList";	
		}
		JSONObject _JSon = csPlayerSecure.GetInstance().GetJsonObject(_tag);
		List<string> _returnValue = new List<string>();
		if( _JSon != null && _JSon.list != null )
		{
			for(int i=0; i< _JSon.list.Count; i++)
			{
				JSONObject _Json = _JSon.list[i];
				if( _Json.IsString )
				{
					if(_type == string.Empty)
					{
						_returnValue.Add(_Json.str);
					}
					else
					{
						string _type_value = csTableManager.GetInstance().GetTableDataValue(csTableManager.TABLEKEY.TABLEKEY_Hero, _Json.str,"equip_type");
						if(_type_value == _type)
						{
							_returnValue.Add(_Json.str);
						}
					}
				}
			}
		}
		return _returnValue;
	}
	
	

	/// <summary>
	/// True when the party list holds at least five heroes. The count is bumped by one before the
	/// compare, so five party heroes give 6 and pass, while four give 5 and fail.
	/// </summary>
	public static bool PvpPlayState()
	{
		string _tag = "PartyHeroKeyList";
		JSONObject _JSon = csPlayerSecure.GetInstance().GetJsonObject(_tag);
		int _count = _JSon.list.Count + 1;
		if( _count >= 6 )
		{
			return true;
		}
		return false;
	}
	
	/// <summary>
	/// Replaces the stored main or party list with _keyList as a JSON array of strings, keeping its
	/// order and any duplicates.
	/// </summary>
	public static void SetEnableHeroKeyList(bool _isMain, List<string> _keyList)
	{
		string _tag = "PartyHeroKeyList";

		if(_isMain == true)
		{
		   _tag = "MainHeroKeyList";	
		}
		
		if(_isMain == true)
		{
			Debug.Log("MainKeyList = " + _keyList);
		}
		
		JSONObject _JSon = new JSONObject();
		for(int i=0; i< _keyList.Count; i++)
		{
			_JSon.Add(_keyList[i]);
		}
		csPlayerSecure.GetInstance().SetJsonObject(_tag, _JSon);
	}
	

	
	/// <summary>
	/// Copies every field of the stored HeroInfo_&lt;key&gt; object into a new dictionary of string
	/// values. Returns null when the hero has no stored object, which HeroInfoToHeroKeyList relies
	/// on to tell owned heroes apart.
	/// </summary>
	public static Dictionary<string, string> GetHeroInfo(string _heroKey)
	{
		JSONObject _JHero =  csPlayerSecure.GetInstance().GetJsonObject("HeroInfo_"+_heroKey);
		if(_JHero != null)
		{
			Dictionary<string, string> _returnValue = new Dictionary<string, string>();
			foreach(string _jKeys in _JHero.keys)
			{
				if(_JHero.HasField(_jKeys) == true)
				{
					_returnValue.Add(_jKeys, _JHero.GetField(_jKeys).str);
				}	
			}
			return _returnValue;
		}
		return null;
	}

     
	
	/// <summary>
	/// Performs the same copy as GetHeroInfo, then does one lookup. An unknown hero and a field
	/// that is not stored both yield an empty string.
	/// </summary>
	public static string GetHeroInfoValue(string _heroKey, string _infoKey)
	{
		JSONObject _JHero =  csPlayerSecure.GetInstance().GetJsonObject("HeroInfo_"+_heroKey);
		if(_JHero != null)
		{
			Dictionary<string, string> _returnValue = new Dictionary<string, string>();
			foreach(string _jKeys in _JHero.keys)
			{
				if(_JHero.HasField(_jKeys) == true)
				{
					_returnValue.Add(_jKeys, _JHero.GetField(_jKeys).str);
				}	
			}
			
			if(_returnValue.ContainsKey(_infoKey) == true)
			{
				return _returnValue[_infoKey];
			}
			else
			{
				return string.Empty;
			}
		}
		return string.Empty;
	}		
	
	/// <summary>
	/// Draws one hero for recruitment. Heroes are filtered by _type ("All", "Main" or "Party" via
	/// MainHeroCheck; any other value selects none) and by the inclusive grade range _grade to
	/// _grade1, then sorted into one list per grade. EX heroes qualify only if they are already in
	/// the owned main list. A grade is picked with _per, and a hero of that grade is granted
	/// through AddHeroCount. Returns the granted key, or "NULL_" plus the grade when nothing could
	/// be granted.
	/// </summary>
	public static string RandomHeroAdd(string _type, string _grade, string _grade1, string[] _per)
	{
		Dictionary<string, Dictionary<string, string>> _hero_table = csTableManager.GetInstance().GetTableDataDic(csTableManager.TABLEKEY.TABLEKEY_Hero);
		
		
		List<string> _normalHero_key = new List<string>();
		List<string> _rareHero_key = new List<string>();
		List<string> _epicHero_key = new List<string>();
		List<string> _lengHero_key = new List<string>();
		List<string> _eXHero_key = new List<string>();
		
		
		// An unknown grade name converts to 0, the same as NORMAL, so it widens or narrows the
		// range accordingly.
		int n_grade = GradeConverterInt(_grade);
		int n_grade1 = GradeConverterInt(_grade1);
		
		List<string> _enableHeroKeyList = GetEnableHeroKeyList(true);
		foreach(string _herokey in _hero_table.Keys)
		{
			bool _classState = false;
			string _key_grade = csTableManager.GetInstance().GetTableDataValue(csTableManager.TABLEKEY.TABLEKEY_Hero, _herokey, "grade");
			int _grade_int = GradeConverterInt(_key_grade);
			if(_type == "All")
			{
			  _classState = true;	
			}
			else if(_type == "Main")
			{
				_classState = MainHeroCheck(_herokey);
				
			}
			else if(_type == "Party")
			{
				_classState = !MainHeroCheck(_herokey);
			}

			if(_classState && _grade_int >= n_grade && _grade_int <= n_grade1 )
			{
				if(_key_grade == "NORMAL")
				{
					_normalHero_key.Add(_herokey);
				}
				else if(_key_grade == "RARE")
				{
					_rareHero_key.Add(_herokey);
				}
				else if(_key_grade == "EPIC")
				{
					_epicHero_key.Add(_herokey);
				}
				else if(_key_grade == "LEGEND")
				{
					_lengHero_key.Add(_herokey);
				}
				else if(_key_grade == "EX")
				{
					if(_enableHeroKeyList.Contains(_herokey) == true)
					{
				        _eXHero_key.Add(_herokey);
					}
				}
			}
		}
		
		// _per holds cumulative upper bounds for the 0 to 99 roll, one per grade from NORMAL to
		// EX. With {50,80,95,99,100}, rolls 0-49 pick NORMAL, 50-79 RARE, 80-94 EPIC, 95-98 LEGEND
		// and 99 EX. A roll at or above _per[4] leaves the list empty and the grade name blank.
		int n_random = Random.Range(0, 100);
		
		string temp_heroKey = string.Empty;
		
		List<string> _key_list = new List<string>();
		if(n_random < int.Parse(_per[0]))
		{
			_key_list = _normalHero_key;
			temp_heroKey = "NORMAL";
		}		
		else if(n_random >= int.Parse(_per[0]) && n_random < int.Parse(_per[1]))
		{
			_key_list = _rareHero_key;
			temp_heroKey = "RARE";
		}
		else if(n_random >= int.Parse(_per[1]) && n_random < int.Parse(_per[2]))
		{
			_key_list = _epicHero_key;
			temp_heroKey = "EPIC";
		}
		else if(n_random >= int.Parse(_per[2]) && n_random < int.Parse(_per[3]))
		{
			_key_list = _lengHero_key;
			temp_heroKey = "LEGEND";
		}
		else if(n_random >= int.Parse(_per[3]) && n_random < int.Parse(_per[4]))
		{
			_key_list = _eXHero_key;
			temp_heroKey = "EX";
		}
		
		// An empty grade list still goes through RandomHeroKeyList, so mHeroGetState is set to the
		// NULL_ marker for that grade.
		if(_key_list.Count == 0)
		{
			RandomHeroKeyList(_key_list, temp_heroKey);
			return mHeroGetState;
		}
		
		int _random = Random.Range(0, _key_list.Count);
		string _heroKey = _key_list[_random];
		
		// If AddHeroCount refuses the pick because the hero's copy total is full, the hero is
		// removed from the local grade list and RandomHeroKeyList retries among the rest.
		bool _RandomState = AddHeroCount(_heroKey, MainHeroCheck(_heroKey),1);
		if(_RandomState == true)
		{
			return _heroKey;
		}
		
		_key_list.Remove(_heroKey);
		RandomHeroKeyList(_key_list, temp_heroKey);
		return mHeroGetState;
	}
		
	/// <summary>
	/// Recursively picks random heroes from _herokey, removing each one that is refused, until
	/// AddHeroCount accepts one or the list is empty. The outcome is left in mHeroGetState rather
	/// than returned.
	/// </summary>
	private static void RandomHeroKeyList(List<string> _herokey, string _grade)
	{
		if(_herokey.Count > 0){
		int _random = Random.Range(0, _herokey.Count);
		string _heroKey = _herokey[_random];
		bool _RandomState = AddHeroCount(_heroKey, MainHeroCheck(_heroKey),1);
			if(_RandomState == true)
			{
				mHeroGetState = _heroKey;
				return;
			}
			_herokey.Remove(_heroKey);
			RandomHeroKeyList(_herokey, _grade);
		}
		else
		{
			mHeroGetState = "NULL_" + _grade;
			return;
		}
	}
	
	
	
	/// <summary>
	/// Ranks grades for range checks: NORMAL 0, RARE 1, EPIC 2, LEGEND 3, EX 4. Any other string
	/// also ranks 0.
	/// </summary>
	private static int GradeConverterInt(string _grade)
	{
		if(_grade == "NORMAL")
		{
			return 0;
		}
		else if(_grade == "RARE")
		{
			return 1;
		}
		else if(_grade == "EPIC")
		{
			return 2;
		}
		else if(_grade == "LEGEND")
		{
			return 3;
		}
		else if(_grade == "EX")
		{
			return 4;
		}
		
		return 0;
	}
	



	
	/// <summary>
	/// Main heroes are exactly the seven keys Hero_56 to Hero_62, and every other key counts as a
	/// party hero. AddHeroCount and HeroInfoToHeroKeyList use the same numeric range.
	/// </summary>
	public static bool MainHeroCheck(string _key)
	{
		if(_key == "Hero_56" || _key == "Hero_57" || _key == "Hero_58" || _key == "Hero_59" || _key == "Hero_60" || _key == "Hero_61" || _key == "Hero_62")
		{
			return true;
		}
		return false;
	}
	
	
	/// <summary>
	/// Grants _count copies of a hero and returns whether they were accepted; the _isMain argument
	/// is ignored and recomputed from the key. A hero not yet owned gets a fresh
	/// HeroInfo_&lt;key&gt; object at level 1 with one skill point and joins its owned list. Copies
	/// beyond the first go to the &lt;key&gt;_COUNT item. For an owned hero, all _count copies go
	/// to that item, unless the cap below is reached. Each accepted call adds 1 to
	/// achievement_2_07.
	/// </summary>
	public static bool AddHeroCount(string _heroKey, bool _isMain = false, int _count = 1)
	{
		// Cleared on every call, so any earlier random-path result is discarded whenever a hero is
		// granted by any route.
		mHeroGetState = string.Empty;
		_isMain = MainHeroCheck(_heroKey);
		List<string> _heroKeys = csHeroInfoManager.GetEnableHeroKeyList(_isMain);
		
		if(_heroKeys.Contains(_heroKey) == false)
		{
			string _key = "HeroInfo_"+_heroKey;
			JSONObject _jheroinfo = new JSONObject();
			_jheroinfo.AddField("KEY", _heroKey);
			_jheroinfo.AddField("LEV", "1");
			_jheroinfo.AddField("ReinforceLEV", "0");
			_jheroinfo.AddField("SuperReinforceLEV", "0");
			_jheroinfo.AddField("HeroEXP","0");
			_jheroinfo.AddField("StatPoint","0");
			_jheroinfo.AddField("CURRENT_EXP","0");
			_jheroinfo.AddField("SkillPoint","1");
			csPlayerSecure.GetInstance().SetJsonObject(_key, _jheroinfo);
			_heroKeys.Add(_heroKey);			
			csHeroInfoManager.SetEnableHeroKeyList(_isMain,_heroKeys);
			
			if(_count > 1)
			{
				_count--;
				csCashItemInfoManager.GetInstance().AddItemCount(_heroKey+"_COUNT", _count);
			}
			
			if(csNewIconController.GetNewIconController())
			{
				csNewIconController.GetNewIconController().HeroNewIconState(true);
			}
			
			// The slot index is the number after the underscore. Hero_58 gives 58 and is placed in
			// main slot 2 (Current_HERO_Slot_2); numbers 56 to 62 fill slots 0 to 6.
			int _slot_index = int.Parse(_heroKey.Split('_')[1]);
			
			if( _slot_index >= 56 && _slot_index <= 62 )
			{
				int _sIndex = _slot_index - 56;
				csPlayerSecure.GetInstance().SetString("Current_HERO_Slot_"+_sIndex.ToString(), _heroKey);
			}
			
		}
		else
		{
			// The cap total is stored copies, plus the triangular sum 1+2+...+ReinforceLEV, plus
			// _count, and it must stay below 55. Example: 10 copies, reinforce level 3 (adds 6)
			// and _count 1 give 17, so the copy is added. A total of 55 returns false and changes
			// nothing.
			int ownCount = csCashItemInfoManager.GetInstance().GetItemCountInt(_heroKey+"_COUNT");
			int _reinLev = int.Parse(csHeroInfoManager.GetHeroInfoValue(_heroKey, "ReinforceLEV"));
			for(int i = 1; i <= _reinLev; i++)
			{
				ownCount = ownCount + i;
			}
			ownCount = ownCount + _count;
			if(ownCount < 55)
			{
			   csCashItemInfoManager.GetInstance().AddItemCount(_heroKey+"_COUNT", _count);
			}
			else
			{
			   return false;
			}
            
		}
		
		
		csAchieveManager.AddAchieveValue("achievement_2_07", 1);
		return true;
	}

	/// <summary>
	/// Overwrites the whole HeroInfo_&lt;key&gt; object with the dictionary, so fields left out of
	/// _info are dropped from storage.
	/// </summary>
	public static void SetHeroInfo(string _heroKey, Dictionary<string,string> _info)
	{
		JSONObject _heroinfo = new JSONObject();
		foreach(string _key in _info.Keys)
		{
			_heroinfo.SetField(_key, _info[_key]);
		}
		csPlayerSecure.GetInstance().SetJsonObject("HeroInfo_"+_heroKey, _heroinfo);
	}
	
	
	/// <summary>
	/// Does a read-modify-write of one numeric field through GetHeroInfo and SetHeroInfo, starting
	/// a missing field at _addValue. The hero must already have stored info, and the existing value
	/// must parse as an integer.
	/// </summary>
	public static void AddValueHeroInfo(string _heroKey, string _key, int _addValue)
	{
		Dictionary<string,string> _heroinfo = GetHeroInfo(_heroKey);
		string _value = string.Empty;
		
		if(_heroinfo.ContainsKey(_key))
		{
			_value =_heroinfo[_key];
			_heroinfo[_key] = (int.Parse(_value) + _addValue).ToString();
		}
		else
		{
			_heroinfo[_key] = _addValue.ToString();
		}

		SetHeroInfo(_heroKey, _heroinfo);		
	}
	
	
	/// <summary>
	/// Works like AddValueHeroInfo but subtracts, clamping at zero, so 3 minus 5 stores 0. A
	/// missing field is created as 0.
	/// </summary>
	public static void SubValueHeroInfo(string _heroKey, string _key, int _subValue = 1)
	{
		Dictionary<string,string> _heroinfo = GetHeroInfo(_heroKey);
		string _value = string.Empty;
		
		if(_heroinfo.ContainsKey(_key))
		{
			_value =_heroinfo[_key];
			int _subResult = int.Parse(_value) - _subValue;
			if(_subResult < 0 )
			{
				_subResult = 0;
			}
			_heroinfo[_key] = _subResult.ToString();
		}
		else
		{
			_heroinfo[_key] = "0";
		}

		SetHeroInfo(_heroKey, _heroinfo);
	}
	
	public static void SetValueHeroInfo(string _herokey, string _key, string _value)
	{
		
	}
	
	/// <summary>
	/// Returns the hero's row of the hero table (grade, max_lv, skill keys and so on), or null for
	/// an unknown key.
	/// </summary>
	public static Dictionary<string, string> GetHeroInfo_Table(string _heroKey)
	{
		Dictionary<string, Dictionary<string, string>> _heroTable = csTableManager.GetInstance().GetTableDataDic(csTableManager.TABLEKEY.TABLEKEY_Hero);
		
		if( _heroTable.ContainsKey(_heroKey) == true )
		{
			return _heroTable[_heroKey];
		}
		
		return null;
	}
	
	
	public List<Dictionary<string,string>> GetEquipedItemKeyListAll(string _heroKey)
	{
		return null;
	}
	
	/// <summary>
	/// Reads main slot _slot (0 to 6). A null read becomes an empty string, so callers can compare
	/// it without null checks.
	/// </summary>
	public static string GetKeyFromHeroSlot(int _slot)
	{
		string _returnValue = csPlayerSecure.GetInstance().GetString("Current_HERO_Slot_"+_slot);
		if(_returnValue == null)
		{
			_returnValue = string.Empty;
			
		}
		
		return _returnValue;
	}
	
	/// <summary>
	/// Finds which of the seven main slots holds _key, or returns -1 when none does.
	/// </summary>
	public static int GetHeroSlotIndex(string _key)
	{
		for(int i = 0; i < 7; i++)
		{
			string _d_key = GetKeyFromHeroSlot(i);
			if(_d_key.Equals(_key))
			{
				return i;
			}
		}
		
		return -1;
	}
	
	/// <summary>
	/// Runs the same search over slots 0 to 6 of a party team's slot entries.
	/// </summary>
	public static int GetHeroSlotIndex(int _team, string _key)
	{
		for(int i = 0; i < 7; i++)
		{
			string _d_key = GetKeyFromPartyHeroSlot(_team,i);
			if(_d_key.Equals(_key))
			{
				return i;
			}
		}
		
		return -1;
	}
	public static void SetKeyHeroSlot(string _slot, string _heroKey)
	{
		csPlayerSecure.GetInstance().SetString("Current_HERO_Slot_"+_slot, _heroKey);
	}
	
	/// <summary>
	/// The team index is stored as a string; GetCurrentSelectTeam parses it back and treats an
	/// unset value as team 0.
	/// </summary>
	public static void SetCurrentSeletTeam(string _team)
	{
		csPlayerSecure.GetInstance().SetString("Current_PartyHERO_Team_Index", _team);
	}
	
	public static int GetCurrentSelectTeam()
	{
		string _getSelectTeam_s = csPlayerSecure.GetInstance().GetString("Current_PartyHERO_Team_Index");
		if(_getSelectTeam_s == string.Empty)
		{
			_getSelectTeam_s = "0";
		}
		int _getSelectedTeam = int.Parse(_getSelectTeam_s);
		return _getSelectedTeam;
	}
	
	public static string GetKeyFromPartyHeroSlot(int _team, int _slot)
	{
		string _returnValue = csPlayerSecure.GetInstance().GetString("Current_PartyHERO_Team_"+_team + "_Slot_" + _slot);
		if(_returnValue == null)
		{
			_returnValue = string.Empty;
			
		}
		return _returnValue;
	}
	
	/// <summary>
	/// Reads slots of team 10, the same entries as GetKeyFromPartyHeroSlot(10, _slot).
	/// </summary>
	public static string GetKeyFromBossPartyHeroSlot(int _slot)
	{
		 string _returnValue = csPlayerSecure.GetInstance().GetString("Current_PartyHERO_Team_10_Slot_" + _slot);
		if(_returnValue == null)
		{
			_returnValue = string.Empty;
			
		}
		return _returnValue;
	}
	
	public static void SetKeyPartyHeroSlot(int _team, int _slot, string _heroKey)
	{
		csPlayerSecure.GetInstance().SetString("Current_PartyHERO_Team_"+_team + "_Slot_" + _slot, _heroKey);
	}
	
	/// <summary>
	/// Puts _heroKey into the lowest empty slot of the team and returns that slot index, or a
	/// negative code. -1 means the first 3 slots (6 with _pvp) are all filled, -2 means the hero is
	/// already in them, -20 means the PvP rule below refuses, and -30 means a main hero is already
	/// placed. Codes -1 and -2 also show a system popup.
	/// </summary>
	public static int SetKeyPartyHeroSlot(int _team,string _heroKey, bool _pvp = false)
	{
		// 10 is a sentinel above any real slot, meaning no empty slot has been seen yet; the
		// lowest empty index replaces it.
		int _s_index = 10;

		
		int _max_slot_count = 3;
		
		if(_pvp == true)
		{
			_max_slot_count = 6;
		}
		
		

		for(int i=0; i<_max_slot_count; i++)
		{
			
			
			string _charkey = csPlayerSecure.GetInstance().GetString("Current_PartyHERO_Team_"+_team + "_Slot_" + i);
			
			
			if(_charkey == string.Empty)
			{
				if(_s_index > i)
				{
					_s_index = i;
				} 
			}
			else
			{
				// A duplicate overrides any empty slot already found and stops the scan.
				if(_charkey == _heroKey)
				{
					_s_index = -2;
					break;
				}
			}
					

		}
		
		if(_s_index == 10)
		{
			_s_index = -1;
		}
		
		if(_s_index > -1)
		{
			bool _set_state = true;
			bool _playerMain = false;
			// For PvP placements into slots 0 to 3, the first three entries of team 20 are
			// checked. The slot is allowed if any of them is empty or holds a main hero; otherwise
			// it is allowed only when the hero being placed is itself main. Example: three party
			// heroes in team 20 slots 0 to 2 make a party hero get -20.
			if(_pvp == true)
			{
				if(_s_index == 0 || _s_index == 1 || _s_index == 2 || _s_index == 3)
				{ 
					_set_state = false;
					List<string> _keyList = GetKeyFromBattleHeroKey(20);

					for(int i=0; i<3; i++)
					{
						if(_keyList[i] == string.Empty)
						{
							_set_state = true;
						}
						bool _bossCheck = MainHeroCheck(_keyList[i]);
						if(_bossCheck == true)
						{
							_set_state = true;
							_playerMain = true;
						}
					}
					
					if(_set_state == false && _playerMain == false)
					{
						_set_state = MainHeroCheck(_heroKey);
					}
						
				}
			}
			
			if(_set_state == true)
			{
				// Only one main hero may sit in team 20. Placing a main hero returns -30 when any
				// of team 20's six slots already holds one, whatever _team is.
				if(MainHeroCheck(_heroKey) == true)
				{
				   if(_playerMain == true)
				   {
					   return -30;
				   }
				   
				   List<string> _keyList = GetKeyFromBattleHeroKey(20);
				   for(int i=0; i<_keyList.Count; i++)
				   {
					   if(MainHeroCheck(_keyList[i]) == true)
					   {
						   return -30;
					   }
				   }
				}
				
				csPlayerSecure.GetInstance().SetString("Current_PartyHERO_Team_"+_team + "_Slot_" + _s_index, _heroKey);
				return _s_index;
			}
			else
			{
				return -20;
			}
				
		}
		else
		{
			if(_s_index == -2)
			{
				csPopupController.GetPopupController().ShowSystemPopup(LO.UILabelString("Text730"));
				return _s_index;
			}
			
			csPopupController.GetPopupController().ShowSystemPopup(LO.UILabelString("Text731"));
			return _s_index;
		}
	}
	
	/// <summary>
	/// Clears a slot by writing an empty string, which the slot scan treats as free.
	/// </summary>
	public static void RemovePartyHeroSlot(int _team, int _slot)
	{
		csPlayerSecure.GetInstance().SetString("Current_PartyHERO_Team_"+_team + "_Slot_" + _slot, string.Empty);
	}
	
	/// <summary>
	/// Writes the Y flag only when the entry is unset, so an existing value is kept.
	/// </summary>
	public static void CheckUpdateSetting()
	{
		string _checkState = csPlayerSecure.GetInstance().GetString("Check_Hero_Version");
		if(_checkState == string.Empty)
		{
			csPlayerSecure.GetInstance().SetString("Check_Hero_Version", "Y");
		}
	}
		
	public static void SetSelectMainHeroSlot(int _slot)
	{
		csPlayerSecure.GetInstance().SetString("CURRENT_SELECTED_HERO_SLOT", _slot.ToString());
	}
	
	/// <summary>
	/// An unset value is stored as 0 on first read, so the default persists.
	/// </summary>
	public static int GetSeletecMainHeroSlot()
	{
		string _returnValue = csPlayerSecure.GetInstance().GetString("CURRENT_SELECTED_HERO_SLOT");
		if(_returnValue == string.Empty)
		{
			csPlayerSecure.GetInstance().SetString("CURRENT_SELECTED_HERO_SLOT", "0");
			return 0;
		}
		return int.Parse(_returnValue);
	}
	/// <summary>
	/// Resolves the selected main slot index to the hero key in that slot, which is empty when the
	/// slot is unset.
	/// </summary>
	public static string GetSelectedMainHeroKey()
	{
		int _getMainHeroSlot = GetSeletecMainHeroSlot();
		string _key = GetKeyFromHeroSlot(_getMainHeroSlot);
		
		return _key;
	}
	
	/// <summary>
	/// Builds the battle lineup for _team, or for the currently selected team when _team is below
	/// 0. Team 20 yields its six party slots only. Any other team yields the selected main hero
	/// followed by its three party slots, four entries in all. Empty slots appear as empty strings,
	/// so positions stay fixed.
	/// </summary>
	public static List<string> GetKeyFromBattleHeroKey(int _team = -1)
	{
		int _currentSelectPartyTeam = 0;
		
		if(_team > -1)
		{
		   _currentSelectPartyTeam = _team;
		}
		else
		{
		   _currentSelectPartyTeam = GetCurrentSelectTeam();
		}
		
		List<string> _returnValue = new List<string>();
		if(_currentSelectPartyTeam != 20)
		{
		  _returnValue.Add(GetSelectedMainHeroKey());
		}
		
		int _count = 3;
		
		if(_currentSelectPartyTeam == 20)
		{
			_count = 6;
		}
		
		for(int i = 0; i < _count; i++)
		{
			_returnValue.Add(GetKeyFromPartyHeroSlot(_currentSelectPartyTeam,i));

		}			
		
		return _returnValue;
	}
	
	public static BigInteger CalcHeroTotalDamage(BigInteger _powerAtt, BigInteger _weaponAtt)
	{
		return 0;
	}
	
	
	
	public static Dictionary<string, string> GetHeroAbility_Info(string _heroKey)
	{
		Dictionary<string, string> _basic_info = GetHeroInfo_Table(_heroKey);
		Dictionary<string, string> _hero_item_state = new Dictionary<string, string>();
			
		return _hero_item_state;
	}
	
	/// <summary>
	/// Gives the cost of raising a stat from _current by one: 1 plus one per full 20 already
	/// reached. Example: 19 costs 1, 20 costs 2 and 45 costs 3.
	/// </summary>
	public static int StatUpNeedPoint(int _current)
	{
		int _returnValue = _current;
		_returnValue = 1 + (_returnValue / 20);
		
		return _returnValue;
	}
	/// <summary>
	/// Gives the total points spent raising a stat from _basic to _current, equal to the sum of
	/// StatUpNeedPoint(v) for v from _basic to _current-1. Each side adds _current - 20*i for every
	/// band of 20: 45 gives 45+25+5 = 75 and 10 gives 10, so raising 10 to 45 costs 65.
	/// </summary>
	public static int StatUsedPoint(int _current, int _basic)
	{
		int _maxCount = _current / 20;
		_maxCount = _maxCount + 1;
		
		int _result = 0;
		for(int i=0; i< _maxCount; i++)
		{
		   _result = _result + (_current - (i * 20));
		}
		
		    _maxCount = _basic / 20;
			_maxCount = _maxCount + 1;
		
			int _subResult = 0;
			for(int i=0; i<_maxCount; i++)
			{
				_subResult = _subResult + (_basic - (i * 20));
			}

            _result = _result - _subResult;
		
		
		return _result;
	}
	
	/// <summary>
	/// True when the hero has an unspent stat point, or when some skill it has (table entry not
	/// "NULL") is below level 10 and its next cost fits the skill points. Levels come from the
	/// "&lt;skill&gt;_Info" fields of the hero info, and a skill without that field is skipped. The
	/// cost is pnt_value + level * pnt_inc_value, so 2, level 3 and 1 cost 5.
	/// </summary>
	public static bool UseStatPointCheck(string _hero, bool _main)
	{
		Dictionary<string,string> _heroInfo = GetHeroInfo(_hero);
		
		Dictionary<string, string> _heroTable = GetHeroInfo_Table(_hero);
				
		int _statPoint = int.Parse(_heroInfo["StatPoint"]);
		if(_statPoint >= 1)
		{
			return true;
		}
		
		int _skillPoint = int.Parse(_heroInfo["SkillPoint"]);
		
		List<string> _skillKeys = new List<string>();
		if(_heroTable["askill1"] != "NULL"){
			_skillKeys.Add("askill1_Info");
		}
		
		if(_heroTable["askill2"] != "NULL")
		{
			_skillKeys.Add("askill2_Info");
		}
		
		if(_heroTable["askill3"] != "NULL")
		{
			_skillKeys.Add("askill3_Info");
		}
		
		if(_heroTable["pskill1"] != "NULL")
		{
			_skillKeys.Add("pskill1_Info");
		}
		
		if(_heroTable["pskill2"] != "NULL")
		{
			_skillKeys.Add("pskill2_Info");
		}
		
		if(_heroTable["pskill3"] != "NULL")
		{
			_skillKeys.Add("pskill3_Info");
		}
		
		if(_heroTable["pskill4"] != "NULL")
		{
			_skillKeys.Add("pskill4_Info");
		}
		
		if(_heroTable["pskill5"] != "NULL")
		{
			_skillKeys.Add("pskill5_Info");
		}
		
		for(int i=0; i<_skillKeys.Count; i++)
		{
			if(_heroInfo.ContainsKey(_skillKeys[i]) == true)
			{
				int _useSkillPoint = int.Parse(_heroInfo[_skillKeys[i]]);
				if(_useSkillPoint < 10)
				{
					string _skillKeyValue = csTableManager.GetInstance().GetTableDataValue(csTableManager.TABLEKEY.TABLEKEY_Hero, _hero, _skillKeys[i].Replace("_Info", string.Empty));
					int _statPointCount = int.Parse(csTableManager.GetInstance().GetTableDataValue(csTableManager.TABLEKEY.TABLEKEY_Skill, _skillKeyValue, "pnt_value"));
					int _addValue = int.Parse(csTableManager.GetInstance().GetTableDataValue(csTableManager.TABLEKEY.TABLEKEY_Skill, _skillKeyValue, "pnt_inc_value"));
					_statPointCount = _statPointCount + (_useSkillPoint * _addValue);
					
					if(_statPointCount <= _skillPoint)
					{
						return true;
					}
				}
			}
		}
		
		return false;
	}
	
	/// <summary>
	/// Sums levels over owned main heroes, counting SuperMaxLevel instead of LEV when a hero has
	/// it. Heroes without a LEV field add nothing.
	/// </summary>
	public static int GetTotalMainHeroLev()
	{
		int _totalLev = 0;
		
		List<string> _heroKeyList = GetEnableHeroKeyList(true);
		for(int i = 0; i < _heroKeyList.Count; i++)
		{
			Dictionary<string,string> _heroInfo = GetHeroInfo(_heroKeyList[i]);
			if(_heroInfo.ContainsKey("LEV") == true)
			{
				if(_heroInfo.ContainsKey("SuperMaxLevel"))
				{
					_totalLev = _totalLev + int.Parse(_heroInfo["SuperMaxLevel"]);
				}
				else
				{
				   _totalLev = _totalLev + int.Parse(_heroInfo["LEV"]);
				}
				
			}
		}
		
		return _totalLev;
	}
	
	
	/// <summary>
	/// Adds _addExp to the hero's cumulative HeroEXP, works out the level reached, stores the
	/// result and returns level info. The info holds PREV_LEV, LEV, NEED_EXP_LEV_UP (the experience
	/// span of the current level, or MAX) and CURRENT_EXP (experience into that level). Returns
	/// null for an empty key or a missing experience row, storing nothing then.
	/// </summary>
	public static Dictionary<string, string> AddHero_ExpValue(string _heroKey, long _addExp)
	{
		if(_heroKey == string.Empty)
			return null;
		Dictionary<string, string> _levInfo = new Dictionary<string,string>();
		Dictionary<string, Dictionary<string, string>> _charEXP_Table = csTableManager.GetInstance().GetTableDataDic(csTableManager.TABLEKEY.TABLEKEY_CharEXP);
		
		if(_heroKey == "Hero_51")
		{
			Debug.Log("Hero_51");
		}
		Dictionary<string, string> _heroTable = GetHeroInfo_Table(_heroKey);
		string _groupKey = _heroTable["grade"];
		Dictionary<string, string> _heroInfo = GetHeroInfo(_heroKey);
		
		// The level cap is the table max_lv plus 5 per reinforce level, counting at most 10
		// reinforce levels. Example: max_lv 30 with ReinforceLEV 12 gives 30 + 10*5 = 80.
		int _maxLevel = int.Parse(_heroTable["max_lv"]);
		int _reinLev = int.Parse(_heroInfo["ReinforceLEV"]);
		if(_reinLev > 10)
		{
			_reinLev = 10;
		}
		_maxLevel = _maxLevel + (_reinLev * 5);
		
		// Experience rows are keyed by a grade prefix and a two-digit level, such as rare_lv_07.
		// Each row's accure_exp is the cumulative total needed to leave that level. An unknown
		// grade leaves the prefix empty.
		string _type = string.Empty;
		switch(_groupKey)
		{
		case "NORMAL":
			_type = "normal_lv_";
			break;
		case "RARE":
			_type = "rare_lv_";
			break;
		case "EPIC":
			_type = "epic_lv_";
			break;
		case "LEGEND":
			_type = "legend_lv_";
			break;
		case "EX":
			_type = "ex_lv_";
			break;
		}
		
		int _currentLev = int.Parse(_heroInfo["LEV"]);
		_levInfo["PREV_LEV"] = _currentLev.ToString();
		
		// A hero already at the cap returns MAX at once, and the added experience is not stored.
		if(_maxLevel == _currentLev)
		{
			_levInfo["LEV"] = _maxLevel.ToString();
			_levInfo["NEED_EXP_LEV_UP"] = "MAX";
			_levInfo["CURRENT_EXP"] = "0";
			
			return _levInfo;
		}
		
		
		long _maxExp = long.Parse(_heroInfo["HeroEXP"]);
		long _current_addExp = long.Parse(_heroInfo["HeroEXP"]) + _addExp;
		_heroInfo["HeroEXP"] = _current_addExp.ToString();
		
		int _reachLev = _currentLev;
		// Advances from the current level while the total meets each row's threshold. Example: a
		// RARE hero at level 3 with total 500, where rare_lv_03 is 400 and rare_lv_04 is 700,
		// stops at level 4.
		for(; _reachLev < _maxLevel; _reachLev++)
		{
			string _key = _type + _reachLev.ToString().PadLeft(2,'0');
			if(_charEXP_Table.ContainsKey(_key) == true)
			{
				long needExp = long.Parse(_charEXP_Table[_key]["accure_exp"] );
				if(_current_addExp < needExp)
				{
					break;
				}
			}
			else
			{
				return null;
			}
		}
		
		// At the cap, the stored total is clamped to the threshold of the level before it, so
		// surplus experience is discarded.
		if(_reachLev >= _maxLevel)
		{
			string _key = _type + (_maxLevel-1).ToString().PadLeft(2,'0');
			_heroInfo["HeroEXP"] = _charEXP_Table[_key]["accure_exp"];
			
			_levInfo["LEV"] = _maxLevel.ToString();
			_levInfo["NEED_EXP_LEV_UP"] = "MAX";
			_levInfo["CURRENT_EXP"] = "0";
		}
		else
		{
			_levInfo["LEV"] = _reachLev.ToString();
			// Level 1 has no lower row, so its span is row 01's total and the current amount is
			// the whole total.
			if(_reachLev == 1)
			{
				string _key = _type + 1.ToString().PadLeft(2,'0');
				_levInfo["NEED_EXP_LEV_UP"] = _charEXP_Table[_key]["accure_exp"];
				_levInfo["CURRENT_EXP"] = _heroInfo["HeroEXP"];
			}
			else
			{
			    // Continuing the example, the span is 700 - 400 = 300 and the current amount is
			    // 500 - 400 = 100. A total below the previous threshold is shown as 0.
			    long _prevLevExp = long.Parse(_charEXP_Table[_type + (_reachLev-1).ToString().PadLeft(2,'0')]["accure_exp"]);
				long _needExp = long.Parse(_charEXP_Table[_type + _reachLev.ToString().PadLeft(2,'0')]["accure_exp"]);
				_levInfo["NEED_EXP_LEV_UP"] = (_needExp - _prevLevExp).ToString();
				long _currentExp = _current_addExp - _prevLevExp;
				if(_currentExp < 0)
				{
					_currentExp = 0;
				}
				_levInfo["CURRENT_EXP"] = _currentExp.ToString();

			}
		}
		
		_heroInfo["LEV"] = _reachLev.ToString();
			
		
		
		// Each level gained adds one skill point unless SuperMaxLevel is stored and the new level
		// does not exceed it. It also adds one stat point when SuperReinforceLEV is above 0. The
		// gain also feeds achievement_2_03.
		int _currentLev_n = int.Parse(_levInfo["LEV"]);
		int _resultLev = _currentLev_n - int.Parse(_levInfo["PREV_LEV"]);
		if(_resultLev > 0)
		{
			bool _levState = true;
			if(_heroInfo.ContainsKey("SuperMaxLevel") == true)
			{
				int _superMaxLev = int.Parse(_heroInfo["SuperMaxLevel"]);
				if(_currentLev_n <= _superMaxLev)
				{
					_levState = false;
				}
			}
			
			if( _levState == true )
			{
			   int _skillPoint = int.Parse(_heroInfo["SkillPoint"]);
			   _skillPoint += _resultLev;
			   _heroInfo["SkillPoint"] = _skillPoint.ToString();
			}
			
			int _supreinforceLev = int.Parse(_heroInfo["SuperReinforceLEV"]);
			if(_supreinforceLev > 0)
			{
				int _statepoint = int.Parse(_heroInfo["StatPoint"]);
				_statepoint += _resultLev;
				_heroInfo["StatPoint"] = _statepoint.ToString();
			}
			
		   csAchieveManager.AddAchieveValue("achievement_2_03", _resultLev);	
		}
		
		_heroInfo["CURRENT_EXP"] = _levInfo["CURRENT_EXP"];
		
		SetHeroInfo(_heroKey, _heroInfo);
		
		return _levInfo;
	}
	
	/// <summary>
	/// Tiers by level: up to 10 gives 4, and each band of 10 up to 50 adds one (25 gives 6, 50
	/// gives 8). Anything above 50 gives 10.
	/// </summary>
	public static int GetStatePointLV_UP(int _lev)
	{
		if(_lev <= 10)
		{
			return 4;
		}
		else if(_lev > 10 && _lev <=20)
		{
			return 5;
		}
		else if(_lev > 20 && _lev <= 30)
		{
			return 6;
		}
		else if(_lev > 30 && _lev <= 40)
		{
			return 7;
		}
		else if(_lev > 40 && _lev <= 50)
		{
			return 8;
		}
		else if(_lev > 50)
		{
			return 10;
		}
		
		return 4;
	}
	
	/// <summary>
	/// Maps a grade to a code string: NORMAL 1, RARE 2, EPIC 3, and LEGEND and EX both 5. Any other
	/// grade gives 1.
	/// </summary>
	public static string HeroToChangeKey(string _grade)
	{
		string _changeKey = _grade;
		string _return_value = "1";
		switch(_changeKey)
		{
		case "NORMAL":
			_return_value = "1";
			break;
		case "RARE":
			_return_value = "2";
			break;
		case "EPIC":
			_return_value = "3";
			break;
		case "LEGEND":
			_return_value = "5";
			break;
		case "EX":
			_return_value = "5";
			break;
		}
		
		return _return_value;
	}
	
	/// <summary>
	/// Rebuilds both owned lists by probing stored info for Hero_01 to Hero_64, so a hero counts as
	/// owned exactly when its HeroInfo_&lt;key&gt; object exists. Numbers 56 to 62 go to the main
	/// list and the rest to the party list, in ascending order, overwriting the old lists.
	/// </summary>
	public static void HeroInfoToHeroKeyList()
	{
		List<string> _mainkeyList = new List<string>();
		List<string> _partykeyList = new List<string>();
		
		for(int i=1; i<=64; i++)
		{
			Dictionary<string, string> _heroinfo = GetHeroInfo("Hero_"+i.ToString().PadLeft(2,'0'));
			if(_heroinfo != null)
			{
				if( i >= 56 && i <= 62 )
				{
					_mainkeyList.Add("Hero_"+i.ToString().PadLeft(2,'0'));
				}
				else
				{
					_partykeyList.Add("Hero_"+i.ToString().PadLeft(2,'0'));
				}
			}
		}
		
		SetEnableHeroKeyList(true, _mainkeyList);
		SetEnableHeroKeyList(false, _partykeyList);
		
	}
	
	/// <summary>
	/// Gives progress through the current level as a 0-to-1 fraction; 100 of 300 gives about 0.33,
	/// MAX gives 1 and null gives 0. It calls AddHero_ExpValue with zero experience, which below
	/// the cap still writes the hero info back.
	/// </summary>
	public static float CurrentExpValue(string _key)
	{
	   Dictionary<string, string> _levInfo =  AddHero_ExpValue(_key, 0);
		
		if(_levInfo == null)
		{
			return 0;
		}
		
		float _resultValue = 0;
		string _state = _levInfo["NEED_EXP_LEV_UP"];
		if(_state != "MAX")
		{
		   float _currentExp = float.Parse(_levInfo["CURRENT_EXP"]);
		   float _needExp = float.Parse(_levInfo["NEED_EXP_LEV_UP"]);
		
		   _resultValue = _currentExp / _needExp;
		}
		else
		{
			_resultValue = 1;
		}
		return _resultValue;
	}
}
