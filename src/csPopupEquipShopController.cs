/*
 * Box shop where box keys are spent on random equipment. ButtonActionBuyBox records the chosen box
 * and its key cost, sets the box sprites and asks for confirmation through a notice popup tagged
 * "BoxBuy". When Listener receives "BoxBuy", it subtracts the keys, rolls the item in
 * BoxItemSetting and shows the box-open popup. ButtonActionBoxOpen fires the "Open" animation
 * trigger. When Listener receives "BoxOpen", it hides the box and ShowItemResult fills the result
 * panel from the equip table and the rolled item's info. The fields carry state from step to step,
 * so the calls must come in this order.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class csPopupEquipShopController : csPopupBase
{	
	public Text mGoldText;
	public Text mHonorText;
	public Text mKeyText;

	public GameObject mInfoPopup;
	public GameObject mBoxOpenPopup;
	public Image mBoxTop;
	public Image mBoxBottom;
	public Animator mBoxAnim;

	public GameObject mReslutObj;
	public List<Text> mOption_Name = new List<Text>();
	public List<Text> mOption_Value = new List<Text>();
	public Text mItemName;
	public Image mItemImage;
	public Image mItemGrade;
	public Text mAbility_Name;
	public Text mAbility_Value;

	/// <summary>
	/// Blocks repeated open triggers until Listener receives "BoxOpen".
	/// </summary>
	bool mBoxOpenState = false;
	/// <summary>
	/// Box index 0 to 3, set at purchase and read by BoxItemSetting to choose the loot arguments.
	/// </summary>
	int mSelectBoxIndex = 0;
	/// <summary>
	/// Key cost of the selected box, checked before confirmation and subtracted after it. An index
	/// outside 0 to 3 leaves the previous cost in place.
	/// </summary>
	int mBoxKeyCount = 0;
	/// <summary>
	/// Equip table key of the rolled item, taken from its KEY info so ShowItemResult can read its
	/// table row.
	/// </summary>
	string mItemKey = string.Empty;
	string mItemPid = string.Empty;

	public void ShowEquipShop (csPopupController _popup)
	{			
		SetPopup(_popup);
		RefreshList();
	}

	public void RefreshList ()
	{	
		RefreshCash();
	}

	public void ButtonActionInfoPopup (bool _state)
	{
		csBGMManager.PlayEffect("Sound_Button00");
		mInfoPopup.SetActive(_state);
	}

	public void ButtonActionBuyBox (int _index)
	{
		csBGMManager.PlayEffect("Sound_Button00");
		// Goes on only when IsEnableReceiveItem(1) returns false; otherwise Text1023 is shown.
		if (!csEquipItemManager.IsEnableReceiveItem(1))
		{
			mSelectBoxIndex = _index;
			// Costs: box 0 takes 5 keys, box 1 takes 3, box 2 takes 50 and box 3 takes 30.
			if (_index == 0)
			{
				mBoxKeyCount = 5;
				mBoxTop.sprite = csSpriteRESManager.GetInstance().GetSprite("Ui_Box_A_1");
				mBoxBottom.sprite = csSpriteRESManager.GetInstance().GetSprite("Ui_Box_A_2");
			}
			else if (_index == 1)
			{
				mBoxKeyCount = 3;
				mBoxTop.sprite = csSpriteRESManager.GetInstance().GetSprite("Ui_Box_B_1");
				mBoxBottom.sprite = csSpriteRESManager.GetInstance().GetSprite("Ui_Box_B_2");
			}
			else if (_index == 2)
			{
				mBoxKeyCount = 50;
				mBoxTop.sprite = csSpriteRESManager.GetInstance().GetSprite("Ui_Box_E_1");
				mBoxBottom.sprite = csSpriteRESManager.GetInstance().GetSprite("Ui_Box_E_2");
			}
			else if (_index == 3)
			{
				mBoxKeyCount = 30;
				mBoxTop.sprite = csSpriteRESManager.GetInstance().GetSprite("Ui_Box_l_1");
				mBoxBottom.sprite = csSpriteRESManager.GetInstance().GetSprite("Ui_Box_E_2");
			}

			BigInteger key = csCashItemInfoManager.GetInstance().GetItemCountCash(csCashItemInfoManager.CashStateType.CashStateType_BOXKEY, false);
			// This only checks the balance; keys are deducted when the confirmation comes back
			// through Listener.
			if (key >= (BigInteger)mBoxKeyCount)
			{
				mPopupController.ShowNoticePopup("Text1106", "Text1107", this, "BoxBuy", string.Empty, false);
			}
			else
			{			
				mPopupController.ShowSystemPopup("Text1108");
			}
		}
		else
		{
			mPopupController.ShowSystemPopup("Text1023");
		}
	}

	public void ButtonActionBoxOpen ()
	{
		if (!mBoxOpenState)
		{
			csBGMManager.PlayEffect("Sound_Button00");
			mBoxOpenState = true;		
			mBoxAnim.SetTrigger("Open");
		}
	}

	public override void Listener (string _tag, Dictionary<string, string> _info = null)
	{
		if (_tag == "BoxOpen")
		{
			csBGMManager.PlayEffect("Sound_BoxOpen00");
			mBoxOpenState = false;
			mBoxOpenPopup.SetActive(false);
			ShowItemResult();
		}
		else if (_tag == "BoxBuy")
		{
			if (csStringUtill.CheckNetwork())
			{
				// Keys are deducted before the roll, and the balances are refreshed so the key
				// label drops at once.
				csCashItemInfoManager.GetInstance().SubItemCountCash(csCashItemInfoManager.CashStateType.CashStateType_BOXKEY, (BigInteger)mBoxKeyCount, true);
				RefreshList();
				BoxItemSetting();
			}
			else
			{
				mPopupController.ShowSystemPopup("Text1439");
			}
		}
	}

	void BoxItemSetting ()
	{
		if (mSelectBoxIndex == 0)
		{		
			// Each box passes its own grade range and four-entry prob table. Boxes 0 and 2 pass
			// "Accesary" as the first argument, and boxes 1 and 3 pass it as the last.
			string[] prob = {"92", "100", "0", "0"};
			mItemPid = csEquipItemManager.GetRandomEquipItem("Accesary", "NORMAL", "RARE", prob, false, string.Empty);
			mItemKey = csEquipItemManager.GetItemInfo(mItemPid, true)["KEY"];
		}
		else if (mSelectBoxIndex == 1)
		{	
			string[] prob = {"88", "100", "0", "0"};
			mItemPid = csEquipItemManager.GetRandomEquipItem(string.Empty, "NORMAL", "RARE", prob, false, "Accesary");
			mItemKey = csEquipItemManager.GetItemInfo(mItemPid, true)["KEY"];
		}
		else if (mSelectBoxIndex == 2)
		{
			string[] prob = {"0", "75", "99", "100"};
			mItemPid = csEquipItemManager.GetRandomEquipItem("Accesary", "RARE", "LEGEND", prob, false, string.Empty);
			mItemKey = csEquipItemManager.GetItemInfo(mItemPid, true)["KEY"];
		}	
		else if (mSelectBoxIndex == 3)
		{
			string[] prob = {"0", "70", "98", "100"};
			mItemPid = csEquipItemManager.GetRandomEquipItem(string.Empty, "RARE", "LEGEND", prob, false, "Accesary");
			mItemKey = csEquipItemManager.GetItemInfo(mItemPid, true)["KEY"];
		}
		
		BoxOpen();
	}

	void BoxOpen ()
	{
		mBoxOpenPopup.SetActive(true);
	}

	void ShowItemResult ()
	{	
		mReslutObj.SetActive(true);	
		Dictionary<string, string> dicKeyTable = csTableManager.GetInstance().GetTableDataDic(csTableManager.TABLEKEY.TABLEKEY_Equip, mItemKey);
		Dictionary<string, string> dicInfo = csEquipItemManager.GetItemInfo(mItemPid, true);		
		// Fixed at 0, so the per-level increments add nothing and every sub-option with a required
		// level above 0 shows as locked.
		int nSlotLvl = 0;
		mItemName.text = LO.UILabelString(dicKeyTable["name"]);
		mItemGrade.sprite = csSpriteRESManager.GetInstance().GetSprite(csStringUtill.GradeConverterRibonIcon(dicKeyTable["grade"]));
		mItemImage.sprite = csSpriteRESManager.GetInstance().GetSprite(dicKeyTable["icon"]);		
		string saType = dicKeyTable["main_type"];
		Dictionary<string, List<Dictionary<string, string>>> listType = csTableManager.GetInstance().GetTableInfo(csTableManager.TABLEKEY_ListType.TableKey_ListType_EquipStateType);
		mAbility_Name.text = LO.UILabelString(listType[saType][0]["name"]);
		string sType = listType[saType][0]["type"];		
		// A stat type of "NULL" gets no suffix, and any other type gets "%".
		if (sType.Equals("NULL"))
		{
			sType = string.Empty;
		}
		else
		{
			sType = "%";
		}
		float max = 0;
		float min = 0;
		List<float> listMainValue = new List<float>();
		// The base attack stat is a range: main_value_inc holds two numbers separated by ':', and
		// the item has both a min and a max value. A min of 10 and a max of 15 display as "10 -
		// 15". Other stats show one value, formatted with no decimals.
		if (saType != "equip_stat_att_base")
		{
			max = float.Parse(dicKeyTable["main_value_inc"]);
			listMainValue.Add(float.Parse(dicInfo["main_value"]) + max * nSlotLvl);	
		}
		else
		{
			max = float.Parse(dicKeyTable["main_value_inc"].Split(':')[0]);
			min = float.Parse(dicKeyTable["main_value_inc"].Split(':')[1]);
			listMainValue.Add(float.Parse(dicInfo["main_min_value"]) + max * nSlotLvl);
			listMainValue.Add(float.Parse(dicInfo["main_max_value"]) + min * nSlotLvl);
		}
		
		mAbility_Value.text = string.Empty;
		for (int i = 0; i < listMainValue.Count; i++)
		{
			mAbility_Value.text += string.Format("{0:F0}", listMainValue[i]) + sType;
			if (i + 1 < listMainValue.Count)
			{				
				mAbility_Value.text += " - ";
			}
		}
		// The '-'-separated list gives the required slot level for each sub-option. Index i is
		// read for every present, non-"NULL" sub-option key, so the list needs an entry for each
		// of them.
		string[] slotState = dicKeyTable["sub_option_lv"].Split('-');
		for (int i = 0; i < 4; i++)
		{				
			string sTextKey = "SubOP_Key" + (i + 1).ToString();				
			if (dicInfo.ContainsKey(sTextKey))
			{
				if (dicInfo[sTextKey] != "NULL")
				{
					string sKey = dicInfo[sTextKey];					
					sType = csTableManager.GetInstance().GetTableInfo(csTableManager.TABLEKEY_ListType.TableKey_ListType_EquipStateType)[sKey][0]["type"];					
					if (sType.Equals("NULL"))
					{
						sType = string.Empty;
					}
					else
					{
						sType = "%";
					}
					int nNeedSlotLv = int.Parse(slotState[i]);
					string text = "<color=#FFFFFFFF>";
					// When the required level is above nSlotLvl, the name is greyed and the value
					// shows the requirement in orange-red. Otherwise, the rolled value is shown
					// with its suffix.
					if (nNeedSlotLv > nSlotLvl)
					{
						text = "<color=#6A6866FF>";
						mOption_Value[i].text = "<color=#FD4A08FF>( " + LO.UILabelString("Text685").Replace("[VALUE]", nNeedSlotLv.ToString()) + " )</color>";
					}
					else
					{
						mOption_Value[i].text = "<color=#F89C07FF>" + dicInfo["SubOP_Value" + (i + 1).ToString("N0")] + sType + "</color>";
					}
					mOption_Name[i].text = text + LO.UILabelString(csTableManager.GetInstance().GetTableInfo(csTableManager.TABLEKEY_ListType.TableKey_ListType_EquipStateType)[sKey][0]["name"]) + "</color>";
				}
				else
				{
					// A sub-option marked "NULL", or one absent from the item info, shows dashes
					// in both columns.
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

	public void ButtonActionResultClose ()
	{
		csBGMManager.PlayEffect("Sound_Button00");
		mReslutObj.SetActive(false);
	}

	public void RefreshCash ()
	{		
		mGoldText.text = csCashItemInfoManager.GetInstance().GetItemCountCash(csCashItemInfoManager.CashStateType.CashStateType_GOLD, false).ToString();
		mHonorText.text = csCashItemInfoManager.GetInstance().GetItemCountCash(csCashItemInfoManager.CashStateType.CashStateType_HONOR, false).ToString();
		mKeyText.text = csCashItemInfoManager.GetInstance().GetItemCountCash(csCashItemInfoManager.CashStateType.CashStateType_BOXKEY, false).ToString();
	}

	public void ButtonActionShop (string _type)
	{
		if (_type == "Gold" || _type == "Gem")
		{
			mPopupController.ShowShopPopup(2);
		}
		else if (_type == "Honor" || _type == "Ruby")
		{
			mPopupController.ShowShopPopup(0);
		}
		// After opening the shop, this popup closes, even for types that opened nothing.
		ButtonActionClose(false);
	}
}
