/*
 * Loads game data tables stored as XML into nested string dictionaries and serves lookups and
 * random hero picks from them. GetInstance creates a persistent GameObject on first use and fills
 * every table synchronously from Resources/XML. CO_LoadTableData_Web can instead download tables
 * one after another, then opens the main scene. Each row is keyed by its first child element's
 * inner XML and maps element names to inner XML. The hero table is also split into per-grade key
 * lists, which RandomHeroKey draws from, so hero data must be loaded before any draw.
 */
using System;
using System.Collections;
using UnityEngine;
using System.Collections.Generic;
using System.Xml;
using UnityEngine.SceneManagement;

public class csTableManager : MonoBehaviour
{
	/// <summary>
	/// Keys for tables held in mTableDataContainer; each is filled by a load call that names its
	/// source file.
	/// </summary>
	public enum TABLEKEY
	{
		TABLEKEY_Hero =0,
		TABLEKEY_Hero_Main,
		TABLEKEY_Anim_RenderInfo,
		TABLEKEY_Monster,
		TABLEKEY_Skill,
		TABLEKEY_Laboratory,
		TABLEKEY_Equip,
		TABLEKEY_Map,

		TABLEKEY_AccountSkill,
		TABLEKEY_Achievement,
		TABLEKEY_Achievement_2,
		TABLEKEY_BossDungeon,
		TABLEKEY_CharEXP,
		TABLEKEY_Langauge,
		TABLEKEY_Miner,
		TABLEKEY_Recruit,
		TABLEKEY_WantedDungeon,
        TABLEKEY_RewardItemInfo,
        TABLEKEY_ResetHonor,
	    TABLEKEY_GemUseBouns,
        TABLEKEY_Reward,
        TABLEKEY_Ago_Hero,
        TABLEKEY_Ago_Skill,
        TABLEKEY_Destiny,
        TABLEKEY_BoxDungeon,
        TABLEKEY_Collection,
        TABLEKEY_Quest,
        TABLEKEY_Beginerr
    }
	
	/// <summary>
	/// Keys for tables in mListDicContainer, whose row keys can repeat and so map to lists of rows.
	/// </summary>
	public enum TABLEKEY_ListType
	{
		TableKey_ListType_EquipStateType
	}

	/// <summary>
	/// Set at the end of either load path; once true, LoadTableData returns at once and reloads
	/// nothing.
	/// </summary>
	public bool mIsDataLoadComplete;
    /// <summary>
    /// Table key, then row key, then field name, giving the field's inner XML text.
    /// </summary>
    public Dictionary<TABLEKEY, Dictionary<string, Dictionary<string, string>>> mTableDataContainer = new Dictionary<TABLEKEY, Dictionary<string, Dictionary<string, string>>>( );
    /// <summary>
    /// List type, then the first field's value, then every row sharing that value, in document
    /// order.
    /// </summary>
    public Dictionary<TABLEKEY_ListType, Dictionary<string, List<Dictionary<string, string>>>> mListDicContainer = new Dictionary<TABLEKEY_ListType, Dictionary<string, List<Dictionary<string, string>>>>( );
	
	/// <summary>
	/// Hero keys by grade, appended by CreateDictionaryDataHero and read only by RandomHeroKey.
	/// </summary>
	private List<string> mNorHeroKey = new List<string>();
	private List<string> mRareHeroKey = new List<string>();
	private List<string> mEpicHeroKey = new List<string>();
	private List<string> mLegHeroKey = new List<string>();
	private List<string> mExHeroKey = new List<string>();
	
	private static csTableManager _instance;

	public void Awake()
	{
		// Keeps the object alive across SceneManager.LoadScene, which the web path calls after
		// loading.
		DontDestroyOnLoad( this );
	}
	
	/// <summary>
	/// Lazily creates the single instance; AddComponent runs Awake first, then LoadTableData runs
	/// before the instance is returned, so callers get filled tables.
	/// </summary>
	public static csTableManager GetInstance( )
	{
		if( null == _instance)
		{
			GameObject obj = new GameObject( "TableManager");
			_instance = obj.AddComponent<csTableManager>( );
			_instance.LoadTableData( ) ;
		}
		
		return _instance;
	}

