/*
 * Holds the game's saved fields in one in-memory JSON object, writes it to a per-account local
 * file, and uploads changes to a server. TryToStartSaveManager builds the file name from the login
 * info, and LoadData chooses between the local file and a full server download by comparing the
 * stored data version. Setters record each change in a separate batch, which FlushData sends when
 * a count is reached, when forced, on pause or on WaitForQuit. A failed upload puts its keys back
 * into the batch. Once data is loaded, a timer in Update rewrites the local file, and
 * CheckFirstItemSetting seeds a new account and runs one-time steps guarded by flags.
 */
using System;
using System.Collections.Generic;
using Valvivel.JSON;
using UnityEngine;
using UnityEngine.SceneManagement;

public class csDataReadWriteManager : csEventListener
{
	/// <summary>
	/// Assigned only in GetInstance, not in Awake.
	/// </summary>
	public static csDataReadWriteManager _instance = null;
	public bool mIsSavingState;
	private bool mBlockReloading;
	public bool mIsLoginState;
	/// <summary>
	/// Full copy of every saved field: the getters read it, and local saves write all of it to the
	/// file.
	/// </summary>
	public JSONObject mInfoJson = new JSONObject();
	/// <summary>
	/// Holds only the fields set since the last flush; a key set twice before a flush is sent once,
	/// with its latest value.
	/// </summary>
	public JSONObject mChangedDataJson = new JSONObject();
	/// <summary>
	/// Ends with "/" so the file name can be appended directly; mFileName stays empty until a login
	/// is found, and several methods return early while it is.
	/// </summary>
	private string mFilePath = string.Empty;
	private string mFileName = string.Empty;
	public Dictionary<string, string> mFirstTempContainer = new Dictionary<string, string>();
	private JSONObject mTempLocalSaveContainer = new JSONObject();
	private bool mIsUpdate;
	private float mUpdateTime;
	/// <summary>
	/// Set by each setter and cleared by each local save, so the timer does not rewrite an
	/// unchanged file.
	/// </summary>
	private bool mIsChangedData;
	private float tempTime;
	public delegate void StartSaveManagerCallBack(csDataReadWriteManager.SavedDataStatus _savedStatus);
	public enum SavedDataStatus
	{
		SavedDataStatus_LoadFail,
		SavedDataStatus_First_Make,
		SavedDataStatus_LoadLocalFile,
		SavedDataStatus_LoadServerFile
	}
	public delegate void FlushEventHandler();
	/// <summary>
	/// Compulsion uploads at once, Default uploads once the batch reaches UNITY_FLUSH_DATA_COUNT
	/// fields, and Wait never uploads from the setter.
	/// </summary>
	public enum FlushState
	{
		FlushState_Default,
		FlushState_Compulsion,
		FlushState_Wait
	}
	private void Awake()
	{
		// Keeps the pending batch and the save timer alive across scene loads.
		UnityEngine.Object.DontDestroyOnLoad(base.transform.gameObject);
	}
	/// <summary>
	/// AddComponent runs Awake straight away, before _instance is assigned and before CustomInit
	/// runs on the first call.
	/// </summary>
	public static csDataReadWriteManager GetInstance()
	{
		if (csDataReadWriteManager._instance == null)
		{
			GameObject gameObject = new GameObject("DataReadWriteManager");
			gameObject.AddComponent<csDataReadWriteManager>();
			if (csStaticGameSetting.UNITY_BATTERY_CHECK_ENABLE)
			{
				gameObject.AddComponent<csBatteryCheckController>();
			}
			csDataReadWriteManager._instance = gameObject.GetComponent<csDataReadWriteManager>();
			csDataReadWriteManager._instance.CustomInit();
		}
		return csDataReadWriteManager._instance;
	}
	public void CustomInit()
	{
		csPlayerSecure.GetInstance();
		this.mFilePath = Application.persistentDataPath + "/";
	}
	/// <summary>
	/// A _savedServerVer of -1 means no server version is known, so LoadData keeps any non-empty
	/// local file whatever its version.
	/// </summary>
	public void TryToStartSaveManager(int _savedServerVer = -1)
	{
		Dictionary<string, string> loginInfo = csSolrofenAccountManager.GetInstance().GetLoginInfo();
		if (loginInfo != null)
		{
			Debug.Log("로그인 정보 있음");
			// For example, TYPE "G" and UID "123" give the file "G_123"; a missing key throws
			// KeyNotFoundException.
			this.mFileName = loginInfo["TYPE"] + "_" + loginInfo["UID"];
			this.LoadData(_savedServerVer);
		}
		else
		{
			Debug.Log("로그인 정보 없음");
			// Returns without clearing unless an earlier login already set mFileName.
			this.RemoveAllDataClear("ScenePlayGame");
		}
	}
	public override void Listener(string _tag, Dictionary<string, string> _info = null)
	{
		base.Listener(_tag, _info);
		if (_tag == "CHECK_HAVE_ORIGIALDATA" && base.IsInvoking("RefreshGameSceneNewData"))
		{
			base.CancelInvoke("RefreshGameSceneNewData");
		}
	}
	/// <summary>
	/// The batch count is a number of distinct fields, so setting one key repeatedly never reaches
	/// the threshold on its own.
	/// </summary>
	public void SetStringData(string _key, string _value, csDataReadWriteManager.FlushState _isFlushMode = csDataReadWriteManager.FlushState.FlushState_Default)
	{
		this.mIsChangedData = true;
		this.mInfoJson.SetField(_key, _value);
		this.mChangedDataJson.SetField(_key, _value);
		if (_isFlushMode == csDataReadWriteManager.FlushState.FlushState_Compulsion)
		{
			this.FlushData(null);
		}
		else if (_isFlushMode == csDataReadWriteManager.FlushState.FlushState_Default && this.mChangedDataJson.Count >= csStaticGameSetting.UNITY_FLUSH_DATA_COUNT)
		{
			this.FlushData(null);
		}
	}
	/// <summary>
	/// A missing key gives an empty string rather than null.
	/// </summary>
	public string GetStringData(string _key)
	{
		JSONObject field = this.mInfoJson.GetField(_key);
		if (field == null)
		{
			return string.Empty;
		}
		return field.str;
	}
	/// <summary>
	/// Same batching and flush rules as SetStringData.
	/// </summary>
	public void SetJsonData(string _key, JSONObject _jsonObject, csDataReadWriteManager.FlushState _isFlushMode = csDataReadWriteManager.FlushState.FlushState_Default)
	{
		this.mIsChangedData = true;
		this.mInfoJson.SetField(_key, _jsonObject);
		this.mChangedDataJson.SetField(_key, _jsonObject);
		if (_isFlushMode == csDataReadWriteManager.FlushState.FlushState_Compulsion)
		{
			this.FlushData(null);
		}
		else if (_isFlushMode == csDataReadWriteManager.FlushState.FlushState_Default && this.mChangedDataJson.Count >= csStaticGameSetting.UNITY_FLUSH_DATA_COUNT)
		{
			this.FlushData(null);
		}
	}
	public JSONObject GetJsonData(string _key)
	{
		JSONObject field = this.mInfoJson.GetField(_key);
		if (field == null)
		{
			return null;
		}
		return field;
	}
	/// <summary>
	/// Removes the field from the full copy only: the batch is untouched and mIsChangedData is not
	/// set, so the removal reaches the file only at the next local save caused by another change,
	/// and no flush sends it.
	/// </summary>
	public void RemoveString(string _key)
	{
		this.mInfoJson.RemoveField(_key);
	}
	/// <summary>
	/// Uses unscaled time, so a timeScale of 0 does not stop the cycle; each save still writes only
	/// if data changed.
	/// </summary>
	private void Update()
	{
		if (this.mIsUpdate)
		{
			this.mUpdateTime += Time.unscaledDeltaTime;
			if (this.mUpdateTime >= csStaticGameSetting.UNITY_LOCAL_SAVE_CYCLE_OFFSET)
			{
				this.mUpdateTime = 0f;
				this.AutoSaveData_Local();
			}
		}
	}
	/// <summary>
	/// Resetting the timer delays the first save by one full cycle.
	/// </summary>
	public void StartAutoSaveProcess()
	{
		this.mIsUpdate = true;
		this.mUpdateTime = 0f;
	}
	public void StopAutoSaveProcess()
	{
		this.mIsUpdate = false;
		this.mUpdateTime = 0f;
	}
	public bool IsAutoLocalSaving
	{
		get
		{
			return this.mIsUpdate;
		}
	}
	/// <summary>
	/// An empty batch runs the handler at once and sends nothing.
	/// </summary>
	public void FlushData(csDataReadWriteManager.FlushEventHandler _eventHandler = null)
	{
		if (this.mChangedDataJson.Count == 0)
		{
			if (_eventHandler != null)
			{
				_eventHandler();
			}
			return;
		}
		// The serialize-and-parse round trip makes a new object, so clearing or refilling the
		// batch afterwards does not change what is being sent.
		JSONObject jsonObject = new JSONObject(this.mChangedDataJson.ToString(), -2, false, false);
		// Once cleared, a refused or unanswered upload puts its keys back into the batch.
		this.mChangedDataJson.Clear();
		this.SaveDataElement_Server(jsonObject, _eventHandler);
	}
	/// <summary>
	/// Writes locally only, and only if data changed; nothing is uploaded.
	/// </summary>
	public void SaveData()
	{
		this.AutoSaveData_Local();
	}
	public void RemoveAllDataClear(string _initScene = "ScenePlayGame")
	{
		if (this.mFileName == string.Empty)
		{
			return;
		}
		this.mInfoJson.Clear();
	}
	/// <summary>
	/// mIsChangedData is cleared before keys is checked, so a null key list also drops the flag
	/// without writing.
	/// </summary>
	private void AutoSaveData_Local()
	{
		if (this.mInfoJson == null || this.mFileName == string.Empty || !this.mIsChangedData)
		{
			return;
		}
		this.mIsChangedData = false;
		this.mTempLocalSaveContainer.Clear();
		List<string> keys = this.mInfoJson.keys;
		if (keys == null)
		{
			return;
		}
		foreach (string fieldKey in keys)
		{
			// Each value is serialized with ToString, so a string field "100" is stored as
			// "\"100\"" with its quotes, then both key and value pass through SimpleEncrypt;
			// LoadData reverses this.
			string value = this.mInfoJson.GetField(fieldKey).ToString();
			if (value != string.Empty)
			{
				string key = csStringUtill.SimpleEncrypt(fieldKey);
				string val = csStringUtill.SimpleEncrypt(value);
				this.mTempLocalSaveContainer.SetField(key, val);
			}
		}
		this.tempTime = Time.realtimeSinceStartup;
		// Replaces the whole file; an IO exception is not caught here.
		System.IO.File.WriteAllText(this.mFilePath + this.mFileName, this.mTempLocalSaveContainer.ToString());
		this.mTempLocalSaveContainer.Clear();
	}
	/// <summary>
	/// Same file format as AutoSaveData_Local, but it ignores and leaves mIsChangedData, so it
	/// always writes.
	/// </summary>
	private void Save_LoadedServerData()
	{
		JSONObject saveJson = new JSONObject();
		List<string> keys = this.mInfoJson.keys;
		foreach (string fieldKey in keys)
		{
			string value = this.mInfoJson.GetField(fieldKey).ToString();
			if (value != string.Empty)
			{
				string key = csStringUtill.SimpleEncrypt(fieldKey);
				string val = csStringUtill.SimpleEncrypt(value);
				saveJson.SetField(key, val);
			}
		}
		string contents = saveJson.ToString();
		System.IO.File.WriteAllText(this.mFilePath + this.mFileName, contents);
	}
	/// <summary>
	/// A non-empty file is parsed, an empty file leads to a server download, and a missing file is
	/// created empty before the download.
	/// </summary>
	private void LoadData(int _savedServerVer = -1)
	{
		if (this.mFileName == string.Empty)
		{
			return;
		}
		string path = this.mFilePath + this.mFileName;
		if (System.IO.File.Exists(path))
		{
			string fileText = System.IO.File.ReadAllText(path);
			if (fileText != string.Empty)
			{
				JSONObject loadedJson = new JSONObject(fileText, -2, false, false);
				// Clearing first drops any field not in the file.
				this.mInfoJson.Clear();
				using (List<string>.Enumerator enumerator = loadedJson.keys.GetEnumerator())
				{
					while (enumerator.MoveNext())
					{
						string encryptedKey = enumerator.Current;
						string key = csStringUtill.SimpleDecrypt(encryptedKey);
						// Values were saved as strings, so .str gives the encoded text.
						string encryptedValue = loadedJson.GetField(encryptedKey).str;
						string decryptedValue = csStringUtill.SimpleDecrypt(encryptedValue);
						// Skips values that decode to nothing or only quotes, such as "\"\"" from
						// an empty string field.
						if (decryptedValue.Replace("\"", string.Empty) != string.Empty)
						{
							JSONObject valueJson = new JSONObject(decryptedValue, -2, false, false);
							this.mInfoJson.SetField(key, valueJson);
						}
					}
				}
				// An unset version reads as "0"; a non-numeric stored value makes int.Parse throw.
				int localVersion = int.Parse(csDataReadWriteManager.GetCurrentUserDataVersion());
				// For example, local 3 and server 5 delete the file and reload everything from the
				// server; local 5 with server 5, or a server version of -1, keeps the local data.
				if (_savedServerVer != -1 && localVersion < _savedServerVer)
				{
					Debug.Log("로컬저장 버전이 낮아서 서버에서 불러옵니다.L:" + localVersion + " S:" + _savedServerVer);
					System.IO.File.Delete(path);
					this.TryToLoadServerAllData();
					return;
				}
				Debug.Log("로컬저장 버전이 정상이므로 그냥 진행합니다.L:" + localVersion + " S:" + _savedServerVer);
				// On this path CheckFirstItemSetting runs only when a GameController object
				// exists, while StartAutoSaveProcess runs either way.
				GameObject gameObject = GameObject.Find("GameController");
				if (gameObject != null)
				{
					csLoginGameController component = gameObject.GetComponent<csLoginGameController>();
					if (component != null)
					{
						component.VersionCheck();
					}
					this.CheckFirstItemSetting();
				}
				this.StartAutoSaveProcess();
				return;
			}
			else
			{
				Debug.Log("파일은 있지만 비어있음");
				this.TryToLoadServerAllData();
			}
		}
		else
		{
			Debug.Log("LoadData File Empty");
			// The next LoadData finds this empty file and takes the empty-file branch.
			System.IO.FileStream fileStream = System.IO.File.Create(path);
			fileStream.Close();
			this.TryToLoadServerAllData();
		}
	}
	/// <summary>
	/// An empty stored value becomes "0", so the int.Parse in LoadData always gets a number from
	/// this method.
	/// </summary>
	public static string GetCurrentUserDataVersion()
	{
		string version = csPlayerSecure.GetInstance().GetString("CURRENT_GAME_DATA_VERSION");
		if (version == string.Empty)
		{
			version = "0";
		}
		return version;
	}
	/// <summary>
	/// An empty version is ignored, so the stored version is never blanked.
	/// </summary>
	public static void SetCurrentUserDataVersion(string _version)
	{
		if (_version == string.Empty)
		{
			return;
		}
		csPlayerSecure.GetInstance().SetString("CURRENT_GAME_DATA_VERSION", _version);
		Debug.Log("SetCurrentUserDataVersion:" + _version);
	}
	/// <summary>
	/// Statuses other than Success and Error are ignored: nothing is loaded and the timer is not
	/// started.
	/// </summary>
	public void TryToLoadServerAllData()
	{
		csSolrofenHttpManager.GetInstance().GetUserDataAll(delegate(JSONObject _result, csSolrofenHttpManager.ResponseStatus _status)
		{
			Debug.Log("TryToLoadServerAllData == " + _result.ToString());
			if (_status == csSolrofenHttpManager.ResponseStatus.ResponseStatus_Success)
			{
				JSONObject resultJson = _result.GetField("result");
				string version = resultJson.GetField("VERSION").str;
				JSONObject dataJson = resultJson.GetField("DATA");
				this.mInfoJson.Clear();
				List<string> keys = dataJson.keys;
				foreach (string fieldKey in keys)
				{
					// Keeps a field unless it is null or an empty string; for example, "" is
					// dropped but 0 is kept.
					if (!dataJson.GetField(fieldKey).IsNull && (!dataJson.GetField(fieldKey).IsString || !(dataJson.GetField(fieldKey).str == string.Empty)))
					{
						this.mInfoJson.SetField(fieldKey, dataJson.GetField(fieldKey));
					}
				}
				// Stored so the next LoadData can compare it with the server's version.
				csDataReadWriteManager.SetCurrentUserDataVersion(version);
				this.StartAutoSaveProcess();
				GameObject gameObject = GameObject.Find("GameController");
				Debug.Log("성공해서 버전체크로 아이템 갯수" + this.mInfoJson.Count);
				if (gameObject != null)
				{
					csLoginGameController component = gameObject.GetComponent<csLoginGameController>();
					if (component != null)
					{
						component.VersionCheck();
					}
				}
				// Runs before Save_LoadedServerData, so the local file holds whatever
				// CheckFirstItemSetting leaves in mInfoJson; FlushData then sends anything batched
				// meanwhile.
				this.CheckFirstItemSetting();
				this.Save_LoadedServerData();
				this.FlushData(null);
			}
			else if (_status == csSolrofenHttpManager.ResponseStatus.ResponseStatus_Error)
			{
				// An Error status is taken as no server copy, and the whole current mInfoJson is
				// uploaded; CheckFirstItemSetting runs whether or not that upload succeeds, but
				// the timer starts only on success.
				csSolrofenHttpManager.GetInstance().SetUserDataAll(delegate(JSONObject _result2, csSolrofenHttpManager.ResponseStatus _status2)
				{
					Debug.Log("서버에 데이터가 없어서 SetAll == " + _result2.ToString());
					if (_status2 == csSolrofenHttpManager.ResponseStatus.ResponseStatus_Success)
					{
						Debug.Log("SetAll Success");
						GameObject gameObject = GameObject.Find("GameController");
						if (gameObject != null)
						{
							csLoginGameController component = gameObject.GetComponent<csLoginGameController>();
							if (component != null)
							{
								component.VersionCheck();
							}
						}
						this.StartAutoSaveProcess();
					}
					else
					{
						Debug.Log("SetAll Fail");
					}
					this.CheckFirstItemSetting();
				}, this.mInfoJson);
			}
		});
	}
	/// <summary>
	/// Sends the whole mInfoJson, not the batch, and leaves mChangedDataJson as it is; a failure is
	/// reported to the first controller found, in the order village, play, mine, main.
	/// </summary>
	public void SaveDataAll_Server(bool _msg)
	{
		csSolrofenHttpManager.GetInstance().SetUserDataAll(delegate(JSONObject _result, csSolrofenHttpManager.ResponseStatus _status)
		{
			if (_status == csSolrofenHttpManager.ResponseStatus.ResponseStatus_Success)
			{
				if (_msg)
				{
					csPopupController popupController = csPopupController.GetPopupController();
					popupController.ShowSystemPopup("Text305");
				}
			}
			else if (csVillageGameController.GetVillageContrller())
			{
				csVillageGameController.GetVillageContrller().DataSaveError();
			}
			else if (csPlayGameController.GetGameController())
			{
				csPlayGameController.GetGameController().DataSaveError();
			}
			else if (csMineController.GetMineController())
			{
				csMineController.GetMineController().DataSaveError();
			}
			else if (csMainGameController.GetGameController())
			{
				csMainGameController.GetGameController().DataSaveError();
			}
		}, this.mInfoJson);
	}
	/// <summary>
	/// Uploads only for the login types "G", "F", "A" and "guest"; for any other type nothing is
	/// sent and _eventHandler is not called.
	/// </summary>
	private void SaveDataElement_Server(JSONObject _jsonObject, csDataReadWriteManager.FlushEventHandler _eventHandler = null)
	{
		string loginAccountInfo = csSolrofenAccountManager.GetInstance().GetLoginAccountInfo("GAME_INFO_LOGIN_TYPE");
		if (loginAccountInfo == "G" || loginAccountInfo == "F" || loginAccountInfo == "A" || loginAccountInfo == "guest")
		{
			csSolrofenHttpManager.GetInstance().SetUserDataElement(delegate(JSONObject _result, csSolrofenHttpManager.ResponseStatus _status)
			{
				if (_status == csSolrofenHttpManager.ResponseStatus.ResponseStatus_Success)
				{
					if (_eventHandler != null)
					{
						_eventHandler();
					}
				}
				else if (_status == csSolrofenHttpManager.ResponseStatus.ResponseStatus_Data_Version_Error || _status == csSolrofenHttpManager.ResponseStatus.ResponseStatus_Toten_Expire)
				{
					if (csVillageGameController.GetVillageContrller())
					{
						csVillageGameController.GetVillageContrller().DataSaveError();
					}
					else if (csPlayGameController.GetGameController())
					{
						csPlayGameController.GetGameController().DataSaveError();
					}
					else if (csMineController.GetMineController())
					{
						csMineController.GetMineController().DataSaveError();
					}
					else if (csMainGameController.GetGameController())
					{
						csMainGameController.GetGameController().DataSaveError();
					}
				}
				else
				{
					// A refused or unanswered upload puts its keys back, unless set again since, for
					// the next flush to send, and a waiting quit goes on.
					foreach (string fieldKey in _jsonObject.keys)
					{
						if (!this.mChangedDataJson.HasField(fieldKey))
						{
							this.mChangedDataJson.SetField(fieldKey, _jsonObject.GetField(fieldKey));
						}
					}
					if (_eventHandler != null)
					{
						_eventHandler();
					}
				}
			}, _jsonObject);
		}
	}
	/// <summary>
	/// The timer is stopped first, then the local file is written, then the batch is sent; the
	/// handler runs after the upload answers, or at once if the batch is empty. The timer stays
	/// stopped afterwards.
	/// </summary>
	public void WaitForQuit(csDataReadWriteManager.FlushEventHandler _eventHandler = null)
	{
		this.StopAutoSaveProcess();
		this.AutoSaveData_Local();
		this.FlushData(_eventHandler);
	}
	/// <summary>
	/// On pause only the server flush runs; the local file is not written here.
	/// </summary>
	private void OnApplicationPause(bool pauseStatus)
	{
		if (pauseStatus)
		{
			this.FlushData(null);
		}
	}
	/// <summary>
	/// A first launch (FirstSetting_Launch not "Y") clears the data and seeds a starting hero,
	/// weapon and cash, then sets the flags of the one-time steps below so they are skipped. The
	/// steps after that block run on every call, each one-time step setting its flag to "Y" when
	/// done.
	/// </summary>
	public void CheckFirstItemSetting()
	{
		string firstSetting = csPlayerSecure.GetInstance().GetString("FirstSetting_Launch");
		if (firstSetting != "Y")
		{
			// Clearing first means a new account starts from only the seeded values.
			this.mInfoJson.Clear();
			csPlayerSecure.GetInstance().SetString("Current_HERO_Slot_0", "Hero_56");
			csHeroInfoManager.AddHeroCount("Hero_56", true, 1);
			csHeroInfoManager.AddValueHeroInfo("Hero_56", "StatPoint", 6);
			int time = csTimerCheckedUtill.GetInstance().GetTime();
			// The beginner missions' 24 hours count from here.
			csPlayerSecure.GetInstance().SetString("Beginner_Server_Time", time.ToString());
			Dictionary<string, Dictionary<string, string>> equipTable = csTableManager.GetInstance().GetTableDataDic(csTableManager.TABLEKEY.TABLEKEY_Equip);
			// The starting weapon comes from the Item_Type_01 row; a missing row throws.
			Dictionary<string, string> equipRow = equipTable["Item_Type_01"];
			Dictionary<string, string> itemInfo = new Dictionary<string, string>();
			itemInfo["PID"] = csEquipItemManager.GetNewWeaponPid();
			itemInfo["EQ_HERO"] = string.Empty;
			string itemKey = equipRow["key"];
			itemInfo["KEY"] = itemKey;
			itemInfo["LEV"] = "0";
			itemInfo["main_type"] = "equip_stat_att_base";
			itemInfo["main_min_value"] = "2";
			itemInfo["main_max_value"] = "15";
			itemInfo["SubOP_Key1"] = "equip_stat_str_plus";
			itemInfo["SubOP_Value1"] = "1";
			csEquipItemManager.SetItemInfo(itemInfo["PID"], itemInfo);
			// Adds 50 of the INCOME cash type.
			csCashItemInfoManager.GetInstance().SetItemCountCash(csCashItemInfoManager.CashStateType.CashStateType_INCOME, 50L);
			csHeroInfoManager.SetSelectMainHeroSlot(0);
			csHeroInfoManager.SetSelectMainHeroSlot(0);
			// Setting these flags now keeps the one-time steps below from running for a new
			// account.
			csPlayerSecure.GetInstance().SetString("FirstSetting_Launch", "Y");
			csTimerCheckedUtill.GetInstance().GemUseTimeSetting();
			csPlayerSecure.GetInstance().SetString("HeroStat_Renewal", "Y");
			csPlayerSecure.GetInstance().SetString("HeroInfo_05_30", "Y");
			csPlayerSecure.GetInstance().SetString("Hero_SkillRenewal", "Y");
			csPlayerSecure.GetInstance().SetString("Update_06_18_Equip_Pid", "Y");
			csPlayerSecure.GetInstance().SetString("InventorySlotReset", "Y");
			csPlayerSecure.GetInstance().SetString("Update_ItemCollection_NewIcon", "Y");
			csPlayerSecure.GetInstance().SetString("Update_05_06", "Y");
			csPlayerSecure.GetInstance().SetString("Update_05_15", "Y");
			csPlayerSecure.GetInstance().SetString("Update_05_22_1", "Y");
			this.FlushData(null);
		}
		string weaponPid = csPlayerSecure.GetInstance().GetString("WeaponAutoIncrement_PID");
		if (weaponPid == string.Empty)
		{
			// Seeded only when empty, so an existing counter is never reset.
			csPlayerSecure.GetInstance().SetString("WeaponAutoIncrement_PID", "2000");
		}
		// Runs on every call, not only on first launch.
		csEquipItemManager.RefreshAndFixItemList();
		string startVersion = csPlayerSecure.GetInstance().GetString("User_Start_Version");
		if (startVersion == string.Empty)
		{
			csPlayerSecure.GetInstance().SetString("User_Start_Version", csStringUtill.GetGameVersion());
		}
		string bgmState = csPlayerSecure.GetInstance().GetString("BGM_STATE");
		// An empty value counts as on, so a player who never changed the setting gets full volume.
		if (bgmState == "Y" || bgmState == string.Empty)
		{
			AudioController.SetCategoryVolume("BGM", 1f);
		}
		else
		{
			AudioController.SetCategoryVolume("BGM", 0f);
		}
		string effectState = csPlayerSecure.GetInstance().GetString("EFF_STATE");
		if (effectState == "Y" || effectState == string.Empty)
		{
			AudioController.SetCategoryVolume("EFFECT", 1f);
		}
		else
		{
			AudioController.SetCategoryVolume("EFFECT", 0f);
		}
		string update0506 = csPlayerSecure.GetInstance().GetString("Update_05_06");
		if (update0506 != "Y")
		{
			// Copies each "<n>_MAX_STAGE_LEVEL" to "MAX_STAGE_LEVEL_<n>" for n = 1 to 6 and 101 to
			// 106, defaulting to "1"; i + 100 is added before the string is joined, so i = 2 reads
			// "102_MAX_STAGE_LEVEL".
			for (int i = 1; i <= 6; i++)
			{
				string stageLevel = csPlayerSecure.GetInstance().GetString(i + "_MAX_STAGE_LEVEL");
				if (stageLevel == string.Empty)
				{
					stageLevel = "1";
				}
				csPlayerSecure.GetInstance().SetString("MAX_STAGE_LEVEL_" + i, stageLevel);
				stageLevel = csPlayerSecure.GetInstance().GetString(i + 100 + "_MAX_STAGE_LEVEL");
				if (stageLevel == string.Empty)
				{
					stageLevel = "1";
				}
				csPlayerSecure.GetInstance().SetString("MAX_STAGE_LEVEL_" + (i + 100), stageLevel);
			}
			csPlayerSecure.GetInstance().SetString("Update_05_06", "Y");
		}
		string update0515 = csPlayerSecure.GetInstance().GetString("Update_05_15");
		if (update0515 != "Y")
		{
			string clearIndex = csPlayerSecure.GetInstance().GetString("Wanted_Clear_Index");
			// Appends each cleared j from 1 to 50 and "_" to the existing index; keys are padded
			// to two digits, as in "wanted_03_Clear_State". For example, clearing 3 and 12 from an
			// empty index gives "3_12_".
			for (int j = 1; j < 51; j++)
			{
				string clearState = csPlayerSecure.GetInstance().GetString("wanted_" + j.ToString().PadLeft(2, '0') + "_Clear_State");
				if (clearState == "Y")
				{
					clearIndex = clearIndex + j + "_";
					csPlayerSecure.GetInstance().SetString("Wanted_Clear_Index", clearIndex);
				}
			}
			csPlayerSecure.GetInstance().SetString("Update_05_15", "Y");
		}
		string update0522 = csPlayerSecure.GetInstance().GetString("Update_05_22_1");
		if (update0522 != "Y")
		{
			// Combines the lists returned for true and for false.
			List<string> enableHeroKeyList = csHeroInfoManager.GetEnableHeroKeyList(true, string.Empty);
			enableHeroKeyList.AddRange(csHeroInfoManager.GetEnableHeroKeyList(false, string.Empty));
			Dictionary<string, Dictionary<string, string>> heroTable = csTableManager.GetInstance().GetTableDataDic(csTableManager.TABLEKEY.TABLEKEY_Hero);
			Dictionary<string, Dictionary<string, string>> expTable = csTableManager.GetInstance().GetTableDataDic(csTableManager.TABLEKEY.TABLEKEY_CharEXP);
			for (int k = 0; k < enableHeroKeyList.Count; k++)
			{
				string heroKey = enableHeroKeyList[k];
				Dictionary<string, string> heroInfo = csHeroInfoManager.GetHeroInfo(heroKey);
				int level = int.Parse(heroInfo["LEV"]);
				// Level 1 heroes are skipped, since there is no previous level to check.
				if (level > 1)
				{
					long heroExp = long.Parse(heroInfo["HeroEXP"]);
					string grade = heroTable[heroKey]["grade"];
					// An unknown grade leaves the prefix empty, so the lookup key is only the
					// padded level, such as "04".
					string key = string.Empty;
					if (grade != null)
					{
						if (!(grade == "NORMAL"))
						{
							if (!(grade == "RARE"))
							{
								if (!(grade == "EPIC"))
								{
									if (!(grade == "LEGEND"))
									{
										if (grade == "EX")
										{
											key = "ex_lv_";
										}
									}
									else
									{
										key = "legend_lv_";
									}
								}
								else
								{
									key = "epic_lv_";
								}
							}
							else
							{
								key = "rare_lv_";
							}
						}
						else
						{
							key = "normal_lv_";
						}
					}
					// Uses the accumulated exp of the previous level, e.g. a RARE hero at level 5
					// is checked against "rare_lv_04".
					if (expTable.ContainsKey(key + (level - 1).ToString().PadLeft(2, '0')))
					{
						long accureExp = long.Parse(expTable[key + (level - 1).ToString().PadLeft(2, '0')]["accure_exp"]);
						// Exp is only raised, never lowered: with accure_exp 1200 and HeroEXP 900
						// the hero gets 1200 and CURRENT_EXP "0"; with HeroEXP 1500 nothing
						// changes.
						if (accureExp > heroExp)
						{
							heroInfo["HeroEXP"] = accureExp.ToString();
							heroInfo["CURRENT_EXP"] = "0";
							csHeroInfoManager.SetHeroInfo(heroKey, heroInfo);
						}
					}
				}
			}
			csPlayerSecure.GetInstance().SetString("Update_05_22_1", "Y");
		}
		// Sends whatever the steps above left in the batch.
		this.FlushData(null);
		this.CheckUserADID();
		csMainGameController.Update_Info_Change();
	}
	public void CheckUserADID()
	{
		// Asks the plugin for the ADID only while none is stored.
		string adid = csPlayerSecure.GetInstance().GetString("User_ADID");
		if (adid == string.Empty)
		{
			csAndroidPlugInManager.GetInstance().Get_ADID();
		}
	}
}
