/*
 * Item collection popup. ShowItemCollection sets up the popup, groups the player's unlocked
 * equipment pids by item key, then reloads a 15-row buff list and a 15-row collection list. Each
 * collection row asks this class for owned pids with GetCollectionPid, opens the set popup through
 * ShowSetPopup, and reports its new-icon state through NewIconState. The counts from those reports
 * decide whether the global new icon turns off.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class csPopupItemCollection : csPopupBase {
	public csPopupItemCollectionSet mSetPopup = null;
	public OneP.InfinityScrollView.InfinityScrollView mScrollView = null;
	public GameObject mBuffListObj = null;
	public OneP.InfinityScrollView.InfinityScrollView mBuffListScrollView = null;
	public bool mBuffRefresh = false;
	/// <summary>
	/// Maps each equipment key to the pids of owned copies that are not locked; it is rebuilt by
	/// ItemPidListSetting.
	/// </summary>
	Dictionary<string, List<string>> mCollectionItemPidList = new Dictionary<string, List<string>>();
	public List<string> mBuffKeyList = new List<string>();

	int mNewCount = 0;
	int mOldCount = 0;

	public void ShowItemCollection(csPopupController _popup)
	{
		base.SetPopup(_popup);
		ItemPidListSetting();
		RefreshList(true);
	}

	/// <summary>
	/// Items whose LOCKSTATE is "Y" are skipped. Items with no LOCKSTATE entry are included.
	/// </summary>
	public void ItemPidListSetting()
	{
		mCollectionItemPidList.Clear ();

		List<Dictionary<string,string>> item_list = csEquipItemManager.GetEquipItemList(true);

		for(int i=0; i<item_list.Count; i++)
		{
			string key = item_list[i]["KEY"];
			bool state = true;

			if(item_list[i].ContainsKey("LOCKSTATE") && item_list[i]["LOCKSTATE"] == "Y")
			{
				state = false;
			}

			if(state == true)
			{
				if(mCollectionItemPidList.ContainsKey(key))
				{
					// Replaces the stored list with a new copy rather than adding in place, so a
					// list already returned by GetCollectionPid is left unchanged.
					List<string> pid_list = new List<string>(mCollectionItemPidList[key]);
					pid_list.Add(item_list[i]["PID"]);
					mCollectionItemPidList[key] = pid_list;
				}
				else
				{
					List<string> pid_list = new List<string>();
					pid_list.Add(item_list[i]["PID"]);
					mCollectionItemPidList.Add(key, pid_list);
				}
			}
		}
	}

	/// <summary>
	/// Returns null for a key with no unlocked copies, so callers must check for null.
	/// </summary>
	public List<string> GetCollectionPid(string _key)
	{
		if(mCollectionItemPidList.ContainsKey(_key))
		{
			return mCollectionItemPidList[_key];
		}

		return null;
	}

	/// <summary>
	/// Orders the 15 collection keys so the owned buffs come first and the rest follow, each group
	/// in numeric order. If only 03 and 07 have a count, the order is 03, 07, 01, 02, 04 and so on.
	/// The new and old counters are reset because the row reloads report their states again.
	/// </summary>
	public void RefreshList(bool _refresh)
	{
		mNewCount = 0;
		mOldCount = 0;

		mBuffRefresh = false;
		mBuffKeyList.Clear ();

		List<string> list02 = new List<string> ();
		List<string> list04 = new List<string> ();

		for(int i=1; i<=15; i++)
		{
			string key = "colloection_" + i.ToString().PadLeft(2, '0');
			int buff_count = csCashItemInfoManager.GetInstance().GetItemCountInt(key);
			
			if(buff_count > 0)
			{
				mBuffKeyList.Add(key);
			}
			else
			{
				list04.Add(key);
			}
		}

		mBuffKeyList.AddRange (list04);

		mBuffRefresh = true;
		mBuffListScrollView.ResetList ();
		mBuffListScrollView.Setup (15);
		mBuffListScrollView.InternalReload ();

		if(_refresh)
		{
			mScrollView.ResetList ();
			mScrollView.Setup (15);
			mScrollView.InternalReload ();
		}
	}

	public void ShowSetPopup(List<string> _pid, string _key)
	{
		if(_pid.Count > 0)
		{
			mSetPopup.ShowPopup (_pid, _key);
		}
	}

	public void ButtonActionBuffListOn()
	{
		csBGMManager.PlayEffect("Sound_Button00");

		mBuffRefresh = true;
		mBuffListObj.SetActive (true);
		mBuffListScrollView.InternalReload ();
	}

	public void ButtonActionBuffListOff()
	{
		csBGMManager.PlayEffect("Sound_Button00");
		mBuffListObj.SetActive (false);
	}

	/// <summary>
	/// Each item slot of a reloaded row reports once. A true state counts as new. A false state
	/// counts as old and turns a stored "NEW" for that key into "N". When at least 39 reports have
	/// arrived, none of them new, and the destiny check finds no new icon, the global new icon is
	/// turned off.
	/// </summary>
	public void NewIconState(bool _state, string _key)
	{
		if (_state)
			mNewCount++;
		else
		{
			string _get_string = csPlayerSecure.GetInstance ().GetString (_key);
			if (_get_string == "NEW")
				csPlayerSecure.GetInstance ().SetString (_key, "N");

			mOldCount++;
		}

		if (mNewCount + mOldCount >= 39 &&
			mNewCount == 0 &&
			!csDestinyManager.CheckDestinyNewIcon ())
		{
			csNewIconController.GetNewIconController ().DicNewIconState (false);
		}
	}
}
