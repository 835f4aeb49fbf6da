/*
 * Manages the player's equipment inventory, kept in csPlayerSecure in three places: a numerically
 * sorted PID list under "EquipItem_NEW_PidList", one JSON object per item under "EQ_NEW_ItemInfo_"
 * plus its PID, and six slot strings per hero under hero + "_ITEM_SLOT_" + index. Item builders
 * read rows of the Equip table and roll main and sub stats. They then either take a PID from
 * GetNewWeaponPid and store the item through SetItemInfo, which also lists the PID, or hand the
 * item off without storing it. Equipping and releasing keep each slot string and the item's
 * EQ_HERO field in step, and RefreshAndFixItemList rebuilds the list and repairs items whose
 * EQ_HERO disagrees with the slots. Reading an item through GetItemInfo can drop its PID from the
 * list as a side effect.
 */
using UnityEngine;
using System.Collections.Generic;
using Valvivel.JSON;

/// <summary>
/// Every member is static and there are no fields; all state is read fresh from csPlayerSecure or
/// the table manager on each call.
/// </summary>
public class csEquipItemManager 
{
	

	/// <summary>
	/// Takes the first free number after the first stored PID by walking the list, which
	/// AddEquipItemPid keeps sorted numerically. Example: list 0,1,3 gives 2 at i = 1 because 1 + 1
	/// &lt; 3, while list 0,1,2 has no gap and gives 3. Numbers below the first entry are never
	/// reused, so list 2,3 gives 4. The PID is not listed here; SetItemInfo does that, so two calls
	/// with no store between them return the same value.
	/// </summary>
	public static string GetNewWeaponPid()
	{
		List<string>	newItemKeyList	= GetEquipItemPidList();
		int				getPID			= -1;

		for(int i = 0; i < newItemKeyList.Count; ++i)
		{
			int iSize = i + 1;

			if( iSize < newItemKeyList.Count )
			{
				int idCount		= int.Parse( newItemKeyList[i] ) + 1;
				int nextId		= int.Parse( newItemKeyList[iSize] );

				if( idCount < nextId )
				{
					getPID = idCount;
					break;
				}
			}
		}

		// No gap was found: an empty list starts at 0, otherwise one past the largest entry.
		if( getPID == -1 )
		{
			if( newItemKeyList.Count == 0 )
			{
				getPID  = 0;
			}
			else
			{
				int maxInt		= int.Parse( newItemKeyList[ newItemKeyList.Count - 1 ] );
				getPID			= maxInt + 1;


				//백업된 PID 값을 넣는다.
				string currentBackup		= csPlayerSecure.GetInstance().GetString( "Item_New_AutoIncrement_PID" );
				int iBackup = 0;

				if( currentBackup != string.Empty )
					iBackup		= int.Parse( currentBackup );
		
				// The stored counter only rises, and only on this max + 1 path; gap-filled PIDs
				// lie below the largest PID and so under it already. RefreshAndFixItemList uses
				// this counter as the top of its scan.
				if( iBackup < getPID )
					csPlayerSecure.GetInstance().SetString( "Item_New_AutoIncrement_PID", getPID.ToString() );

			}
		}


		return getPID.ToString();
	}
	
	
	
	
	
	
	
	
	
	//랜덤아이템의 id를 얻어낸다. _grade와 _type이 일치하는 아이템 중 하나를 반환한다.
	//_nonType 를 입력하면 제외할 타입을 지정하여 그 타입을 제외하고 나머지 아이템 중에 하나를 반환한다.
	public static string GetRandomEquipItem(string _grade, string _type = "", string _nonType = "")
	{
		Dictionary<string,Dictionary<string,string> >	equipDataContainer	= csTableManager.GetInstance().GetTableDataDic(csTableManager.TABLEKEY.TABLEKEY_Equip);
		
		List<Dictionary<string,string> >	equipArray	= new List<Dictionary<string,string>>();
		
		// Rows need "grade", "category" and "key" fields. An empty _grade matches every grade, and
		// a non-empty _nonType replaces the _type filter, keeping every category except that one.
		foreach(Dictionary<string, string> data in equipDataContainer.Values)
		{
			string grade	= data["grade"];
			string type		= data["category"];
				
			if(grade == _grade || string.Empty == _grade)
			{
				if(string.Empty != _nonType)
				{
					if(type != _nonType)
					{
						equipArray.Add(data);	
					}					
				}
				else
				{
					if(type == _type || string.Empty == _type)
					{
						equipArray.Add(data);	
					}
				}			
			}
		}
			
		// The int overload of Random.Range excludes its upper bound, so idx lies in 0..Count-1;
		// with no matching rows it returns 0 and the index below throws, so at least one row must
		// match.
		int	idx = UnityEngine.Random.Range(0,equipArray.Count);
		
		return equipArray[idx]["key"];
	}
	
	
	/// <summary>
	/// Builds and stores _count items from row _key, each with its own PID and rolled stats, and
	/// returns the dictionary of the last one. One dictionary is reused across passes; SetItemInfo
	/// copies its fields into a new JSON object, and each pass rewrites the same keys for the same
	/// row and grade. Sub options are rolled for the _grade argument, not the row's own grade. A
	/// _count of 0 stores nothing and returns an empty dictionary.
	/// </summary>
	public static Dictionary<string, string> SelectItemAdd(string _key, string _grade, int _count = 1)
	{
		
		Dictionary<string,Dictionary<string,string> >	equipDataContainer	= csTableManager.GetInstance().GetTableDataDic(csTableManager.TABLEKEY.TABLEKEY_Equip);
		Dictionary<string,string>				equipInfo			= equipDataContainer[_key];
		Dictionary<string, string>				newItemInfo			= new Dictionary<string, string>();

		
		for(int i = 0; i < _count; ++i )
		{
			//아이템의 고유번호를 만들어낸다.
			string newPid			= GetNewWeaponPid();
			newItemInfo["PID"]		= newPid;
			newItemInfo["EQ_HERO"]	= string.Empty;
			
			//아이템의 종류를 설정한다.
			string itemKey			= equipInfo["key"];
			newItemInfo["KEY"]		= itemKey;
			
			//아이템의 레벨을 설정한다.
			newItemInfo["LEV"]		= "0";
			
			//아이템 잠금상태를 설정한다.
			newItemInfo["LOCKSTATE"]	= "N";
			
			//주연산자를 결정한다.
			string mainType     = equipInfo["main_type"];
			newItemInfo["main_type"] = mainType;
			// For the base attack type main_value holds two '~' ranges joined by ':', rolled into
			// main_min_value and main_max_value; any other type holds one range rolled into
			// main_value. A base attack value without ':' makes the [1] index throw.
			if(mainType == "equip_stat_att_base")
			{
				string mmin     = equipInfo["main_value"].Split(':')[0];
				double minValue = csStringUtill.GetRandValueDouble(mmin,'~');
				newItemInfo["main_min_value"] = minValue.ToString();
				
				string mmax     = equipInfo["main_value"].Split(':')[1];
				double maxValue = csStringUtill.GetRandValueDouble(mmax,'~');
				newItemInfo["main_max_value"] = maxValue.ToString();
			}
			else
			{
				string mvalueString     = equipInfo["main_value"];
				double mvalue			= csStringUtill.GetRandValueDouble(mvalueString,'~');
				newItemInfo["main_value"] = mvalue.ToString();
			}


			//부연산자를 결정한다.
			Dictionary<string,string> itemGetOption = GetItemOption(_grade, equipDataContainer[_key]["special_option"] );
			foreach( string getKey in itemGetOption.Keys )
				newItemInfo[getKey] = itemGetOption[getKey];    		
			
			//기록을 한다.
			SetItemInfo(newPid, newItemInfo);
			
		}
		return newItemInfo;


	}
	