	public void LoadTableData()
	{
		if( mIsDataLoadComplete )
			return;

		LoadDictionaryDataHero( "hero" );
		// Each assignment replaces any earlier table; a missing resource stores null under its key
		// rather than leaving the key out.
		mTableDataContainer[TABLEKEY.TABLEKEY_Ago_Hero] = LoadDictionaryData("Ago_hero");
		mTableDataContainer[TABLEKEY.TABLEKEY_Ago_Skill] = LoadDictionaryData("Ago_Skill");
        mTableDataContainer[TABLEKEY.TABLEKEY_Destiny ] = LoadDictionaryData("destiny");
        mTableDataContainer[TABLEKEY.TABLEKEY_BoxDungeon] = LoadDictionaryData("box_dungeon");
        mTableDataContainer[TABLEKEY.TABLEKEY_Anim_RenderInfo] = LoadDictionaryData( "char_render_info" );
		mTableDataContainer[TABLEKEY.TABLEKEY_Laboratory] = LoadDictionaryData( "lab" );
		mTableDataContainer[TABLEKEY.TABLEKEY_Monster] = LoadDictionaryData( "monster" );
		mTableDataContainer[TABLEKEY.TABLEKEY_Skill] = LoadDictionaryData( "skill" );
		mTableDataContainer[TABLEKEY.TABLEKEY_Equip] = LoadDictionaryData( "equip" );
		mTableDataContainer[TABLEKEY.TABLEKEY_Map] = LoadDictionaryData("map");
		mTableDataContainer[TABLEKEY.TABLEKEY_AccountSkill] = LoadDictionaryData("account_skill");
		mTableDataContainer[TABLEKEY.TABLEKEY_Achievement] = LoadDictionaryData("achievement");
		mTableDataContainer[TABLEKEY.TABLEKEY_Achievement_2] = LoadDictionaryData( "achievement_2" );
		mTableDataContainer[TABLEKEY.TABLEKEY_BossDungeon] = LoadDictionaryData("boss_dungeon");
		mTableDataContainer[TABLEKEY.TABLEKEY_CharEXP] = LoadDictionaryData("char_exp");
		mTableDataContainer[TABLEKEY.TABLEKEY_Langauge] = LoadDictionaryData("local_text");
		mTableDataContainer[TABLEKEY.TABLEKEY_Miner] = LoadDictionaryData("miner");
		mTableDataContainer[TABLEKEY.TABLEKEY_Recruit] = LoadDictionaryData("recruit");
		mTableDataContainer[TABLEKEY.TABLEKEY_WantedDungeon] = LoadDictionaryData("wanted_dungeon");
        mTableDataContainer[TABLEKEY.TABLEKEY_RewardItemInfo] = LoadDictionaryData("stage_item_info");
		mTableDataContainer[TABLEKEY.TABLEKEY_Reward] = LoadDictionaryData("reward");
        mTableDataContainer[TABLEKEY.TABLEKEY_ResetHonor] = LoadDictionaryData("reset_honor");
        mTableDataContainer[TABLEKEY.TABLEKEY_GemUseBouns] = LoadDictionaryData("gem_use_bonus");
        mTableDataContainer[TABLEKEY.TABLEKEY_Collection] = LoadDictionaryData("collection");
		mTableDataContainer[TABLEKEY.TABLEKEY_Quest] = LoadDictionaryData("dayquest");
		mTableDataContainer[TABLEKEY.TABLEKEY_Beginerr] = LoadDictionaryData("newbquest");
        // This table keeps repeated first-field values, so it goes through the list loader.
        mListDicContainer[TABLEKEY_ListType.TableKey_ListType_EquipStateType] = LoadListDictionaryData("equip_stats_type");
        mIsDataLoadComplete = true;
	}

	public void LoadTableData_WEB()
	{
		StartCoroutine( CO_LoadTableData_Web( ) );
	}
	
