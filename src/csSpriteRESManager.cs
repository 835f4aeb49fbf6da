/*
 * Loads sprites and popup prefabs from Resources and caches them for lookup by name. A lazily
 * created singleton survives scene changes and fills one static sprite dictionary, which later
 * loads overwrite on name collisions. LoadDefaultResource runs a coroutine that loads sprite
 * atlases and single textures one per frame and then starts a parallel coroutine for each popup
 * prefab. All of these steps report progress through one shared counter. InitLoadCharSprite adds
 * one hero's sprite pack on demand, and GetSprite reads from the dictionary.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class csSpriteRESManager : MonoBehaviour
{
	/// <summary>
	/// Set only by GetInstance, which creates a new GameObject when this is null.
	/// </summary>
	public static csSpriteRESManager _instance = null;
	/// <summary>
	/// Static and keyed by sprite name, so every load path shares it; a later sprite with the same
	/// name replaces the earlier one.
	/// </summary>
	public static Dictionary<string, Sprite> mSpriteContainer = new Dictionary<string, Sprite>();

	/// <summary>
	/// Becomes true only after the default load has started every popup load, not when loading
	/// begins.
	/// </summary>
	private bool isLoadingDefaultRes = false;
	private float tempTime;

    private string[] mResFileContainer_Main = { "images/NewUI/UIIcon_Character", "images/NewUI/UIIcon_ETC", "images/NewUI/UIIcon_ETC_2", "images/NewUI/UIBlurBg_ETC", "images/NewUI/UIIcon_ETC_Big", "images/NewUI/UIIcon_ETC_Point", "images/NewUI/UIIcon_Item", "images/NewUI/UIIcon_Skill", "images/PackingImage/ETC_Sprite_01" };

    /// <summary>
    /// Number of progress steps in one default load: 9 atlas files plus 22 single sprites give 31,
    /// and 43 popup prefabs bring the total to 74.
    /// </summary>
    private int maxItemCount = 74;

    /// <summary>
    /// Hero keys whose sprite pack is already loaded; the stored value is always "Y", only the key
    /// matters.
    /// </summary>
    public Dictionary<string, string> mLoadedInfo = new Dictionary<string, string>();
    /// <summary>
    /// Keeps a reference to each preloaded popup asset.
    /// </summary>
    public List<UnityEngine.Object> mPreloadContainer = new List<UnityEngine.Object>();
    /// <summary>
    /// Shared progress counter; it is never reset, so only the first default load ends exactly at
    /// maxItemCount.
    /// </summary>
    public int mCountLoad = 0;

    private void Awake()
	{
		// Keeps the manager alive across scene loads so the cached sprites and preloaded assets
		// stay available.
		DontDestroyOnLoad(this.gameObject);
	}

	public static csSpriteRESManager GetInstance()
	{
		if (_instance == null)
		{
			// Adding the component also runs Awake, which marks the new object DontDestroyOnLoad.
			GameObject go = new GameObject("SpriteRESManager");
			_instance = go.AddComponent<csSpriteRESManager>();
			_instance.CustomInit();
		}
		return _instance;
	}

	public void CustomInit()
	{
	}

	public void  LogTime(string _fileName)
	{
	}

	/// <summary>
	/// Loads every sprite in a hero's pack once; repeat calls with the same key return at once.
	/// </summary>
	public void InitLoadCharSprite(string _heroKey)
	{
		if (mLoadedInfo.ContainsKey(_heroKey))
			return;

		Dictionary<string, string> _renderInfo = csTableManager.GetInstance().GetTableDataDic(csTableManager.TABLEKEY.TABLEKEY_Anim_RenderInfo, _heroKey);
		// The pack name comes from the "spritepack" column of the hero's render-info row; if the
		// row lacks it, the dictionary indexer throws before the hero is marked loaded.
		string f_filePath = "images/PackingImage/" + _renderInfo["spritepack"];

		// LoadAll returns every sub-sprite of the packed texture, so one file can add many
		// entries.
		Sprite[] RESSprites = Resources.LoadAll<Sprite>(f_filePath);

		foreach (Sprite s in RESSprites)
		{
			mSpriteContainer[s.name] = s;
		}

		// Marked only after all sprites are stored, so a load that throws part-way is retried on
		// the next call.
		mLoadedInfo[_heroKey] = "Y";
	}

    /// <summary>
    /// Returns null for an unknown name; a name mapped to a failed Resources.Load also yields null,
    /// because the key exists with a null value.
    /// </summary>
    public Sprite GetSprite(string _fileName)
	{
		if (mSpriteContainer.ContainsKey(_fileName))
		{
			return mSpriteContainer[_fileName];
		}
		return null;
	}

    public delegate void DefaultRESLoadState(int _loadedCount, int _totalCount);
    /// <summary>
    /// After a completed default load the listener gets (74, 74) at once and nothing reloads;
    /// before that point every call starts another loading pass.
    /// </summary>
    public void LoadDefaultResource(DefaultRESLoadState _listener)
	{
		if (isLoadingDefaultRes)
		{
			_listener(maxItemCount, maxItemCount);
			return;
		}
		StartCoroutine(LoadCoroutine(_listener));
	}

	IEnumerator LoadCoroutine(DefaultRESLoadState _listener)
	{
		// One step per atlas file: all its sprites are stored, then one frame is waited before
		// progress is reported.
		for(int i=0; i<mResFileContainer_Main.Length; i++)
		{
			string fileName = mResFileContainer_Main[i];
			Sprite[] RESSprites = Resources.LoadAll<Sprite>(fileName);
			LogTime(fileName);
			for (int j=0; j< RESSprites.Length; j++)
			{
				Sprite s = RESSprites[j];
				mSpriteContainer[s.name] = s;
			}
            // Waiting to the end of the frame spreads the loading across frames, so progress can
            // be drawn between steps.
            yield return new WaitForEndOfFrame();
			// Pre-increment makes the first report 1 of 74, not 0.
			_listener(++mCountLoad, maxItemCount);
		}
        
        // Single textures are stored under fixed keys that differ from their file names, so
        // lookups use these keys, for example "Hero_56" for Illust_56.
        mSpriteContainer["Hero_56"] = Resources.Load<Sprite>("images/Textures/Illust_56");
        yield return new WaitForEndOfFrame();
        _listener(++mCountLoad, maxItemCount);

        mSpriteContainer["Hero_57"] = Resources.Load<Sprite>("images/Textures/Illust_57");
        yield return new WaitForEndOfFrame();
        _listener(++mCountLoad, maxItemCount);

        mSpriteContainer["Hero_58"] = Resources.Load<Sprite>("images/Textures/Illust_58");
        yield return new WaitForEndOfFrame();
        _listener(++mCountLoad, maxItemCount);

        mSpriteContainer["Hero_59"] = Resources.Load<Sprite>("images/Textures/Illust_59");
        yield return new WaitForEndOfFrame();
        _listener(++mCountLoad, maxItemCount);

        mSpriteContainer["Hero_60"] = Resources.Load<Sprite>("images/Textures/Illust_60");
        yield return new WaitForEndOfFrame();
        _listener(++mCountLoad, maxItemCount);

        mSpriteContainer["Hero_61"] = Resources.Load<Sprite>("images/Textures/Illust_61");
        yield return new WaitForEndOfFrame();
        _listener(++mCountLoad, maxItemCount);

        mSpriteContainer["Hero_62"] = Resources.Load<Sprite>("images/Textures/Illust_62");
        yield return new WaitForEndOfFrame();
        _listener(++mCountLoad, maxItemCount);

        mSpriteContainer["King_Illust"] = Resources.Load<Sprite>("images/Textures/Illust_King");
        yield return new WaitForEndOfFrame();
        _listener(++mCountLoad, maxItemCount);

        mSpriteContainer["Ui_Map1"] = Resources.Load<Sprite>("images/Textures/Ui_Map1");
        yield return new WaitForEndOfFrame();
        _listener(++mCountLoad, maxItemCount);

        mSpriteContainer["Ui_Map2"] = Resources.Load<Sprite>("images/Textures/Ui_Map2");
        yield return new WaitForEndOfFrame();
        _listener(++mCountLoad, maxItemCount);

        mSpriteContainer["Ui_Map3"] = Resources.Load<Sprite>("images/Textures/Ui_Map3");
        yield return new WaitForEndOfFrame();
        _listener(++mCountLoad, maxItemCount);

        mSpriteContainer["Ui_Map4"] = Resources.Load<Sprite>("images/Textures/Ui_Map4");
        yield return new WaitForEndOfFrame();
        _listener(++mCountLoad, maxItemCount);

        mSpriteContainer["Ui_Map5"] = Resources.Load<Sprite>("images/Textures/Ui_Map5");
        yield return new WaitForEndOfFrame();
        _listener(++mCountLoad, maxItemCount);

        mSpriteContainer["Ui_Map6"] = Resources.Load<Sprite>("images/Textures/Ui_Map6");
        yield return new WaitForEndOfFrame();
        _listener(++mCountLoad, maxItemCount);

        // Boss backgrounds 1 to 8 map to these files in order, and each counts as one progress
        // step.
        mSpriteContainer["Boss_1_Bg"] = Resources.Load<Sprite>("images/Bg/glassland_bg");
        yield return new WaitForEndOfFrame();
        _listener(++mCountLoad, maxItemCount);

        mSpriteContainer["Boss_2_Bg"] = Resources.Load<Sprite>("images/Bg/desert_bg");
        yield return new WaitForEndOfFrame();
        _listener(++mCountLoad, maxItemCount);

        mSpriteContainer["Boss_3_Bg"] = Resources.Load<Sprite>("images/Bg/cave_bg");
        yield return new WaitForEndOfFrame();
        _listener(++mCountLoad, maxItemCount);

        mSpriteContainer["Boss_4_Bg"] = Resources.Load<Sprite>("images/Bg/ice_bg");
        yield return new WaitForEndOfFrame();
        _listener(++mCountLoad, maxItemCount);

        mSpriteContainer["Boss_5_Bg"] = Resources.Load<Sprite>("images/Bg/kingdom_bg");
        yield return new WaitForEndOfFrame();
        _listener(++mCountLoad, maxItemCount);

        mSpriteContainer["Boss_6_Bg"] = Resources.Load<Sprite>("images/Bg/magma_bg");
        yield return new WaitForEndOfFrame();
        _listener(++mCountLoad, maxItemCount);

        mSpriteContainer["Boss_7_Bg"] = Resources.Load<Sprite>("images/Bg/devildom_background");
        yield return new WaitForEndOfFrame();
        _listener(++mCountLoad, maxItemCount);

        mSpriteContainer["Boss_8_Bg"] = Resources.Load<Sprite>("images/Bg/Heaven_bg");
        yield return new WaitForEndOfFrame();
        _listener(++mCountLoad, maxItemCount);

        // LoadPopUp
        StartCoroutine(AsyncLoadResources("Prefabs/popup/PopupAchieve", _listener));
        // Each popup gets its own coroutine; they run together and report in whatever order they
        // finish, after this coroutine has already moved on.
        StartCoroutine(AsyncLoadResources("Prefabs/popup/PopupAttend", _listener));
        StartCoroutine(AsyncLoadResources("Prefabs/popup/PopupAutoPlay", _listener));
        StartCoroutine(AsyncLoadResources("Prefabs/popup/PopupBoss", _listener));
        StartCoroutine(AsyncLoadResources("Prefabs/popup/PopupBossChara", _listener));
        StartCoroutine(AsyncLoadResources("Prefabs/popup/PopupBoxOpen", _listener));
        StartCoroutine(AsyncLoadResources("Prefabs/popup/PopupBossReward", _listener));
        StartCoroutine(AsyncLoadResources("Prefabs/popup/PopupCharaInfo", _listener));
        StartCoroutine(AsyncLoadResources("Prefabs/popup/PopupCharaList", _listener));
        StartCoroutine(AsyncLoadResources("Prefabs/popup/PopupCharaUpgrade", _listener));
        StartCoroutine(AsyncLoadResources("Prefabs/popup/PopupDie", _listener));
        StartCoroutine(AsyncLoadResources("Prefabs/popup/PopupDungeon", _listener));
        StartCoroutine(AsyncLoadResources("Prefabs/popup/PopupEquipBox", _listener));
        StartCoroutine(AsyncLoadResources("Prefabs/popup/PopupEvent", _listener));
        StartCoroutine(AsyncLoadResources("Prefabs/popup/PopupEventShop", _listener));
        StartCoroutine(AsyncLoadResources("Prefabs/popup/PopupHelperMessage", _listener));
        StartCoroutine(AsyncLoadResources("Prefabs/popup/PopupHeroPick", _listener));
        StartCoroutine(AsyncLoadResources("Prefabs/popup/PopupKing", _listener));
        StartCoroutine(AsyncLoadResources("Prefabs/popup/PopupLucifer", _listener));
        StartCoroutine(AsyncLoadResources("Prefabs/popup/PopupMail", _listener));
        StartCoroutine(AsyncLoadResources("Prefabs/popup/PopupMap", _listener));
        StartCoroutine(AsyncLoadResources("Prefabs/popup/PopupMine", _listener));
        StartCoroutine(AsyncLoadResources("Prefabs/popup/PopupMiner", _listener));
        StartCoroutine(AsyncLoadResources("Prefabs/popup/PopupMinerList", _listener));
        StartCoroutine(AsyncLoadResources("Prefabs/popup/PopupNotice", _listener));
        StartCoroutine(AsyncLoadResources("Prefabs/popup/PopupNotice2", _listener));
        StartCoroutine(AsyncLoadResources("Prefabs/popup/PopupNotice3", _listener));
        StartCoroutine(AsyncLoadResources("Prefabs/popup/PopupPayBack", _listener));
        StartCoroutine(AsyncLoadResources("Prefabs/popup/PopupPrologue", _listener));
        StartCoroutine(AsyncLoadResources("Prefabs/popup/PopupReceive", _listener));
        StartCoroutine(AsyncLoadResources("Prefabs/popup/PopupReceive1", _listener));
        StartCoroutine(AsyncLoadResources("Prefabs/popup/PopupReceive_Dia", _listener));
        StartCoroutine(AsyncLoadResources("Prefabs/popup/PopupDungeonReward", _listener));
        StartCoroutine(AsyncLoadResources("Prefabs/popup/PopupSalaryBox", _listener));
        StartCoroutine(AsyncLoadResources("Prefabs/popup/PopupSetting", _listener));
        StartCoroutine(AsyncLoadResources("Prefabs/popup/PopupShop", _listener));
        StartCoroutine(AsyncLoadResources("Prefabs/popup/PopupSkill", _listener));
        StartCoroutine(AsyncLoadResources("Prefabs/popup/PopupStoryConversation", _listener));
        StartCoroutine(AsyncLoadResources("Prefabs/popup/PopupTina", _listener));
        StartCoroutine(AsyncLoadResources("Prefabs/popup/PopupWanted", _listener));
        StartCoroutine(AsyncLoadResources("Prefabs/popup/PopupWantedReward", _listener));
        StartCoroutine(AsyncLoadResources("Prefabs/popup/PopupDungeonInventory", _listener));


        // Destiny
        StartCoroutine(AsyncLoadResources("Prefabs/popup/PopupDestiny", _listener));

        // The returned instance is discarded; only the call's own effects matter here.
        csTableManager.GetInstance();

        // Set while popup loads may still be running, so a later LoadDefaultResource call can
        // report completion before they finish.
        isLoadingDefaultRes = true;
    }

    /// <summary>
    /// Loads one asset asynchronously, keeps a reference to it and adds one progress step when it
    /// finishes.
    /// </summary>
    private IEnumerator AsyncLoadResources(string _path, csSpriteRESManager.DefaultRESLoadState _listener)
    {
        ResourceRequest resourcesRequest = Resources.LoadAsync(_path);

        // Polling isDone once per frame keeps the coroutine suspended until the request completes.
        while (!resourcesRequest.isDone)
            yield return null;

        UnityEngine.Object resObject = resourcesRequest.asset;
        mPreloadContainer.Add(resObject);

        // Shares mCountLoad with the sprite steps, so with 31 sprite steps done the popups count
        // from 32 up to 74.
        _listener(++mCountLoad, maxItemCount);
    }

    public void FirstPopupCreate(string _popup)
    {
    }
}