	//특정한 타입의 아이템을 뽑아낸다.
	public static string GetRandomEquipItem(string _type, string _grade, string _grade1, string[] _per, bool _isEnableRecieve=true, string _unType="")
	{
		// Picks in two rolls: rows passing the category and grade-range filters are bucketed by
		// grade, a 0..99 roll chooses a bucket through _per, and a second roll chooses a key in
		// it. With _isEnableRecieve false the item is built and stored at once and its PID
		// returned; otherwise only the table key goes into a local mail reward and is returned.
		Dictionary<string,Dictionary<string,string> >	equipDataContainer	= csTableManager.GetInstance().GetTableDataDic(csTableManager.TABLEKEY.TABLEKEY_Equip);
		
		List<string>	normalArray	= new List<string>();
		List<string>	rareArray	= new List<string>();
		List<string>	epicArray		= new List<string>();
		List<string>	legendArray	= new List<string>();
		List<string>	exArray	= new List<string>();
		
		// Ranks run 0..4 and the range is inclusive, so RARE to EPIC keeps ranks 1 and 2. An
		// unknown grade maps to 0 like NORMAL.
		int from	= GradeConverterInt(_grade);
		int to		= GradeConverterInt(_grade1);
		
		foreach(string key in equipDataContainer.Keys)
		{
			bool		isInfo		= false;
			
			string		grade		= csTableManager.GetInstance().GetTableDataValue(csTableManager.TABLEKEY.TABLEKEY_Equip, key, "grade");
			string		category	= csTableManager.GetInstance().GetTableDataValue(csTableManager.TABLEKEY.TABLEKEY_Equip, key, "category");
			
			if(grade == "EX")
			{
				Debug.Log("EX");
			}
			
			int targetGrade				= GradeConverterInt(grade);
			
			
			// A non-empty _unType replaces _type, keeping every category but _unType. "Weapon"
			// stands for the Sword, Bow and Staff categories and "All" keeps every category.
			if(_unType == string.Empty)
			{
				if(_type == "Weapon")
				{
					if(category == "Sword" || category == "Bow" || category == "Staff")
					{
						isInfo						= true;
					}				
				}
				else if(_type == "All" || _type == category)
				{
					isInfo						= true;
				}
			}
			else
			{
				if(_unType != category)
				{
					isInfo						= true;
				}
				
			}
			
		

			// A row whose grade is none of the five names passes the range check as rank 0 but
			// joins no bucket, so it is never chosen.
			if(isInfo && targetGrade >= from && targetGrade <= to)
			{
				if(grade == "NORMAL")
				{
					normalArray.Add(key);				
				}
				else if(grade == "RARE")
				{
					rareArray.Add(key);
				}
				else if(grade == "EPIC")
				{
					epicArray.Add(key);				
				}
				else if(grade == "LEGEND")
				{
					legendArray.Add(key);
				}
				else if(grade == "EX")
				{
					exArray.Add(key);
				}
			}
		}

		
		// _per holds ascending cumulative cut points, not separate chances. Example: 60,85,95,100
		// maps rolls 0-59 to NORMAL, 60-84 to RARE, 85-94 to EPIC and 95-99 to LEGEND. A roll past
		// the last cut point leaves itemList as the empty list created below.
		int findType	= UnityEngine.Random.Range(0,100);

		List<string>	itemList	= new List<string>();
		// More than four entries add a fifth band for the EX bucket; with four or fewer, EX keys
		// are collected but never picked.
		if(_per.Length > 4)
		{
			if(findType < int.Parse(_per[0]))
			{
				itemList = normalArray;
			}
			else if(findType >= int.Parse(_per[0]) && findType< int.Parse(_per[1]))
			{
				itemList = rareArray;
			}
			else if(findType >= int.Parse(_per[1]) && findType < int.Parse(_per[2]))
			{
				itemList = epicArray;		
			}
			else if(findType >= int.Parse(_per[2]) && findType < int.Parse(_per[3]))
			{
				itemList = legendArray;		
			}
			else if(findType >= int.Parse(_per[3]) && findType < int.Parse(_per[4]))
			{
				itemList = exArray;		
			}
		}
		else 
		{
			if(findType < int.Parse(_per[0]))
			{
				itemList = normalArray;
			}
			else if(findType >= int.Parse(_per[0]) && findType< int.Parse(_per[1]))
			{
				itemList = rareArray;
			}
			else if(findType >= int.Parse(_per[1]) && findType < int.Parse(_per[2]))
			{
				itemList = epicArray;		
			}
			else if(findType >= int.Parse(_per[2]) && findType < int.Parse(_per[3]))
			{
				itemList = legendArray;		
			}	
		}

		
		// If the chosen bucket is empty, Range returns 0 and itemList[0] throws, so filters and
		// cut points must leave a non-empty bucket for every reachable roll.
		int	idx	= UnityEngine.Random.Range(0,itemList.Count);
		
		string selectedKey	= itemList[idx];


		Dictionary<string,string>				equipInfo			= equipDataContainer[selectedKey];
		Dictionary<string, string>				newItemInfo			= new Dictionary<string, string>();
		
		
		string itemKey			= equipInfo["key"];

		// With false the item is built as in SelectItemAdd and stored now, but sub options follow
		// the row's own grade.
		if(_isEnableRecieve == false)
		{
			//아이템의 고유번호를 만들어낸다.
			string newPid			= GetNewWeaponPid();
			newItemInfo["PID"]		= newPid;
			newItemInfo["EQ_HERO"]	= string.Empty;
			
			//아이템의 종류를 설정한다.
			newItemInfo["KEY"]		= itemKey;
			
			//아이템의 레벨을 설정한다.
			newItemInfo["LEV"]		= "0";
			
			//아이템 잠금상태를 설정한다.
			newItemInfo["LOCKSTATE"]	= "N";
			
			//주연산자를 결정한다.
			string mainType     = equipInfo["main_type"];
			newItemInfo["main_type"] = mainType;
			if(mainType == "equip_stat_att_base")
			{
				string mmin     = equipInfo["main_value"].Split(':')[0];
				double minValue = csStringUtill.GetRandValueDouble(mmin,'~');
				newItemInfo["main_min_value"] = minValue.ToString();
				
				string mmax     = equipInfo["main_value"].Split(':')[1];
				double maxValue = csStringUtill.GetRandValueDouble(mmax,'~');
				newItemInfo["main_max_value"] = maxValue.ToString();
			}
			else
			{
				string mvalueString     = equipInfo["main_value"];
				double mvalue			= csStringUtill.GetRandValueDouble(mvalueString,'~');
				newItemInfo["main_value"] = mvalue.ToString();
			}
			
			
			//부연산자를 결정한다.
			Dictionary<string,string> itemGetOption = GetItemOption(equipInfo["grade"], equipDataContainer[itemKey]["special_option"] );
			foreach( string getKey in itemGetOption.Keys )
				newItemInfo[getKey] = itemGetOption[getKey];    		
			
			//기록을 한다.
			SetItemInfo(newPid, newItemInfo);
			
			return newPid;
		}
		else
		{

			// The mail carries only key, type, grade and count, so no stats are rolled on this
			// path, and the caller gets a table key rather than a PID.
			Dictionary<string, string>		rewardInfo	= new Dictionary<string, string>();
			rewardInfo.Add("Key",itemKey);
			rewardInfo.Add("Type","Item");			
			rewardInfo.Add("Grade",csTableManager.GetInstance().GetTableDataValue(csTableManager.TABLEKEY.TABLEKEY_Equip,itemKey,"grade"));
			rewardInfo.Add("Count","1");

			csMailController.GetMailController().SendLocalMail(null, rewardInfo,"Text1134","Text1098",_type:"GetRandomEquipItem");

			return itemKey;
		}
		
	}	
	
