/*
 * Shows a popup listing equipment item pids in a scroll view and, for the selected item, fills the
 * ability and sub-option labels from the item's stored info and the Equip and EquipStateType
 * tables. ShowItemList stores the pid list, resets the selection to index 0 and rebuilds the
 * scroll view, and RefreshList then shows details for the first row. Rows call back into
 * ShowItemInfo, which moves the highlight between row objects and recomputes the texts. Confirming
 * opens a notice popup with the "SetItem" tag, and when Listener receives that tag it passes the
 * selected pid and its KEY to mController.ItemSetting and hides the popup.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class csPopupItemMakeSetting : csEventListener
{
	public csPopupItemMakeController mController;
	public OneP.InfinityScrollView.InfinityScrollView mScrollView;
	public bool mPlay;
	public int mSelectIndex;
	/// <summary>
	/// Shared with the rows, which index it by their own row index.
	/// </summary>
	public List<string> mItemPid = new List<string>();
	public List<Text> mOption_Name = new List<Text>();
	public List<Text> mOption_Value = new List<Text>();
	public Text mAbility_Name;
	public Text mAbility_Value;
	/// <summary>
	/// Row count handed to mScrollView.Setup, taken when the list is shown.
	/// </summary>
	int mItemCount;
	/// <summary>
	/// Currently highlighted row object, null until the first ShowItemInfo call.
	/// </summary>
	GameObject mSelectObj;

	public void ShowItemList(List<string> _pid)
	{
		mItemPid = _pid;
		gameObject.SetActive(true);
		mItemCount = mItemPid.Count;
		mSelectIndex = 0;
		RefreshList();
	}

	void RefreshList()
	{
		mScrollView.ResetList();
		// Rows fill themselves in Reload only while mPlay is true.
		mPlay = true;
		mScrollView.Setup(mItemCount);
		// Treats the first entry of PumbaGetItemList as the row for index 0, so an empty pid list
		// fails here or at mItemPid[0].
		ShowItemInfo(mSelectIndex, mScrollView.PumbaGetItemList()[0]);
	}

	public void ShowItemInfo(int _index, GameObject _select)
	{
		// The previous row is unhighlighted before the new one replaces it.
		if (mSelectObj != null)
		{
			mSelectObj.GetComponent<csPopupItemMakeSettingList>().UnSelectItem();
		}
		mSelectObj = _select;
		mSelectObj.GetComponent<csPopupItemMakeSettingList>().SelectItem();
		mSelectIndex = _index;

		string pid = mItemPid[mSelectIndex];
		Dictionary<string, string> takeitem = csEquipItemManager.GetItemInfo(pid, true);
		// If no info is found, the labels keep their previous texts.
		if (takeitem != null)
		{
			string data_key = takeitem["KEY"];
			int level = int.Parse(takeitem["LEV"]);

			Dictionary<string, string> itemdata = csTableManager.GetInstance().GetTableDataDic(csTableManager.TABLEKEY.TABLEKEY_Equip, data_key);
			string mainoption = itemdata["main_type"];
			Dictionary<string, List<Dictionary<string, string>>> mainoptiontable = csTableManager.GetInstance().GetTableInfo(csTableManager.TABLEKEY_ListType.TableKey_ListType_EquipStateType);

			mAbility_Name.text = LO.UILabelString(mainoptiontable[mainoption][0]["name"]);

			string mainoptiontype = mainoptiontable[mainoption][0]["type"];
			// A "NULL" type means a flat value, and any other type gets a percent sign.
			if (mainoptiontype.Equals("NULL"))
			{
				mainoptiontype = string.Empty;
			}
			else
			{
				mainoptiontype = "%";
			}

			float mainoptioninc = 0;
			float mainoptinmax = 0;
			List<float> maintargetvalue = new List<float>();
			int enchant_high = 0;
			// Levels above 15 count as high enchant: level 18 gives enchant_high 3 and
			// enchant_normal 15.
			if (level >= 16)
			{
				enchant_high = level - 15;
			}
			int enchant_normal = level - enchant_high;
			if (mainoption != "equip_stat_att_base")
			{
				mainoptioninc = float.Parse(itemdata["main_value_inc"]);
				float target = float.Parse(takeitem["main_value"]) + mainoptioninc * (float)enchant_normal;

				if (enchant_high > 0)
				{
					// Each high level i adds i times main_high_value_inc, so enchant_high 3 adds
					// it 1+2+3 = 6 times.
					for (int i = 1; i <= enchant_high; i++)
					{
						target = target + float.Parse(itemdata["main_high_value_inc"]) * (float)i;
					}
				}
				maintargetvalue.Add(target);
			}
			else
			{
				// The base attack stat stores "min:max" pairs, so it yields a two-value range.
				mainoptioninc = float.Parse(itemdata["main_value_inc"].Split(':')[0]);
				mainoptinmax = float.Parse(itemdata["main_value_inc"].Split(':')[1]);

				float targetmin = float.Parse(takeitem["main_min_value"]) + mainoptioninc * (float)enchant_normal;
				float targetmax = float.Parse(takeitem["main_max_value"]) + mainoptinmax * (float)enchant_normal;

				if (enchant_high > 0)
				{
					float higoptinmin = float.Parse(itemdata["main_high_value_inc"].Split(':')[0]);
					float higoptinmax = float.Parse(itemdata["main_high_value_inc"].Split(':')[1]);

					for (int i = 1; i <= enchant_high; i++)
					{
						targetmin = targetmin + higoptinmin * (float)i;
						targetmax = targetmax + higoptinmax * (float)i;
					}
				}
				maintargetvalue.Add(targetmin);
				maintargetvalue.Add(targetmax);
			}

			mAbility_Value.text = string.Empty;
			// N0 rounds to whole numbers, and the two range values are joined with " - ".
			for (int i = 0; i < maintargetvalue.Count; i++)
			{
				mAbility_Value.text += maintargetvalue[i].ToString("N0") + mainoptiontype;
				if (i + 1 < maintargetvalue.Count)
				{
					mAbility_Value.text += " - ";
				}
			}

			// One '-'-separated unlock level per sub-option slot, read by slot index.
			string[] suboptionlv = itemdata["sub_option_lv"].Split('-');

			for (int i = 0; i < 4; i++)
			{
				string key = "SubOP_Key" + (i + 1);
				if (takeitem.ContainsKey(key))
				{
					if (takeitem[key] != "NULL")
					{
						string this_option_key = takeitem[key];
						string optiontype = csTableManager.GetInstance().GetTableInfo(csTableManager.TABLEKEY_ListType.TableKey_ListType_EquipStateType)[this_option_key][0]["type"];
						if (optiontype.Equals("NULL"))
						{
							optiontype = string.Empty;
						}
						else
						{
							optiontype = "%";
						}

						int subopen_level = int.Parse(suboptionlv[i]);
						string color = "<color=#FFFFFFFF>";
						// A slot whose unlock level is above the item level gets a dimmed name and
						// shows the Text685 label with [VALUE] set to that level.
						if (subopen_level > level)
						{
							color = "<color=#6A6866FF>";
							mOption_Value[i].text = "<color=#FD4A08FF>( " + LO.UILabelString("Text685").Replace("[VALUE]", subopen_level.ToString()) + " )</color>";
						}
						else
						{
							// Cutting at the first '.' drops the decimals without rounding.
							mOption_Value[i].text = "<color=#F89C07FF>" + takeitem["SubOP_Value" + (i + 1)].Split('.')[0] + optiontype + "</color>";
						}
						mOption_Name[i].text = color + LO.UILabelString(csTableManager.GetInstance().GetTableInfo(csTableManager.TABLEKEY_ListType.TableKey_ListType_EquipStateType)[this_option_key][0]["name"]) + "</color>";
					}
					else
					{
						// A slot stored as "NULL" shows dashes, the same as a missing key below.
						mOption_Name[i].text = "<color=#6A6866FF>--</color>";
						mOption_Value[i].text = "<color=#F89C07FF>--</color>";
					}
				}
				else
				{
					mOption_Name[i].text = "<color=#6A6866FF>--</color>";
					mOption_Value[i].text = "<color=#F89C07FF>--</color>";
				}
			}
		}
	}

	public void ButtonActionSetItem()
	{
		// Passes this object and the "SetItem" tag that Listener checks.
		mController.mController.mPopupController.ShowNoticePopup("Text1647", "Text1648", this, "SetItem", string.Empty, false);
	}

	public override void Listener(string _tag, Dictionary<string, string> _info = null)
	{
		if (_tag == "SetItem")
		{
			// mSelectIndex indexes mItemPid, so the pid is looked up again from the current
			// selection.
			string pid = mItemPid[mSelectIndex];
			string data_key = csEquipItemManager.GetItemInfo(pid, true)["KEY"];
			mController.ItemSetting(pid, data_key);
			ButtonActionClose();
		}
	}

	public void ButtonActionClose()
	{
		// Only hides the popup, and mPlay and the pid list stay as they are.
		gameObject.SetActive(false);
	}
}
