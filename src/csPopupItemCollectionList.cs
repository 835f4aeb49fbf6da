/*
 * Fills one row of the collection list. Reload turns the row index into a collection key, reads
 * its table row, and fills up to four item slots. For each slot it shows the required level and
 * whether the item is already set, using a flag stored in csPlayerSecure. For slots that are not
 * set, it collects the owned unlocked pids from the parent popup and shows a new icon when one of
 * them reaches the required level. ButtonActionSetItem then uses those collected pids.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using OneP.InfinityScrollView;

public class csPopupItemCollectionList : InfinityBaseItem {
	public csPopupItemCollection mController = null;
	public List<GameObject> mOnObj = new List<GameObject>();
	public List<GameObject> mOffObj = new List<GameObject>();
	public List<Text> mGrade = new List<Text>();
	public List<Text> mItemLv = new List<Text>();
	public List<Image> mItemImage = new List<Image>();
	public Image mBaseImage = null;
	public Text mNameText = null;
	public Text mLevelText = null;
	public Text mDecText = null;
	public List<Image> mButtonImage = new List<Image>();
	public List<Text> mButtonText = new List<Text>();

	string mCollectionKey = string.Empty;
	List<string> mItemKeyList = new List<string>();
	List<int> mItemLvList = new List<int>();
	int mIndex = 0;
	int mCollLv = 0;

	/// <summary>
	/// Owned pids per item key, kept only for slots that are not yet set; it is cleared at the
	/// start of each Reload.
	/// </summary>
	Dictionary<string, List<string>> mGetItemPid = new Dictionary<string, List<string>> ();

	public List<GameObject> mButtonNewIcon = new List<GameObject>();
	
	public override void Reload(InfinityScrollView infinity, int _index)
	{
		mGetItemPid.Clear ();

		mIndex = _index;
		// The index starts at 0, so index 0 gives the key "colloection_01".
		mCollectionKey = "colloection_" + (mIndex + 1).ToString().PadLeft(2, '0');
		
		Dictionary<string, string> get_dic_data = csTableManager.GetInstance().GetTableDataDic(csTableManager.TABLEKEY.TABLEKEY_Collection, mCollectionKey);
		mNameText.text = LO.UILabelString (get_dic_data["name"]);
		mCollLv = csCollectionManager.GetCollectionLev (mCollectionKey);
		int level = mCollLv;

		// A collection at level 0 still uses reward_skill_value1 for its description text.
		if(level < 1)
			level = 1;

		mDecText.text = LO.UILabelString(get_dic_data["dec"]).Replace("[VALUE]", get_dic_data["reward_skill_value" + level.ToString()]);
		
		// The required levels are matched to items by position; "5-10-15" gives 5, 10 and 15 for
		// the first three items.
		string[] split_lv = get_dic_data["temp_lv"].Split ('-');
		
		mItemKeyList.Clear ();
		mItemLvList.Clear ();
		
		for(int i=1; i<=4; i++)
		{
			// A slot whose item key is "NULL" is left out, so the row may hold fewer than four
			// items.
			if(get_dic_data["item_key" + i.ToString()] != "NULL")
			{
				mItemKeyList.Add(get_dic_data["item_key" + i.ToString()]);
				
				if(split_lv.Length > (i-1))
				{
					mItemLvList.Add(int.Parse(split_lv[i-1]));
				}
			}
		}

		// Shows the collection level against the number of items in the collection.
		mLevelText.text = "LV . <color=#FFB636FF>" + mCollLv.ToString() + "</color> / " + mItemKeyList.Count.ToString();

		if(mCollLv == 0)
		{
			mBaseImage.color = new Color(1.0f, 1.0f, 1.0f, 0.5f);
		}
		else
		{
			mBaseImage.color = new Color(1.0f, 1.0f, 1.0f, 1.0f);
		}
		
		for(int i=0; i<4; i++)
		{
			if(mItemKeyList.Count > i)
			{
				mOnObj[i].SetActive(true);
				mOffObj[i].SetActive(false);
				
				mItemImage[i].sprite = csSpriteRESManager.GetInstance().GetSprite(csTableManager.GetInstance().GetTableDataValue(csTableManager.TABLEKEY.TABLEKEY_Equip, mItemKeyList[i], "icon"));
				mGrade[i].text = csStringUtill.GradeConverterOne (csTableManager.GetInstance ().GetTableDataValue (csTableManager.TABLEKEY.TABLEKEY_Equip, mItemKeyList [i], "grade"));
				mItemLv[i].text = "+" + mItemLvList[i].ToString();

				// This flag is set when an item has been placed in the collection; "Y" marks the
				// slot as set.
				string save_key = mCollectionKey + "_" + mItemKeyList[i] + "_SetState";
				string save_s = csPlayerSecure.GetInstance().GetString(save_key);

				if(save_s == "Y")
				{
					mButtonImage[i].sprite = csSpriteRESManager.GetInstance().GetSprite("Ui_Button_14");
					mButtonText[i].text = LO.UILabelString("Text1525");
					mItemImage[i].color = new Color(1.0f, 1.0f, 1.0f, 1.0f);
					mButtonNewIcon[i].SetActive(false);
					mController.NewIconState(false, save_key);
				}
				else
				{
					mButtonImage[i].sprite = csSpriteRESManager.GetInstance().GetSprite("Ui_Button_10");
					mButtonText[i].text = LO.UILabelString("Text1524");
					mItemImage[i].color = new Color(1.0f, 1.0f, 1.0f, 0.5f);

					List<string> _PidList = mController.GetCollectionPid(mItemKeyList[i]);

					if(_PidList != null)
					{
						mGetItemPid.Add(mItemKeyList[i], _PidList);
					}

					// The new icon appears when an owned copy already meets the level needed to
					// set this slot.
					bool state = LevCheck(i);

					mController.NewIconState(state, save_key);
					mButtonNewIcon[i].SetActive(state);
				}
				
			}
			else
			{
				mOnObj[i].SetActive(false);
				mOffObj[i].SetActive(true);
			}
		}
	}

	/// <summary>
	/// Returns true when any owned unlocked copy has LEV at or above the required level. With a
	/// required level of 10 and copies at levels 7 and 12, it returns true. It returns false when
	/// the player owns no copies.
	/// </summary>
	bool LevCheck(int _index)
	{
		string _itemkey = mItemKeyList[_index];

		if(mGetItemPid.ContainsKey(_itemkey))
		{
			List<string> _pid = mGetItemPid[_itemkey];

			for(int i=0; i<_pid.Count; i++)
			{
				Dictionary<string, string> _InfoDic = csEquipItemManager.GetItemInfo(_pid[i], true);

				if(_InfoDic != null)
				{
					int lvint = int.Parse(_InfoDic["LEV"]);

					if(lvint >= mItemLvList[_index])
					{
						return true;
					}
				}
			}

			return false;
		}

		return false;
	}

	/// <summary>
	/// Does nothing for a slot that is already set. Otherwise it opens the set popup with the owned
	/// pids, or shows the system message Text1543 when the player owns no unlocked copy.
	/// </summary>
	public void ButtonActionSetItem(int _index)
	{
		string save_s = csPlayerSecure.GetInstance().GetString(mCollectionKey + "_" + mItemKeyList[_index] + "_SetState");

		if(save_s != "Y")
		{
			csBGMManager.PlayEffect("Sound_Button00");

			if(mGetItemPid.ContainsKey(mItemKeyList[_index]))
			{
				mController.ShowSetPopup(mGetItemPid[mItemKeyList[_index]], mCollectionKey);
			}
			else
			{
				mController.mPopupController.ShowSystemPopup("Text1543");
			}
		}
	}
}