	/// <summary>
	/// Rank order NORMAL &lt; RARE &lt; EPIC &lt; LEGEND &lt; EX for the inclusive range filter;
	/// any other string returns 0.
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
	/// Picks one name from _item by a float roll against _per, read as ascending cumulative cut
	/// points paired index by index with _item, then builds row "Item_Type_" + name. Example: _item
	/// A,B,C with _per 50,80,100 and a roll of 65 picks B, since 65 &gt; 50 and 65 &lt;= 80. The
	/// float Range includes both ends, and &lt;= puts a roll equal to a cut point in the lower
	/// band. The item gets a PID and is stored only when _isEnableRecieve is false; otherwise it is
	/// returned without PID.
	/// </summary>
	public static Dictionary<string, string> GetSeletEquipItem(string[] _item, float[] _per, bool _isEnableRecieve=true)
	{
		Dictionary<string,Dictionary<string,string> >	equipDataContainer	= csTableManager.GetInstance().GetTableDataDic(csTableManager.TABLEKEY.TABLEKEY_Equip);
		
		string key			= "Item_Type_";
		float findType	= UnityEngine.Random.Range(0.0f,100.0f);
		int i;
		
		// If the roll exceeds every cut point, no name is appended and the lookup below uses the
		// bare prefix as its key.
		for(i=0; i < _per.Length; i++)
		{
			if(findType <= _per[i])
			{
				key	+= _item[i];			
				break;
			}
		}
		
		
		
		Dictionary<string,string>				equipInfo			= equipDataContainer[key];
		Dictionary<string, string>				newItemInfo			= new Dictionary<string, string>();
		
		newItemInfo["EQ_HERO"]	= string.Empty;
		
		//아이템의 종류를 설정한다.
		string itemKey			= equipInfo["key"];
		newItemInfo["KEY"]		= itemKey;
		
		//아이템의 레벨을 설정한다.
		newItemInfo["LEV"]		= "0";
		
		//아이템 잠금상태를 설정한다.
		newItemInfo["LOCKSTATE"]	= "N";
		
		//주연산자를 결정한다.
		string mainType     = equipInfo["main_type"];
		newItemInfo["main_type"] = mainType;
		if(mainType == "equip_stat_att_base")
		{
			string mmin     = equipInfo["main_value"].Split(':')[0];
			double minValue = csStringUtill.GetRandValueDouble(mmin,'~');
			newItemInfo["main_min_value"] = minValue.ToString();
			
			string mmax     = equipInfo["main_value"].Split(':')[1];
			double maxValue = csStringUtill.GetRandValueDouble(mmax,'~');
			newItemInfo["main_max_value"] = maxValue.ToString();
		}
		else
		{
			string mvalueString     = equipInfo["main_value"];
			double mvalue			= csStringUtill.GetRandValueDouble(mvalueString,'~');
			newItemInfo["main_value"] = mvalue.ToString();
		}
		
		
		//부연산자를 결정한다.
		Dictionary<string,string> itemGetOption = GetItemOption(equipInfo["grade"], equipInfo["special_option"] );
		foreach( string getKey in itemGetOption.Keys )
			newItemInfo[getKey] = itemGetOption[getKey];    		
		

		//기록을 한다.
		if(_isEnableRecieve == false)
		{
			string newPid			= GetNewWeaponPid();
			newItemInfo["PID"]		= newPid;
			SetItemInfo(newPid, newItemInfo);
		}

		return newItemInfo;
		
	}
	
	
	/// <summary>
	/// 드랍될 아이템의 정보를 반환한다.
	/// </summary>
	/// <returns>The item option.</returns>
	/// <param name="_grade">Grade.</param>
	/// <param name="_specialOption">Special option.</param>
	private static Dictionary<string, string> GetItemOption(string _grade, string _specialOption)
	{
		int size = 0;
		
		// Grade sets the total number of sub option slots, 1 to 4, with EX sharing LEGEND's 4. Any
		// other grade leaves size 0, so tierIndex is -1 and list[-1] below throws once any stat
		// list qualifies.
		switch(_grade)
		{
			case "NORMAL" :		size = 1; break;
			case "RARE" :		size = 2; break;
			case "EPIC" :		size = 3;	break;
			case "LEGEND" :		size = 4;	break;
			case "EX" :		size = 4;	break;
		}
		
		
		// The tier row follows the grade. "NULL" is the table's marker for no special option; a
		// special option takes the place of one bonus stat.
		int tierIndex = size - 1;
		if(_specialOption != "NULL")
			size--; //특수옵션 적용
		
		//그레이드에 맞는 부연산자 갯수 쿼리
		Dictionary<string,List<Dictionary<string,string> > > equipStateType = csTableManager.GetInstance().GetTableInfo(csTableManager.TABLEKEY_ListType.TableKey_ListType_EquipStateType);		
		
		List<Dictionary<string,string> >	optionArray = new List<Dictionary<string, string>>();
		// The pool gets one row per stat type, taken at the grade's tier; its "value" is the '~'
		// range rolled below.
		foreach(List<Dictionary<string,string> > list in equipStateType.Values)
		{
			// Each stat type list holds one row per tier; types with fewer than four tiers are left
			// out.
			if(list.Count >= 4)
			{
				Dictionary<string,string>	option	= list[tierIndex];
				string						opKey	= option["key"];
				
				// These three stat keys are never offered as rolled sub options.
				if( opKey == "equip_stat_att_base" || opKey =="equip_stat_mana_max_per" || opKey == "equip_stat_mana_regen_per" )
					continue;
				
				optionArray.Add( option );
			}
		}  
		
		Dictionary<string,string>		resultOptionInfo = new Dictionary<string, string>();
		
		
		// Picks are removed from the pool, so one item never rolls the same stat twice; the pool
		// needs at least size entries, or Range returns 0 on an empty list and the index throws.
		for(int i = 0; i < size ; ++i)
		{
			int randomIndex				= UnityEngine.Random.Range(0,optionArray.Count);
			Dictionary<string,string>	targetOption = optionArray[randomIndex];
			
			
			optionArray.RemoveAt(randomIndex);
			
			resultOptionInfo[ "SubOP_Key" + (i+1).ToString() ]		= targetOption["key"];
			resultOptionInfo[ "SubOP_Value" + (i+1).ToString() ]	= csStringUtill.GetRandValueDouble( targetOption["value"], '~' ).ToString();
		}
		
		//특별옵션 적용
		resultOptionInfo[ "SubOP_Key" + (size+1).ToString() ]	= _specialOption;
		resultOptionInfo[ "SubOP_Value" + (size+1).ToString() ]	= "1";
		
		
		return resultOptionInfo;
	}
	
	
	/// <summary>
	/// 아이템의 일반적인 추가
	/// </summary>
	/// <returns><c>true</c>, if enable receive item was ised, <c>false</c> otherwise.</returns>
	/// <param name="_count">Count.</param>
	public static bool IsEnableReceiveItem(int _count=1)
	{
		// Returns true when the items would fill the inventory, not when there is room. Capacity
		// is 32 plus 16 per page counted under "InventoryAddPage", and only unequipped items
		// count; _count is raised by one and one is taken back, so the test is unequipped + _count
		// + EtcItemCount >= capacity. Example: 1 page gives 48; 40 unequipped, _count 5 and 3 etc
		// items give 48 >= 48, so true.
		string currentEnableCount = csPlayerSecure.GetInstance().GetString("InventoryAddPage");
		
		if(currentEnableCount == string.Empty)
			currentEnableCount = "0";
		
		int iEnableCount  =  int.Parse(currentEnableCount);
		int iItemMaxCount = 32 + (16*iEnableCount);
		
		
		List<Dictionary<string,string>>		equipedContainer = GetEquipItemList(true);    
		
		_count++;
		_count += csCashItemInfoManager.GetInstance().EtcItemCount();
		
		if( equipedContainer.Count + (_count-1) >= iItemMaxCount )
		{
			return true;
		}
		
		return false;
	}		
	
	
	/// <summary>
	/// 상품으로 인해 1개만 추가되는 경우(무조건 1개)
	/// </summary>
	/// <returns><c>true</c>, if enable cash receiver item was ised, <c>false</c> otherwise.</returns>
	/// <param name="_type">Type.</param>
	public static bool IsEnableCashReceiverItem(csCashItemInfoManager.CashStateType _type)
	{
		// Returns false at once when an item of this cash type is already held; otherwise it runs
		// the IsEnableReceiveItem test with a count of 1, true meaning full.
		int currentCount = csCashItemInfoManager.GetInstance().GetItemCountCashInt(_type);
		
		if(currentCount > 0)
			return false;
		
		//무조건 1
		int addCount = 1;
		
		//최대치를 구한다.
		string currentEnableCount = csPlayerSecure.GetInstance().GetString("InventoryAddPage");
		
		if(currentEnableCount == string.Empty)
			currentEnableCount = "0";
		
		int iEnableCount  =  int.Parse(currentEnableCount);
		int iItemMaxCount = 32 + (16*iEnableCount);
		
		
		//소유 갯수
		List<Dictionary<string,string>>		equipedContainer = GetEquipItemList(true);    
		
		addCount++;
		addCount += csCashItemInfoManager.GetInstance().EtcItemCount();
		
		if( equipedContainer.Count + (addCount-1) >= iItemMaxCount )
		{
			return true;
		}
		
		return false;
	}			
	
	
	
	
	
	
	