	/// <summary>
	/// Each nested IEnumerator is yielded, so Unity finishes one download before starting the next.
	/// This path fills fewer tables than LoadTableData, and the flag is set and the scene loaded
	/// even when a download only logged an error.
	/// </summary>
	public IEnumerator CO_LoadTableData_Web( )
	{
		yield return  LoadDictionaryDataHero_Web( "hero.xml");
		yield return LoadDictionaryData_Web("char_render_info.xml", TABLEKEY.TABLEKEY_Anim_RenderInfo);
		yield return LoadDictionaryData_Web("lab.xml", TABLEKEY.TABLEKEY_Laboratory);
		yield return LoadDictionaryData_Web("monster.xml", TABLEKEY.TABLEKEY_Monster);
		yield return LoadDictionaryData_Web("skill.xml", TABLEKEY.TABLEKEY_Skill);
		yield return LoadDictionaryData_Web("equip.xml", TABLEKEY.TABLEKEY_Equip);
		yield return LoadDictionaryData_Web("map.xml", TABLEKEY.TABLEKEY_Map);
		yield return LoadDictionaryData_Web("account_skill.xml", TABLEKEY.TABLEKEY_AccountSkill);
		yield return LoadDictionaryData_Web("achievement.xml", TABLEKEY.TABLEKEY_Achievement);
		yield return LoadDictionaryData_Web("boss_dungeon.xml", TABLEKEY.TABLEKEY_BossDungeon);
		yield return LoadDictionaryData_Web("char_exp.xml", TABLEKEY.TABLEKEY_CharEXP);
		yield return LoadDictionaryData_Web("local_text.xml", TABLEKEY.TABLEKEY_Langauge);
		yield return LoadDictionaryData_Web("miner.xml", TABLEKEY.TABLEKEY_Miner);
		yield return LoadDictionaryData_Web("recruit.xml", TABLEKEY.TABLEKEY_Recruit);
		yield return LoadDictionaryData_Web("wanted_dungeon.xml", TABLEKEY.TABLEKEY_WantedDungeon);
        yield return LoadDictionaryData_Web("stage_item_info.xml", TABLEKEY.TABLEKEY_RewardItemInfo);
        yield return LoadListDictionaryData_Web("equip_stats_type.xml", TABLEKEY_ListType.TableKey_ListType_EquipStateType);
		mIsDataLoadComplete = true;
		SceneManager.LoadScene("SceneMain");
		Debug.Log("ALL_LOAD");
		
	}
	
	private Dictionary<string, Dictionary<string, string>> LoadDictionaryData(string _fileName)
	{
		// Resources paths drop the file extension, so the file name is passed without ".xml".
		TextAsset textAsset = Resources.Load( "XML/" + _fileName, typeof(TextAsset)) as TextAsset;
		
		if( null != textAsset )
		{
			return CreateDictionaryData( textAsset.ToString( ) );
		}

		return null;
	}
	
	public Dictionary< string, List< Dictionary<string, string> > > LoadListDictionaryData(string _tableKey)
	{
		TextAsset textAsset = Resources.Load( "XML/" + _tableKey, typeof(TextAsset)) as TextAsset;
		
		if( null != textAsset )
		{
			return CreateListDictionaryData( textAsset.ToString( ) );
		}
		
		return null;
	}

	
	private void LoadDictionaryDataHero(string _fileName)
	{
		TextAsset textAsset = Resources.Load( "XML/" + _fileName, typeof(TextAsset)) as TextAsset;
		
		if( null != textAsset )
		{
			CreateDictionaryDataHero( textAsset.ToString( ) );
		}
	}
	
	/// <summary>
	/// Downloads one XML table and stores it under the given key; on error it logs and leaves that
	/// key's existing entry unchanged.
	/// </summary>
	private IEnumerator LoadDictionaryData_Web(string _fileName, TABLEKEY _tableKey)
	{
		WWW www = new WWW("http://tables.example/file_salary_keeper/" + _fileName);
		
		// Waits until the request finishes or fails before error or text is read.
		yield return www;
		
		if( !string.IsNullOrEmpty( www.error ) )
		{
			Debug.LogError("DIC " + _fileName + " : " + www.error);
			yield break;
		}
		
		mTableDataContainer[_tableKey] = CreateDictionaryData( www.text );
		Debug.Log("DIC "+ _fileName);
	}
	
	/// <summary>
	/// Same pattern as LoadDictionaryData_Web, but parses rows into lists grouped by their first
	/// field.
	/// </summary>
	private IEnumerator LoadListDictionaryData_Web(string _fileName, TABLEKEY_ListType _tableKey)
	{
		WWW www = new WWW("http://tables.example/file_salary_keeper/" + _fileName);
		
		yield return www;
		
		if( !string.IsNullOrEmpty( www.error ) )
		{
			Debug.LogError("DIC " + _fileName + " : " + www.error);
			yield break;
		}
		
		mListDicContainer[_tableKey] = CreateListDictionaryData( www.text );
		Debug.Log("List DIC " + _fileName);
	}
	
	/// <summary>
	/// Hero download, routed through CreateDictionaryDataHero so the grade key lists are filled as
	/// well.
	/// </summary>
	private IEnumerator LoadDictionaryDataHero_Web(string _fileName)
	{
		WWW www = new WWW("http://tables.example/file_salary_keeper/" + _fileName);
		
		yield return www;
		
		if( !string.IsNullOrEmpty( www.error ) )
		{
			Debug.LogError("DIC " + _fileName + " : " + www.error);
			yield break;
		}
		
		CreateDictionaryDataHero( www.text );
		Debug.Log("HERO : "+ _fileName);
	}

