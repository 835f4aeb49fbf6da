/*
 * Drives the mine scene. On load it clears the stored dungeon state and fills the currency texts.
 * InitMine applies the stored sound settings, starts a repeating pickaxe sound and spawns one
 * miner object per filled slot. ButtonActionHome stores each miner's next collection time,
 * destroys the miners and moves to the village scene. Miners take walk targets from GetMoveTarget
 * and give them back with MoveEnd, and both share the mTargetState flags; village button badges
 * are pushed to csNewIconController from RefreshVillageCashNoticeIcon and RefreshCash.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections.Generic;

public class csMineController : csGameController
{
	public Animator mPopupAnim;
	
	public Text mGoldText;
	public Text mGemText;
	public Text mRubyText;
	public Text mHonorText;
	public Text mIncomeText;
	
	public csPopupMinerController mPopupMiner;
	public csPopupController mTutoPopupController;
	
	/// <summary>
	/// Walk points handed out by GetMoveTarget; a point's index matches its busy flag in
	/// mTargetState, so only the first four points are ever handed out.
	/// </summary>
	public List<GameObject> mTargetPoint = new List<GameObject>() {};
	/// <summary>
	/// One busy flag per target point, true while a miner holds that point.
	/// </summary>
	List<bool> mTargetState = new List<bool>() {false, false, false, false};
	
	public GameObject mMinerListBase;
	/// <summary>
	/// Four fixed entries, one per miner slot, so CreateMinerCharacter can assign by slot index 0
	/// to 3; empty slots stay null.
	/// </summary>
	List<GameObject> mMinerList = new List<GameObject>(){ null, null,null,null,};
	
	int mTotalLv = 0;
	
	/// <summary>
	/// Cached on first lookup; GetMineController searches for the object named GameController and
	/// returns null when neither the cache nor that object yields this component.
	/// </summary>
	public static csMineController _instance = null;
	public static csMineController GetMineController()
	{
		if( _instance == null )
		{
			GameObject go = GameObject.Find("GameController");
			if(go != null)
			{
				_instance = go.GetComponent<csMineController>();
			}
		}
		
		return _instance;
	}
	
	//DestroyCall
	void OnDestory()
	{
		_instance = null;
	}
	
	// Use this for initialization
	void Awake()
	{
		// Clears any dungeon state stored by an earlier scene before the mine UI is refreshed.
		csPlayerSecure.GetInstance().SetString("CurrentDungeonState", string.Empty);
		RefreshCash();
		mPopupMiner.RefreshPopup();
		RefreshVillageCashNoticeIcon();
	}
	
	public void RefreshVillageCashNoticeIcon()
	{
		// Gem count read with the extra true argument; 20 or more requests the hero pick badge.
		BigInteger curCount = csCashItemInfoManager.GetInstance().GetItemCountCash(csCashItemInfoManager.CashStateType.CashStateType_GEM, true);
		
		if(curCount >= 20)
		{
			csNewIconController.GetNewIconController().HeroPickNewIconState(true);
		}
		else
		{
			csNewIconController.GetNewIconController().HeroPickNewIconState(false);
		}
		
		bool eventIconState = false;
		
		Dictionary<string, Dictionary<string, string>> GemUseBounsData = csTableManager.GetInstance().GetTableDataDic(csTableManager.TABLEKEY.TABLEKEY_GemUseBouns);
		
		// A missing counter is stored as an empty string, which is read as 0.
		string eventCount = csPlayerSecure.GetInstance().GetString("GemUseEventCount");
		if(eventCount == string.Empty)
			eventCount = "0";
		int iEventCount = int.Parse(eventCount);
		
		// setIndex is the row's position in the table enumeration and forms the suffix of the
		// claimed-flag key. For example, with a used-gem count of 25 and a first row needing 10,
		// the badge turns on unless Gem_Use_Get_State_0 is Y; the loop stops at the first such
		// row.
		int setIndex = 0;
		foreach(string key in GemUseBounsData.Keys)
		{
			int successValue = int.Parse(GemUseBounsData[key]["success_value"]);
			if( iEventCount >= successValue )
			{
				string bReceive = csPlayerSecure.GetInstance().GetString("Gem_Use_Get_State_" + setIndex.ToString());
				if(bReceive != "Y")
				{
					csNewIconController.GetNewIconController().EventNewIconState(true);
					eventIconState = true;
					break;
				}
			}
			
			setIndex++;
		}
		
		{
			// A stored achievement badge also keeps the event badge on.
			string achieveIcon = csPlayerSecure.GetInstance().GetString("AchieveNewIconState");
			if(achieveIcon == "Y")
			{
				eventIconState = true;
			}
			
			if(eventIconState == false)
			{
				// Total main hero levels at which rewards unlock; reward k counts as unclaimed
				// while TotalLv_Get_State_k is not Y. For example, a total of 35 passes 10 and 30,
				// so rewards 0 and 1 are checked.
				List<int> rewardCondition = new List<int> { 10, 30, 90, 150, 200 };
				mTotalLv = csHeroInfoManager.GetTotalMainHeroLev();
				
				
				for(int k = 0; k < rewardCondition.Count; k++)
				{
					if(mTotalLv >= rewardCondition[k])
					{
						string bReceive = csPlayerSecure.GetInstance().GetString("TotalLv_Get_State_" + k.ToString());
						if(bReceive != "Y")
						{
							eventIconState = true;
						}
					}
				}
			}
			
			// Written last so the badge reflects all three sources; with nothing pending it is
			// turned off and stored as N.
			csNewIconController.GetNewIconController().EventNewIconState(eventIconState);
		}
	}
	
	public void InitMine()
	{
		string bgmstate = csPlayerSecure.GetInstance().GetString("BGM_STATE");
		// An empty stored value counts as on, so sound plays until the player turns it off.
		if( bgmstate == "Y" || bgmstate == string.Empty)
		{
			AudioController.SetCategoryVolume("BGM",1.0f);
		}
		else
		{
			AudioController.SetCategoryVolume("BGM",0.0f);
		}
		
		string effstate = csPlayerSecure.GetInstance().GetString("EFF_STATE");
		if(effstate == "Y" || effstate == string.Empty)
		{
			AudioController.SetCategoryVolume("EFFECT",1.0f);
		}
		else
		{
			AudioController.SetCategoryVolume("EFFECT",0.0f);
		}
		
		// Starts the pickaxe sound loop after 3 seconds; MineEffSound reschedules itself each time
		// it runs.
		Invoke("MineEffSound",3.0f);
		
		// Slot keys are read for the four miner slots; an empty key means an empty slot and gets
		// no character.
		for(int k = 0; k < 4; k++)
		{
			string hero_key = csMinerInfoManager.GetKeyFromMinerSlot(k);
			if(hero_key != string.Empty)
			{
				CreateMinerCharacter(hero_key, k);
			}
		}

		mPopupMiner.RefreshPopup();
		
		RefreshCash();
	}
	
	public void CreateMinerCharacter(string _key, int _index)
	{
		GameObject kMinerStaff = csGameObjectManager.GetInstance().GetGameObjectFromPrefabString("MinerBase", "/new_char");
		
		kMinerStaff.transform.parent = mMinerListBase.transform;
		// A negative x scale mirrors the miner horizontally; every miner starts at local position
		// (3, 0).
		kMinerStaff.transform.localScale = new Vector3(-1, 1, 1);
		kMinerStaff.transform.localPosition = new Vector3(3f, 0f, 0);
		
		kMinerStaff.GetComponent<csMineCharacterController>().InitMinerCharacter(_key, _index );
		
		// _index must be 0 to 3, the size of mMinerList.
		mMinerList[_index] = kMinerStaff;
	}
	
	void MineEffSound()
	{
		csBGMManager.PlayEffect("Sound_Pickaxe00");
		
		// The next sound comes after a random 2 to 5 seconds.
		float plusValue = UnityEngine.Random.Range(2.0f, 5.0f);
		Invoke("MineEffSound", plusValue);
	}
	
	public GameObject GetMinerObj(String _key)
	{
		// Returns the first spawned miner whose key equals _key, skipping empty slots; null when
		// none matches.
		for(int k=0; k<mMinerList.Count; k++)
		{
			if(mMinerList[k] != null && mMinerList[k].GetComponent<csMineCharacterController>().mMinerKey.Equals(_key) == true)
			{
				return mMinerList[k];
			}
		}
		
		return null;
	}
	
	public GameObject GetMoveTarget()
	{
		// Claims the first free target point and marks it busy. When every flag is already true,
		// index stays 0, so the first point is returned and its flag is left as it was.
		int index = 0;
		for(int k=0; k<mTargetState.Count; k++)
		{
			if(mTargetState[k] == false)
			{
				index = k;
				mTargetState[k] = true;
			
				break;
			}
		}

		return mTargetPoint[index];
	}
	
	public void MoveEnd(GameObject _obj)
	{
		// Frees the slot of the target point _obj; an unknown or null _obj frees nothing.
		int index = mTargetPoint.IndexOf(_obj);
		
		if(index >= 0 && index < mTargetState.Count)
			mTargetState[index] = false;
	}
	
	public void ButtonActionHome()
	{
		double lcurTime = csTimerCheckedUtill.GetInstance().GetTime();
		for(int k = 0; k < 4; k++)
		{
			string hero_key = csMinerInfoManager.GetKeyFromMinerSlot(k);
			if(hero_key != string.Empty)
			{
				Dictionary<string,string> _MinerInfo = csMinerInfoManager.GetMinerInfo_Table(hero_key);
				
				// The stored level is zero-based, hence the +1; the formula below subtracts
				// (iLv-1) steps.
				int iLv = int.Parse(csMinerInfoManager.GetMinerInfoValue(hero_key, "ReinforceLEV")) + 1;
				
				float fvalue = float.Parse(_MinerInfo["mining_spd"]);
				float fplus = float.Parse(_MinerInfo["mining_spd_inc"]);
				
				// Mining time shrinks by mining_spd_inc per reinforce level: mining_spd 10,
				// mining_spd_inc 0.5 and ReinforceLEV 4 give iLv 5 and 10 - 4 × 0.5 = 8 seconds.
				fvalue = fvalue - ( (iLv-1) * fplus );
				
				// The time from csTimerCheckedUtill plus that duration is stored under the hero
				// key as the next collection time.
				double atime = lcurTime + fvalue;
				
				csPlayerSecure.GetInstance().SetString(hero_key + "_Get_Server_Time", atime.ToString());
			}
		}
		
		// k holds the starting count, so the loop runs once per entry and always destroys and
		// removes the head, leaving mMinerList empty.
		for(int k=mMinerList.Count, k2=0;k2<k;k2++)
		{
			Destroy(mMinerList[0]);
			mMinerList.RemoveAt(0);
		}
		
		// Plays the click, then switches to the village scene through the base controller.
		csBGMManager.PlayEffect( "Sound_Button00" );
		
		(GetMineController() as csMineController).MoveScene( "SceneVillage" );
	}
	
	public void RefreshCash()
	{
		mGoldText.text = csCashItemInfoManager.GetInstance().GetItemCountCash(csCashItemInfoManager.CashStateType.CashStateType_GOLD).ToString();
		BigInteger curGemCount = csCashItemInfoManager.GetInstance().GetItemCountCash(csCashItemInfoManager.CashStateType.CashStateType_GEM);
		BigInteger freeGemCount = csCashItemInfoManager.GetInstance().GetItemCountCash(csCashItemInfoManager.CashStateType.CashStateType_GEMFREE);
		
		// Upper limit for free gems, read from lab item lab_item_10 and parsed as an int.
		int maxGemLimit = int.Parse(csLabManager.GetLabItemValue("lab_item_10"));
		
		mGemText.text = curGemCount.ToString();
		// Shows free gems as count/limit, with the slash and limit wrapped in a white rich-text
		// color tag.
		mRubyText.text = freeGemCount.ToString()+"<color=#FFFFFFFF>/"+maxGemLimit.ToString()+"</color>";
		mHonorText.text = csCashItemInfoManager.GetInstance().GetItemCountCash(csCashItemInfoManager.CashStateType.CashStateType_HONOR).ToString();
		
		// Repeats the 20-gem hero pick check so that a cash refresh also updates that badge.
		BigInteger curCount = csCashItemInfoManager.GetInstance().GetItemCountCash(csCashItemInfoManager.CashStateType.CashStateType_GEM, true);
		
		if(curCount >= 20)
		{
			csNewIconController.GetNewIconController().HeroPickNewIconState(true);
		}
		else
		{
			csNewIconController.GetNewIconController().HeroPickNewIconState(false);
		}
		
		// Income is shown with a G suffix.
		mIncomeText.text = csCashItemInfoManager.GetInstance().GetItemCountCash(csCashItemInfoManager.CashStateType.CashStateType_INCOME).ToString() + "G";
	}
	
	// Use this for initialization
	void Start()
	{
		csBGMManager.PlayBGM( "BGM_00_Mine" );
	}
	
	public void DataSaveError()
	{
		// Opens a notice popup with this controller as listener and the tag SaveError, so closing
		// it reaches Listener.
		csPopupController.GetPopupController().ShowNoticePopup("Text1771", "Text1772", this, "SaveError");
	}
	
	public override void Listener(string _tag, Dictionary<string,string> _info = null)
	{
		// Only the SaveError tag is handled, and it quits the application; other tags are ignored.
		if(_tag == "SaveError")
		{
			Application.Quit();
		}
	}
}