	/// <summary>
	/// 유저가 소지한 모든 아이템의 Pid를 리스트로 반환한다.
	/// </summary>
	/// <returns>The equip item pid list.</returns>
	public static List<string> GetEquipItemPidList()
	{
		// Each entry is read through .str, so PIDs are stored as JSON strings; a missing key, a
		// non-container value or an empty list give an empty list.
		List<string> retValue = new List<string>();
		
		JSONObject lists = csPlayerSecure.GetInstance().GetJsonObject("EquipItem_NEW_PidList");
		
		if(lists != null && lists.isContainer && lists.list.Count > 0)
		{
			for(int i = 0; i < lists.list.Count; ++i)
			{
				string pid = lists.list[i].str;
				retValue.Add(pid);
			}
		}
		
		return retValue;
	}
	
	/// <summary>
	/// Same stored list parsed to ints so AddEquipItemPid can sort numerically; every entry must
	/// parse as an int.
	/// </summary>
	public static List<int> GetEquipItemPidListInt()
	{
		List<int> retValue = new List<int>();
		
		JSONObject lists = csPlayerSecure.GetInstance().GetJsonObject("EquipItem_NEW_PidList");
		
		if(lists != null && lists.list.Count > 0)
		{
			for(int i = 0; i < lists.list.Count; ++i)
			{
				string pid = lists.list[i].str;
				retValue.Add(int.Parse(pid));
			}
		}
		
		return retValue;
	}
	