	/// <summary>
	/// Groups rows by their first child's inner XML. For example, rows whose first fields are
	/// SWORD, SWORD and BOW give {SWORD: [row1, row2], BOW: [row3]}. An empty root gives an empty
	/// dictionary, not null.
	/// </summary>
	public Dictionary< string, List< Dictionary<string, string> > > CreateListDictionaryData( string _xmlString )
	{
		Dictionary<string, List< Dictionary<string, string>>> child = new Dictionary<string, List< Dictionary<string, string>>>();
		XmlDocument doc = new XmlDocument();
		// A null resolver stops the parser from fetching external DTDs or entities named in the
		// text.
		doc.XmlResolver = null;
        string result = null;

		doc.LoadXml(_xmlString);
		XmlNode ngroup = doc.DocumentElement;

		if(ngroup.HasChildNodes)
		{
			XmlNodeList xlist1 = ngroup.ChildNodes;

			for(int i = 0; i < xlist1.Count; i++)
			{
				XmlNode item = xlist1[i];

                // The group key is taken from the first child element, so element order in each
                // row matters.
                result = item.ChildNodes[0].InnerXml;

                Dictionary<string, string> data = new Dictionary<string, string>();

                for (int j = 0; j < item.ChildNodes.Count; ++j)
                {
                    // Add throws ArgumentException if one row repeats an element name;
                    // CreateDictionaryData's indexer lets the last one win instead.
                    data.Add(item.ChildNodes[j].Name, item.ChildNodes[j].InnerXml);
                }

                if (child.ContainsKey(result))
                {
                    List<Dictionary<string, string>> t = child[result];
                    t.Add(data);
                }
                else
                {
                    List<Dictionary<string, string>> t = new List<Dictionary<string, string>>();
                    t.Add(data);
                    child.Add(result, t);
                }
			}
		}
		return child;
	}

	/// <summary>
	/// Turns
	/// &lt;root&gt;&lt;row&gt;&lt;key&gt;101&lt;/key&gt;&lt;name&gt;A&lt;/name&gt;&lt;/row&gt;&lt;/root&gt;
	/// into {"101": {"key":"101", "name":"A"}}. Returns null when the root has no children.
	/// </summary>
	private Dictionary<string, Dictionary<string, string>> CreateDictionaryData( string _xmlString )
	{
		XmlDocument doc = new XmlDocument( );
		doc.XmlResolver = null;
		doc.LoadXml( _xmlString );
		XmlNode node = doc.DocumentElement;
		
		if( node.HasChildNodes )
		{
			XmlNodeList groupList = node.ChildNodes;
			Dictionary<string, Dictionary<string, string>> child = new Dictionary<string, Dictionary<string, string>>( );

			for( int i=0; i<groupList.Count; i++ )
			{
				Dictionary<string, string> valueContainer = new Dictionary<string, string>( );
				XmlNode group = groupList[i];
				
				for( int j=0; j<group.ChildNodes.Count; j++ )
				{
					// Every element in the row is kept, including the first, so the row key is
					// also readable as a field.
					valueContainer[group.ChildNodes[j].Name] = group.ChildNodes[j].InnerXml;
				}
				
				// Rows that share a first-field value overwrite each other, so the last row in the
				// file is kept.
				child[group.ChildNodes[0].InnerXml] = valueContainer;
				
			}

			return child;
		}
		
		return null;
	}
	