	/// <summary>
	/// Rewrites the whole stored list without _pid, keeping the others in order; List.Remove drops
	/// only the first match, and an absent PID still rewrites the unchanged list.
	/// </summary>
	private static void RemovEquipItemPid(string _pid)
	{
		List<string> items = GetEquipItemPidList();
		
		if(items.Contains(_pid) == true)
		{
			items.Remove(_pid);
		}
		
		JSONObject pids = new JSONObject();
		for(int i = 0; i < items.Count; ++i)
		{
			pids.Add(items[i]);
		}
		
		csPlayerSecure.GetInstance().SetJsonObject("EquipItem_NEW_PidList",pids);		
	}
	
	/// <summary>
	/// Keeps the list sorted by number, which the gap search in GetNewWeaponPid relies on; text
	/// order would put "10" before "9". A new PID is written back, counted once toward
	/// achievement_2_02 and sets EquipNewIconState; an already listed PID writes nothing, so
	/// re-saving an item never counts twice.
	/// </summary>
	public static void AddEquipItemPid(string _pid)
	{
		List<int> items = GetEquipItemPidListInt();
		
		bool isExsit = false;
		
		for(int i = 0; i < items.Count; ++i)
		{
			if(_pid == items[i].ToString())
			{
				isExsit = true;
				break;
			}			
		}
		
		if(isExsit == false)
		{
			items.Add( int.Parse(_pid) );
			items.Sort();
		}
		
		JSONObject pids = new JSONObject();
		for(int i = 0; i < items.Count; ++i)
		{
			pids.Add( items[i].ToString() );
		}		

		if(isExsit == false)
		{
			csPlayerSecure.GetInstance().SetJsonObject("EquipItem_NEW_PidList",pids);
			
			csAchieveManager.AddAchieveValue("achievement_2_02", 1);
			csPlayerSecure.GetInstance().SetString("EquipNewIconState","Y");	
		}
	}
	
	//현재 가지고 있는 아이템을 상세정보로 만들어 반환한다.
	//isNotEquiped의 값이 true이면 현재 장착되어 있지 않는 아이템만 반환한다.
	public static List<Dictionary<string,string> > GetEquipItemList(bool _isNotEquiped = false)
	{
		//소지한 모든 PID를 가져온다.		
		List<string> pidContainer	= GetEquipItemPidList();
		
		//아이템 상세 내용을 보관할 그릇
		List<Dictionary<string,string> > retValue = new List<Dictionary<string , string>>();
		
		// pidContainer is a separate copy, so removals GetItemInfo makes in the store for PIDs
		// without data do not disturb this loop; those items are skipped.
		for(int i = 0; i < pidContainer.Count; ++i)
		{
			Dictionary<string,string> item = GetItemInfo(pidContainer[i]);
			
			if(item != null) //게임 이전 버전에 잘못된 아이템이 문제를 회피하기 위한 if
			{
				if(_isNotEquiped == true) //장착되지 않는 아이템만 보고자 할 때
				{
					if(item["EQ_HERO"] == string.Empty)
					{
						retValue.Add(item);
					}
				}
				else //모든 아이템을 보고자 할 때
				{
					retValue.Add(item);
				}
			}
		}
		
		return retValue;
	}
	
	//캐릭터에 장착된 아이템의 PID를 배열로 반환한다.
	public static List<string> GetEquipedItemPidList(string _hero)
	{
		
		List<string> retValue = new List<string>();
		
		for(int i = 0; i < 6; ++i) // 장착 슬롯은 항상 6개이다. 그러므로 원래는 6개를 가지고 있어야 하지만 과거의 이슈가 있어서 직접 표시로 대치한다.
		{		
			// The result always has six entries in slot order, empty slots included, so an index
			// into it is a slot number.
			string item = csPlayerSecure.GetInstance().GetString(_hero+"_ITEM_SLOT_"+i);
			
			retValue.Add(item);
		}		
		
		return retValue;
	}
	
	/// <summary>
	/// 해당 캐릭터의 장비 List에서 Slot Index를 리턴 
	/// </summary>
	public static int GetEquipedItemSlotIndex(string _hero, string _pid)
	{
		// Returns the first slot of _hero holding _pid, or -1 when none does.
		for(int i = 0; i < 6; ++i) // 장착 슬롯은 항상 6개이다. 그러므로 원래는 6개를 가지고 있어야 하지만 과거의 이슈가 있어서 직접 표시로 대치한다.
		{		
			string item = csPlayerSecure.GetInstance().GetString(_hero+"_ITEM_SLOT_"+i);
			if (item == _pid) return i;
		}
		return -1;
	}
	
	
	//캐릭터에 장착된 아이템의 내용을 Dictionary형식의 배열로 반환한다.
	//_isFillEmpty가 true이면 만약 장착 슬롯이 비어 있다면 빈 Dictionary데이터를 보낸다.
	public static List<Dictionary<string,string> > GetEquipedItemList(string _hero, bool _isFillEmpty=false)
	{
		//캐릭터 장비에 대한 정보
		List<string> pidContainer = GetEquipedItemPidList(_hero);
		
		//장비에 대한 상세 정보
		List<Dictionary<string,string> > retValue = new List<Dictionary<string, string>>();
		
		// With _isFillEmpty the result always has six entries, an empty dictionary standing for an
		// empty slot or a PID without data; without it only live items are added, so positions no
		// longer match slot numbers.
		for(int i = 0; i < 6; ++i)
		{
			string itemPid = pidContainer[i];
			
			if(_isFillEmpty == true)//빈 slot이라도 빈 정보를 입력한다.
			{
				if(itemPid != string.Empty)
				{
					Dictionary<string,string> item = GetItemInfo(itemPid);
					if(item != null)
					{
						retValue.Add(item);
					}
					else
					{
						retValue.Add(new Dictionary<string,string>());
					}
				}
				else
				{
					retValue.Add(new Dictionary<string,string>());
				}
			}
			else //빈 레어는 빈 정보를 입력하지 않는다.
			{
				if(itemPid != string.Empty)
				{
					Dictionary<string,string> item = GetItemInfo(itemPid);
					if(item != null)
					{
						retValue.Add(item);
					}
				}
			}
		}
		
		return retValue;
	}
	
	
	public static string GetEquipedItemPid(string _hero, string _slot)
	{
		// Returns string.Empty unless the slot's PID has stored data; the check through
		// GetItemInfo also drops a dead PID from the list.
		string retValue = csPlayerSecure.GetInstance().GetString(_hero+"_ITEM_SLOT_"+_slot);
		
		if(GetItemInfo(retValue) == null)
			return string.Empty;
		
		
		return retValue;
		
	}	
	
	//특정 캐릭터에 아이템 장착하기
	public static void EquipItemToHero(string _hero, string _itemPid,string _slot)
	{        
		// Releasing the previous occupant first clears its EQ_HERO so it counts as unequipped
		// again. The new item must have stored data, since its dictionary is written without a
		// null check. Of these methods only this one calls SaveData.
		string slot = _hero+"_ITEM_SLOT_"+_slot;
		string pid  = csPlayerSecure.GetInstance().GetString(slot);
		
		if(pid != string.Empty)
		{
			//장착된 것을 해별한다
			ReleaseItemFromHero(_hero,_slot);
		}
		
		csPlayerSecure.GetInstance().SetString(slot,_itemPid);
		
		//소지아이템의 정보를 가져온 후 HERO에 정보를 기록한다.
		Dictionary<string,string> container = GetItemInfo(_itemPid);
		container["EQ_HERO"] = _hero;
		SetItemInfo(_itemPid,container);        
		
		csDataReadWriteManager.GetInstance().SaveData();
	}
	