	/// <summary>
	/// Parses the hero table like CreateDictionaryData and also sorts each hero's key into a grade
	/// list. Each row needs "grade" and "key" elements, because the indexer throws
	/// KeyNotFoundException if one is missing.
	/// </summary>
	private void CreateDictionaryDataHero( string _xmlString )
	{
		XmlDocument doc = new XmlDocument( );
		doc.XmlResolver = null;
		doc.LoadXml( _xmlString );
		XmlNode node = doc.DocumentElement;
		
		if( node.HasChildNodes )
		{
			XmlNodeList groupList = node.ChildNodes;
			Dictionary<string, Dictionary<string, string>> child = new Dictionary<string, Dictionary<string, string>>( );
			Dictionary<string, Dictionary<string, string>> child2 = new Dictionary<string, Dictionary<string, string>>( );
			
			for( int i=0; i<groupList.Count; i++ )
			{
				Dictionary<string, string> valueContainer = new Dictionary<string, string>( );
				XmlNode group = groupList[i];
				
				for( int j=0; j<group.ChildNodes.Count; j++ )
				{
					valueContainer[group.ChildNodes[j].Name] = group.ChildNodes[j].InnerXml;
				}
				
				// The grade strings must match exactly and are case-sensitive. A row whose grade
				// matches none of the five is stored in the full table but added to no key list.
				if(valueContainer["grade"] == "EX")
				{
					mExHeroKey.Add(valueContainer["key"]);
					// EX heroes are the only rows copied into the Hero_Main table as well as the
					// full Hero table.
					child2[group.ChildNodes[0].InnerXml] = valueContainer;
                }
                else if(valueContainer["grade"] == "LEGEND")
				{
					mLegHeroKey.Add(valueContainer["key"]);
				}
				else if(valueContainer["grade"] == "EPIC")
				{
					mEpicHeroKey.Add(valueContainer["key"]);
				}
				else if(valueContainer["grade"] == "RARE")
				{
					mRareHeroKey.Add(valueContainer["key"]);
				}
				else if(valueContainer["grade"] == "NORMAL")
				{
					mNorHeroKey.Add(valueContainer["key"]);
				}
				
				child[group.ChildNodes[0].InnerXml] = valueContainer;
			}
			
			// Both tables are stored only when the root has rows; an empty file leaves earlier
			// hero tables in place.
			mTableDataContainer[TABLEKEY.TABLEKEY_Hero] = child;
			mTableDataContainer[TABLEKEY.TABLEKEY_Hero_Main] = child2;
		}
	}

    /// <summary>
    /// Returns null when the table key was never loaded.
    /// </summary>
    public Dictionary<string, Dictionary<string, string>> GetTableDataDic( TABLEKEY _tableType )
    {
        if (mTableDataContainer.ContainsKey(_tableType))
            return mTableDataContainer[_tableType];

        return null;
    }

    /// <summary>
    /// Returns null if the table or the row is absent, so callers must check before indexing
    /// fields.
    /// </summary>
    public Dictionary<string, string> GetTableDataDic(TABLEKEY _tableType, string _key)
    {
        if(mTableDataContainer.ContainsKey(_tableType))
        {
            if (mTableDataContainer[_tableType].ContainsKey(_key))
                return mTableDataContainer[_tableType][_key];

            return null;
        }

        return null;
    }

    /// <summary>
    /// Unlike the dictionary getters, this returns string.Empty at any missing level: table, row or
    /// field.
    /// </summary>
    public string GetTableDataValue( TABLEKEY _tableType, string _dicKey, string _key )
    {
        if( mTableDataContainer.ContainsKey( _tableType ) )
        {
            if( mTableDataContainer[_tableType].ContainsKey( _dicKey ) )
            {
                if( mTableDataContainer[_tableType][_dicKey].ContainsKey( _key ) )
                    return mTableDataContainer[_tableType][_dicKey][_key];

                return string.Empty;
            }

            return string.Empty;
        }

        return string.Empty;
    }
		
	/// <summary>
	/// Returns the grouped rows for a list table, or null if that type was never loaded.
	/// </summary>
	public Dictionary< string, List< Dictionary<string, string> > > GetTableInfo(TABLEKEY_ListType _keyType)
	{
		if(mListDicContainer.ContainsKey(_keyType))
			return mListDicContainer[_keyType];
		
		return null;
	}
	
	/// <summary>
	/// Takes short grade names (Nor, Rare, Epic, Leg, Ex) that differ from the table's grade
	/// values, and picks a hero key from the matching list.
	/// </summary>
	public string RandomHeroKey( string _grade )
	{
		string heroKey = string.Empty;
		List<string> _tempList = new List<string>();

		if(_grade == "Nor")
		{
			_tempList = mNorHeroKey;
		}
		else if(_grade == "Rare")
		{
			_tempList = mRareHeroKey;
		}
		else if(_grade == "Epic")
		{
			_tempList = mEpicHeroKey;
		}
		else if(_grade == "Leg")
		{
			_tempList = mLegHeroKey;
		}
		else if(_grade == "Ex")
		{
			_tempList = mExHeroKey;
		}

		// The integer overload of Random.Range excludes its upper bound, so with three keys the
		// index is 0, 1 or 2.
		int _temp = UnityEngine.Random.Range(0, _tempList.Count);
		heroKey = _tempList[_temp];

		Debug.Log("Hero Get Key ==== " + heroKey + "___Grade === " + _grade);
		return heroKey;
	}
}