	//특정 캐릭터에 아이템 장착 해제하기
	public static void ReleaseItemFromHero(string _hero, string _slot)
	{
		// The slot is cleared before the lookup, so it ends empty even when the item's data is
		// missing; nothing is saved here.
		string validitem = csPlayerSecure.GetInstance().GetString(_hero+"_ITEM_SLOT_"+_slot);
		
		
		//해제되는 아이템이 어느 캐릭터가 착용하고 있는지의 정보를 지운다.
		csPlayerSecure.GetInstance().SetString(_hero+"_ITEM_SLOT_"+_slot,string.Empty);
		
		if(validitem != string.Empty)
		{
			Dictionary<string,string> container = GetItemInfo(validitem);
			
			if(container != null)
			{
				container["EQ_HERO"] = string.Empty;
				SetItemInfo(validitem,container);
			}
		}
	}
	
	//_itemPid에 해당하는 아이템의 정보를 가져온다.
	//정보의 Key : PID 고유 PID, 
	public static Dictionary<string,string> GetItemInfo( string _itemPid , bool _removeList = true)
	{
		
		// An empty PID, as read from an empty slot, gives null without touching the list.
		if(_itemPid == string.Empty)
			return null;
		
		
		
		string key="EQ_NEW_ItemInfo_" + _itemPid;
		
		string newKeyString = key;
		JSONObject pidItem		= csPlayerSecure.GetInstance().GetJsonObject(newKeyString);
		
		// A PID with no stored object leaves the list only when _removeList is true;
		// RefreshAndFixItemList passes false because it probes numbers that may never have been
		// used.
		if(pidItem == null)
		{
			
			if(_removeList)
			{
				RemovEquipItemPid(_itemPid);
			}
			
			return null;				
		}					
		
		
		// An empty string is what RemoveItem leaves behind; this case always drops the PID from
		// the list, whatever _removeList says.
		if(pidItem.IsString && pidItem.str == string.Empty)
		{
			RemovEquipItemPid(_itemPid);                
			
			return null;
		}
		
		Dictionary<string,string> retValue = new Dictionary<string, string>();
		
		foreach(string oldSub in pidItem.keys)
		{
			JSONObject sub = pidItem.GetField(oldSub);
			retValue[oldSub] = sub.str;
		}    
		
		// Sub option slots 1-4 holding equip_stat_att_base are returned as equip_stat_att_plus,
		// while main_type stays as stored; the stored object itself changes only if re-saved.
		for(int i=1; i<=4; i++)
		{
			string oldsubString = "SubOP_Key"+i.ToString();
			if(retValue.ContainsKey(oldsubString) == true && retValue[oldsubString] == "equip_stat_att_base")
				retValue[oldsubString] = "equip_stat_att_plus";
		}
		
		if(retValue.ContainsKey("LOCKSTATE") == false)
		{
			retValue["LOCKSTATE"] = "N";
		}
		
		return retValue; 
		
		
	}
	
	/// <summary>
	/// Same reading rules as GetItemInfo but against keys prefixed "EQItemInfo_"; its removals
	/// still edit the "EquipItem_NEW_PidList" list.
	/// </summary>
	public static Dictionary<string,string> AgoGetItemInfo( string _itemPid , bool _removeList = true)
	{
		
		if(_itemPid == string.Empty)
			return null;
		
		
		
		string key="EQItemInfo_" + _itemPid;
		
		JSONObject pidItem		= csPlayerSecure.GetInstance().GetJsonObject(key);
		
		if(pidItem == null)
		{
			
			if(_removeList)
			{
				RemovEquipItemPid(_itemPid);
			}
			
			return null;				
		}					
		
		
		if(pidItem.IsString && pidItem.str == string.Empty)
		{
			RemovEquipItemPid(_itemPid);                
			
			return null;
		}
		
		Dictionary<string,string> retValue = new Dictionary<string, string>();
		
		foreach(string oldSub in pidItem.keys)
		{
			JSONObject sub = pidItem.GetField(oldSub);
			retValue[oldSub] = sub.str;
		}    
		
		for(int i=1; i<=4; i++)
		{
			string oldsubString = "SubOP_Key"+i.ToString();
			if(retValue.ContainsKey(oldsubString) == true && retValue[oldsubString] == "equip_stat_att_base")
				retValue[oldsubString] = "equip_stat_att_plus";
		}
		
		if(retValue.ContainsKey("LOCKSTATE") == false)
		{
			retValue["LOCKSTATE"] = "N";
		}
		
		return retValue; 
		
		
	}		
	
	
	/// <summary>
	/// Replaces the whole stored object with the dictionary's fields and makes sure the PID is
	/// listed. Each call counts once toward dayquest_07, including the re-saves done on equip,
	/// release and repair.
	/// </summary>
	public static void SetItemInfo(string _itemPid, Dictionary<string,string> _itemInfo)
	{
		csQuestManager.AddQuestCount("dayquest_07", 1);
		
		string key	= "EQ_NEW_ItemInfo_" + _itemPid;
		
		JSONObject newBox		= new JSONObject();
		foreach(string subkey in _itemInfo.Keys)
		{
			newBox.AddField(subkey,_itemInfo[subkey]);
		}
		
		csPlayerSecure.GetInstance().SetJsonObject(key,newBox);
		AddEquipItemPid(_itemPid);
		
	}
	
	/// <summary>
	/// 아이템을 파괴한다.
	/// </summary>
	/// <param name="_itemPid">Item pid.</param>
	public static void RemoveItem(string _itemPid)
	{
		// The item must have stored data, as info is indexed without a null check. Each slot of
		// its hero holding the PID is cleared, the object is overwritten with the empty-string
		// marker GetItemInfo treats as deleted, then the PID leaves the list.
		Dictionary<string,string>	info = GetItemInfo(_itemPid);
		string						hero = info["EQ_HERO"];
		
		
		if(hero != string.Empty)
		{
			
			List<string> eqInfo = GetEquipedItemPidList(hero);
			
			for(int i = 0; i < eqInfo.Count; ++i )
			{
				string pid = eqInfo[i];
				if(pid == _itemPid)
				{
					csPlayerSecure.GetInstance().SetString(hero + "_ITEM_SLOT_" + i.ToString(), string.Empty );
				}				
			}
		}
		
		csPlayerSecure.GetInstance().SetString("EQ_NEW_ItemInfo_"+_itemPid, string.Empty);
		
		RemovEquipItemPid(_itemPid);
	}
	
	/// <summary>
	/// 아이템을 리스트 삭제
	/// </summary>
	public static void ListRemoveItem(List<string> _itemPid)
	{
		// Reads the list once, edits it in memory and writes it once at the end. Equipped items
		// are skipped silently, and each PID needs stored data since info is indexed directly.
		List<string> items = GetEquipItemPidList();
		
		for(int i = 0; i < _itemPid.Count; ++i)
		{
			string item					= _itemPid[i];
			Dictionary<string,string> info       = GetItemInfo(item);
			string hero     = info["EQ_HERO"];
			
			if(hero == string.Empty)
			{
				csPlayerSecure.GetInstance().SetString("EQ_NEW_ItemInfo_"+_itemPid[i], string.Empty);
				
				if(items.Contains( _itemPid[i] ) == true)
				{
					items.Remove(_itemPid[i]);
				}
			}
		}
		
		JSONObject pids = new JSONObject();
		for(int i = 0; i < items.Count; ++i)
		{
			pids.Add(items[i]);
		}
		
		csPlayerSecure.GetInstance().SetJsonObject("EquipItem_NEW_PidList",pids);
	}
	
	public static void RefreshAndFixItemList()
	{
		// Rebuilds the PID list by probing every number from 0 up to the stored counter,
		// inclusive, so items above the counter are not found. The counter is then set to the
		// largest PID found, which can lower it.
		List<string> resultList = new List<string>();
		
		string autoIncrementString = csPlayerSecure.GetInstance().GetString("Item_New_AutoIncrement_PID");
		
		if(autoIncrementString == string.Empty)
			autoIncrementString = "0";
		
		int maxNumber = 0;
		int incrementNumber = int.Parse(autoIncrementString);
		
		
		List<Dictionary<string,string> > errorContainer = new List<Dictionary<string, string>>();
		for(int i=0; i<=incrementNumber; i++)
		{
			
			// _removeList false avoids list writes for unused numbers; the list is replaced
			// wholesale below anyway.
			Dictionary<string,string> itemInfo = GetItemInfo(i.ToString(),false);
			
			if(itemInfo != null)
			{
				// The item's own PID field is what gets listed, so every stored item needs one.
				resultList.Add(itemInfo["PID"]);
				errorContainer.Add(itemInfo);
				
				int pidNumber = int.Parse(itemInfo["PID"]);
				if(pidNumber > maxNumber)
					maxNumber = pidNumber;
			}
		}		
		
		Debug.Log("아이템 갯수" + resultList.Count);
		
		JSONObject loads = new JSONObject();
		for(int i = 0; i < resultList.Count ; ++i )
		{
			loads.Add(resultList[i]);
		}
		
		csPlayerSecure.GetInstance().SetJsonObject("EquipItem_NEW_PidList",loads);
		csPlayerSecure.GetInstance().SetString("Item_New_AutoIncrement_PID",maxNumber.ToString());
		
		List<Dictionary<string,string> > errorList = RestoreLostItem(errorContainer);
		
		for(int i=0; i<errorList.Count; i++)
		{
			
			Dictionary<string,string> errorInfo = errorList[i];
			errorInfo["EQ_HERO"] = string.Empty;
			
			// This re-save adds nothing to the list, since the PID was written just above, but it
			// does count toward dayquest_07.
			SetItemInfo(errorInfo["PID"],errorInfo);
		}		
	}	
	
	/// <summary>
	/// Only reports: returns items whose EQ_HERO is set but which none of that hero's six slots
	/// hold, and changes nothing itself. Example: an item naming hero A whose PID is in none of A's
	/// slots is returned, and RefreshAndFixItemList then clears its EQ_HERO.
	/// </summary>
	public static List<Dictionary<string,string> > RestoreLostItem(List<Dictionary<string,string> > container)
	{
		int errorCount = 0;
		List<Dictionary<string,string> > errorItems = new List<Dictionary<string,string>>();
		
		for(int i = 0; i < container.Count ; ++i)
		{
			Dictionary<string,string> itemInfo = container[i];
			
			string initHero = itemInfo["EQ_HERO"];
			
			if(initHero != string.Empty)
			{
				List<string> equipdPids = GetEquipedItemPidList(initHero);
				
				if(equipdPids.Contains(itemInfo["PID"]) == true)
					continue;
				
				string pids = string.Empty;
				
				for(int j = 0; j < equipdPids.Count ; ++j)
				{
					pids = pids + "   " +  equipdPids[j];
				}
				
				errorCount++;
				
				Debug.Log("아이템이 장착되지 않음 " +initHero + "    ===>  " + itemInfo["PID"]);
				
				errorItems.Add(itemInfo);			
			}
		}
		
		Debug.Log("에러아이템 count :: " + errorCount );
		
		return errorItems;
	}	
}
