/*
 * Shows one equipment item's details in a popup, refreshes it from the item record and the Equip
 * table, and runs its actions: upgrading, equipping or unequipping on a hero, selling, and
 * locking. ShowInfo stores the item dictionary, and RefrehsItem renders it and recomputes the
 * upgrade price and chance through UpgradePerRefresh. An upgrade decides its result at once, then
 * applies it two seconds later in SuccessUpgrade or FaillUpgrade. Confirmations go through notice
 * popups that call back into Listener with a tag. That callback reads the slot, price and spell
 * state left in fields by the button that opened the popup.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class csPopupInventoryInfo : csEventListener 
{
	/// <summary>
	/// Used in place of the hero controller and inventory when the popup is opened from a dungeon;
	/// most branches try mController or mInventory first and only then this.
	/// </summary>
	public csPopupDungeonInventory mDungeonController;
	public csPopupHeroInfoController mController;
	public csPopupHeroInventory mInventory;
	public csPopupItemUpgrade mUpgradPopup;
	public csPopupItemUpgradeSpell mSpellPopup;
	public GameObject mEmptySpellObj;
	public GameObject mSelectSpellObj;
	public Text mGoldText;
	public Text mGemText;
	public Text mHonorText;
	public GameObject mEffTemping_Red;
	public GameObject mEffTemper_Red;
	public GameObject mDestroyEff;
	public Image mItemLockImage;
	public Text mItemName;
	public Text mItemGrade;
	public Image mItemImage;
	public Text mItemNeedLevel;
	public Image mEquipType;
	public Text mAbility_Name;
	public Text mAbility_Value;
	public Text mEquipStateText;
	public Image mEquipStateButton;
	public Text mUpgradeGoldPrice;
	public Text mUpgradePer;
	public GameObject mChangeObj;
	public Text mChangePrice;
	public csPopupHeroItemChange mChangePopup;
	public List<Text> mOption_Name = new List<Text>();
	public List<Text> mOption_Value = new List<Text>();
	/// <summary>
	/// Item record passed in by the caller; assignment keeps the caller's dictionary, so LEV and
	/// LOCKSTATE changes written here are visible to whoever holds it.
	/// </summary>
	private Dictionary<string,string> mItemInfo = new Dictionary<string, string>();
	/// <summary>
	/// Equip table row for the item's KEY; holds grade, name, icon, prices and stat increments.
	/// </summary>
	private Dictionary<string,string> mItemXmlInfo = new Dictionary<string, string>();

	private string mLockState = string.Empty;

	/// <summary>
	/// Hero that owns the equipment slots; copied from mController when the popup opens and again
	/// before equipping.
	/// </summary>
	private string mHeroKey = string.Empty;
	private int mUpgradeLevel;
	/// <summary>
	/// Target slot picked by ButtonActionEquip or EquipChange; Listener reads it again for the
	/// "WeaponEquip" confirmation.
	/// </summary>
	private int mEmpytSlot = -1;
	/// <summary>
	/// Slot the item already occupies on the hero, or -1 when it was opened from the inventory; set
	/// by ShowInfo and used to choose equip versus unequip.
	/// </summary>
	private int mEquipSlotIndex = -1;
	/// <summary>
	/// Gold cost of the next upgrade, computed by UpgradePerRefresh; it is checked before the roll
	/// and charged in SuccessUpgrade or FaillUpgrade.
	/// </summary>
	private int mUpPrice;
	private int mSellPrice;
	/// <summary>
	/// Percentage points a chosen spell adds to the upgrade chance: 20, 50 or 100 from SelectSpell.
	/// </summary>
	private int mAddSpellType;
	private bool mAddSpellState;
	/// <summary>
	/// True from the roll until the delayed result runs; while set, most buttons are ignored so the
	/// item cannot be changed mid-upgrade.
	/// </summary>
	private bool mUpgradeState;
	public void ShowInfo(Dictionary<string,string> _info,int _equipState = -1)
	{
		// Dims the effects behind the popup; ButtonActionClose turns them back on in the same
		// order of checks.
		if(mController != null)
		{
			mHeroKey = mController.mHeroKey;
			mController.InfoEffState(false);
		}
		if(mInventory != null)
		{
			mInventory.ItemListEffSetting(false);
		}
		else if(mDungeonController != null)
		{
			mDungeonController.ItemListEffSetting(false);
		}
		// A value of 0 or more makes the equip button act as unequip.
		mEquipSlotIndex = _equipState;

		mAddSpellState = false;
		mAddSpellType = 0;
		mUpgradeState = false;
		// Spell and upgrade flags are reset before rendering so that the chance shown by
		// UpgradePerRefresh starts without a bonus.
		RefrehsItem(_info);
		gameObject.SetActive(true);
	}

	public void RefrehsItem(Dictionary<string,string> _info)
	{
		// A null argument re-renders the item already stored, which lets callbacks refresh without
		// passing the record again.
		if(_info != null)
		{
			mItemInfo = _info;
		}

		if(mEquipSlotIndex >= 0)
		{
			mEquipStateText.text = LO.UILabelString("Text692");
			mEquipStateButton.sprite = csSpriteRESManager.GetInstance().GetSprite("Ui_Button_09");
		}
		else
		{
			mEquipStateText.text = LO.UILabelString("Text691");
			mEquipStateButton.sprite = csSpriteRESManager.GetInstance().GetSprite("Ui_Button_09");
		}

		// Throws if the KEY has no row in the Equip table.
		mItemXmlInfo = csTableManager.GetInstance().GetTableDataDic(csTableManager.TABLEKEY.TABLEKEY_Equip)[mItemInfo["KEY"]];

		mUpgradeLevel = int.Parse(mItemInfo["LEV"]);
		int level=0;
		
		// Levels above 15 count separately as high levels: at LEV 18, level is 3 and levelUp below
		// is 15.
		if(mUpgradeLevel >= 16)
		{
			level=mUpgradeLevel -15 ;

		}
		// Name is coloured by grade and followed by the upgrade level, e.g. "(+7)".
		mItemName.text = "<color=" + csStringUtill.GradeTextColor(mItemXmlInfo["grade"])+ ">" + LO.UILabelString(mItemXmlInfo["name"]) + "</color><color=#FEAD07FF> (+" + mUpgradeLevel.ToString() +")</color>";
		mItemGrade.text = csStringUtill.GradeConverterOne(mItemXmlInfo["grade"]);
		mItemImage.sprite = csSpriteRESManager.GetInstance().GetSprite(mItemXmlInfo["icon"]);
		mItemNeedLevel.text = LO.UILabelString("Text682").Replace("[VALUE]",mItemXmlInfo["level"]);
		mEquipType.sprite = csSpriteRESManager.GetInstance().GetSprite("Ui_Icon_Symbol_"
		                                                             +mItemXmlInfo["category"]);
		mLockState = mItemInfo["LOCKSTATE"];
		// A state other than "N" or "Y" leaves the lock icon unchanged.
		if(mLockState == "N")
		{
			mItemLockImage.sprite = csSpriteRESManager.GetInstance().GetSprite("Ui_Icon_Lock3");
		}
		else if(mLockState == "Y")
		{
			mItemLockImage.sprite = csSpriteRESManager.GetInstance().GetSprite("Ui_Icon_Lock1");
		}

		string MainType = mItemXmlInfo["main_type"];
		Dictionary<string,List<Dictionary<string,string>>> stateInfo = 
			csTableManager.GetInstance().GetTableInfo(
				csTableManager.TABLEKEY_ListType.TableKey_ListType_EquipStateType);
		mAbility_Name.text = LO.UILabelString(stateInfo[MainType][0]["name"]);

		// A stat type of "NULL" means a flat value; anything else shows a percent sign.
		string grade = stateInfo[MainType][0]["type"];
		if(grade.Equals("NULL"))
		{
			grade = string.Empty;
		}
		else
		{
			grade = "%";
		}
		float valueInc = 0;
		float value2Inc = 0;
		List<float> valueList = new List<float>();
		int levelUp=mUpgradeLevel-level;
		// Flat stats add main_value_inc for each normal level, plus main_high_value_inc times i
		// for each high level i. With base 100, inc 5, high inc 10 and LEV 18, that is 100 + 5*15
		// + 10*(1+2+3) = 235.
		if(MainType != "equip_stat_att_base")
		{
			valueInc = float.Parse(mItemXmlInfo["main_value_inc"]);

			float value = float.Parse(mItemInfo["main_value"]) + valueInc*levelUp;
			if(level>0)
			{
				for(int i=1 ; i<=level ; i++)
				{
					value += float.Parse(mItemXmlInfo["main_high_value_inc"])*i;
				}
			}
			valueList.Add(value);

		}
		else
		{
			// Attack base stats store "min:max" increments, so both ends of the range grow
			// separately and are shown as "min - max".
			valueInc = float.Parse(mItemXmlInfo["main_value_inc"].Split(':')[0]);
			value2Inc = float.Parse(mItemXmlInfo["main_value_inc"].Split(':')[1]);
			float value1 = float.Parse(mItemInfo["main_min_value"]) + valueInc*levelUp;
			float value2 = float.Parse(mItemInfo["main_max_value"]) + value2Inc*levelUp;
			if(level>0)
			{

				float valueHighInc = float.Parse(mItemXmlInfo["main_high_value_inc"].Split(':')[0]);
				float value2HighInc = float.Parse(mItemXmlInfo["main_high_value_inc"].Split(':')[1]);
				for(int i=1 ; i<=level ; i++)
				{
					value1 += valueHighInc*i;
					value2 += value2HighInc*i;
				}
			}
			valueList.Add(value1);
			valueList.Add(value2);
		}

		mAbility_Value.text = string.Empty;
		for(int i = 0; i < valueList.Count; i++)
		{
			// Formatted with N0, so fractions are rounded and thousands are grouped.
			mAbility_Value.text += valueList[i].ToString("N0") + grade;
			
			if(i+1 < valueList.Count)
			{
				mAbility_Value.text += " - ";
			}
		}
		// sub_option_lv lists four unlock levels joined by '-'; entry i is read only when sub
		// option i+1 exists and is not "NULL".
		string[] subLevel = mItemXmlInfo["sub_option_lv"].Split('-');
		// Assumes mOption_Name and mOption_Value each hold at least four Text entries.
		for(int i = 0; i < 4; i++)
		{
			string keyName = "SubOP_Key" +(i+1).ToString();
			if(mItemInfo.ContainsKey(keyName)){
				if(mItemInfo[keyName] != "NULL")
				{
					string SubMainType = mItemInfo[keyName];
					string grade2 = stateInfo[SubMainType][0]["type"];
					if(grade2.Equals("NULL"))
					{
						grade2 = string.Empty;
					}
					else
					{
						grade2 = "%";
					}
					int levelSub = int.Parse(subLevel[i]);
					string color = "<color=#FFFFFFFF>";
					// A sub option unlocked above the current upgrade level is greyed and shows
					// the level it needs instead of its value.
					if(levelSub > mUpgradeLevel )
					{
						color = "<color=#6A6866FF>";
						mOption_Value[i].text = "<color=#FD4A08FF>( " + LO.UILabelString("Text685").Replace("[VALUE]",levelSub.ToString()) + " )</color>";
					}
					else
					{
						// Only the part before '.' is shown, so "12.5" displays as 12.
						mOption_Value[i].text = "<color=#F89C07FF>" + mItemInfo["SubOP_Value" +(i+1).ToString()].Split('.')[0] + grade2 + "</color>";
					}
					mOption_Name[i].text = color + LO.UILabelString(stateInfo[SubMainType][0]["name"]) + "</color>";
				}
				else 
				{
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
		// Called last because it reads mUpgradeLevel and mItemXmlInfo set above.
		UpgradePerRefresh();
		RefreshCash();
	}

	public void ButtonActionClose()
	{
		// Closing is refused during a pending upgrade so the delayed result still has a visible
		// popup to update.
		if(!mUpgradeState)
		{
			csBGMManager.PlayEffect("Sound_Button00");
			if(mInventory != null)
			{
				// The inventory list is rebuilt on close because equip, sell, lock and upgrade may
				// have changed the item.
				mInventory.RefreshList();
				mInventory.ItemListEffSetting(true);
			}
			else if(mDungeonController != null)
			{
				mDungeonController.ItemListEffSetting(true);
			}
			if(mController != null)
			{
				mController.InfoEffState(true);
			}
			if(mSpellPopup != null && mSpellPopup.gameObject.activeSelf)
			{
				mSpellPopup.ButtonActionClose();
			}
			gameObject.SetActive(false);
		}
	}

	public void ButtonActionUpgrade()
	{
		if(!mUpgradeState)
		{
			if(mSpellPopup != null && mSpellPopup.gameObject.activeSelf)
			{
				mSpellPopup.ButtonActionClose();
			}
		
			csBGMManager.PlayEffect("Sound_Button00");

			// Maximum level is 15, or 25 for EX grade items; only EX items can reach the high
			// levels.
			int GradeLevel = 15;
			if(mItemXmlInfo["grade"] == "EX")
			{
				GradeLevel = 25;
			}
						
			if(mUpgradeLevel < GradeLevel)
			{
				BigInteger GoldCash = csCashItemInfoManager.GetInstance().GetItemCountCash(
					csCashItemInfoManager.CashStateType.CashStateType_GOLD);
				if(GoldCash >= mUpPrice)
				{
					// At 15 or above the player first confirms a risk of destruction; the roll
					// then happens in Listener under "MaxUpgrade". At level 18 the message shows
					// 10 + 2*5 = 20 percent.
					if(mUpgradeLevel >= 15)
					{
						int per = 10;
						int level = mUpgradeLevel-16;
						per = per + level*5;
						if(per > 90)
						{
							per = 90;
						}
						string Message = LO.UILabelString("Text1651").Replace("[VALUE]",per.ToString());
						mController.mPopupController.ShowNoticePopup("Text1652", 
						                                             Message, this, "MaxUpgrade");

					}
					else
					{
						string itemState = csPlayerSecure.GetInstance().GetString("Beginerr_State");
						if(itemState != "End")
						{
							csBeginerrManager.AddBeginerrCount("nebquest_06",1);
						}
						// 퀘스트
						csQuestManager.AddQuestCount("dayquest_06",1);
						// Set before the roll so every guarded button is blocked until the delayed
						// result clears it.
						mUpgradeState = true;
						// 강화확률 계산
						int per = 100 - mUpgradeLevel*10;
						if(per < 2)
						{
							per = 2;
						}
						// Random.Range with ints excludes the top, giving 0 to 99, so pickCont <
						// per succeeds in exactly per cases out of 100. At level 7 the base is 30,
						// or 80 with a 50 bonus spell.
						int pickCont = Random.Range(0,100);
						// The spell item is spent at roll time, before the result is known.
						if(mAddSpellState)
						{
							per += mAddSpellType;
							csCashItemInfoManager.GetInstance().SubItemCountCash(
								csCashItemInfoManager.CashStateType.CashStateType_SPELL_20, 1);
						}
					
						if(per > 100)
						{
							per = 100;
						}
					
						// 강화 이펙트
						csBGMManager.PlayEffect("Sound_Temping00");
						mController.mEffTemping.SetActive(true);
						// The outcome is fixed here; the invoked method only applies it after the
						// two second effect. Gold is not charged until then.
						if(pickCont < per)
						{
							Invoke("SuccessUpgrade",2.0f);
						}
						else
						{
							Invoke("FaillUpgrade",2.0f);
						}
					}

				}
				else
				{
					mController.mPopupController.ShowSystemPopup("Text977");
				}
			}
			else
			{
				mController.mPopupController.ShowSystemPopup("Text1335");			
			}
		}
	}

	/// <summary>
	/// Charges mUpPrice before RefrehsItem runs, so the price paid is the one for the old level.
	/// </summary>
	private void SuccessUpgrade()
	{
		mUpgradeState = false;
		csCashItemInfoManager.GetInstance().SubItemCountCash(
			csCashItemInfoManager.CashStateType.CashStateType_GOLD, mUpPrice);
		RefreshCash();
		// 레벨 업
		mUpgradeLevel = mUpgradeLevel +1;
		// The new level is written into the item record and saved, then the popup is re-rendered
		// from it.
		mItemInfo["LEV"] = mUpgradeLevel.ToString();
		csEquipItemManager.SetItemInfo(mItemInfo["PID"],mItemInfo);
		// Cleared before RefrehsItem so UpgradePerRefresh shows the chance without the used spell.
		mAddSpellState = false;
		RefrehsItem(mItemInfo);
		csBGMManager.PlayEffect("Sound_Enhance00");
		mController.mEffTemping.SetActive(false);
		mEffTemping_Red.SetActive(false);
		// Up to level 16 the normal temper effect plays, higher levels use the red one.
		if(mUpgradeLevel <= 16)
		{
			mController.mEffTeper.SetActive(true);
		}
		else
		{
			mEffTemper_Red.SetActive(true);
		}
		// The result popup is shown with true for success; FaillUpgrade passes false.
		mUpgradPopup.ShowUpgradePopup(mItemInfo["KEY"],mItemInfo["PID"],true);

		bool collectState = false;
		// Locked items skip the collection check below.
		if(mItemInfo.ContainsKey("LOCKSTATE") && mItemInfo["LOCKSTATE"] == "Y")
		{
			collectState = true;
		}
		if(!collectState)
		{
			string CollectKey = csTableManager.GetInstance().GetTableDataValue(csTableManager.TABLEKEY.TABLEKEY_Equip,mItemInfo["KEY"],"collect_key");
			// Collection entries marked "Y" or "NEW" are left alone; otherwise the item's position
			// among item_key1 to item_key4 selects its required level in temp_lv, and reaching it
			// marks the entry "NEW".
			if(CollectKey != "NULL")
			{
				string collState = csPlayerSecure.GetInstance().GetString(CollectKey + "_" + mItemInfo["KEY"] + "_SetState");
				if(collState != "Y" && collState != "NEW")
				{
					Dictionary<string,string> CollectInfo = csTableManager.GetInstance()
						.GetTableDataDic(csTableManager.TABLEKEY.TABLEKEY_Collection,CollectKey);
					string[] levels = CollectInfo["temp_lv"].Split('-');
					for(int i=1 ; i<=4 ; i++)
					{
						string itemKey = CollectInfo["item_key" + i.ToString()];
						if(itemKey == mItemInfo["KEY"])
						{
							int Level = int.Parse(levels[i-1]);
							if(mUpgradeLevel >= Level)
							{
								csPlayerSecure.GetInstance().SetString(CollectKey + "_" + itemKey + "_SetState","NEW");
							}
							break;
						}
					}
				}
			}
		}

		mController.RefreshInfo();
	}

	/// <summary>
	/// Gold is charged on failure too, and the spell bonus is cleared.
	/// </summary>
	private void FaillUpgrade()
	{
		mUpgradeState = false;
		csCashItemInfoManager.GetInstance().SubItemCountCash(
			csCashItemInfoManager.CashStateType.CashStateType_GOLD, mUpPrice);
		RefreshCash();
		mAddSpellState = false;
		bool destroy = false;
		// Only high levels risk destruction: 10 percent at 16, 5 more per level, capped at 90. At
		// 20 that is 30; at 32 and above it stays 90.
		if(mUpgradeLevel >= 16)
		{
			int per = 10;
			int level = mUpgradeLevel-16;
			per = per + level*5;
			if(per > 90)
			{
				per = 90;
			}

			int pickCont = Random.Range(0,100);
			if(pickCont < per)
			{
				destroy = true;
			}
		}
		if(destroy)
		{
			// mUpgradeState is already false here, so the close is not refused.
			ButtonActionClose();
			mEffTemping_Red.SetActive(false);
			mDestroyEff.SetActive(true);
			string itemMessage = LO.UILabelString("Text1654");
			itemMessage = itemMessage.Replace("[VALUE2]",LO.UILabelString(mItemXmlInfo["name"]));
			itemMessage = itemMessage.Replace("[VALUE1]",mUpgradeLevel.ToString());
			mController.mPopupController.ShowNoticePopup("Text1653", 
			                                             itemMessage, this, "Broken",string.Empty,true);
			// The item is removed after the notice is built, since the message reads its name and
			// level from the table row still held.
			csEquipItemManager.RemoveItem(mItemInfo["PID"]);
			mInventory.RefreshList();
			mController.RefreshInfo();
			mController.RefreshHeroTopInfo();
		}
		else
		{
			// Without destruction the level is unchanged, so only the price, chance and spell
			// display need refreshing.
			UpgradePerRefresh();
			mController.mEffTemping.SetActive(false);
			mEffTemping_Red.SetActive(false);
			mUpgradPopup.ShowUpgradePopup(mItemInfo["KEY"],mItemInfo["PID"],false);
		}
	}

	public void ButtonActionUpdate()
	{
		csBGMManager.PlayEffect("Sound_Button00");
		if(mController != null)
		{
			mController.mPopupController.ShowSystemPopup("Text982");
		}
		else if(mDungeonController != null)
		{
			mDungeonController.mPopupController.ShowSystemPopup("Text982");
		}
	}

	/// <summary>
	/// Unequipping costs gold by grade: 50 by default, 300 for RARE, 1000 for EPIC and 8000 for
	/// LEGEND.
	/// </summary>
	public void ButtonActionUnEquip()
	{
		if(!mUpgradeState)
		{
			if(mSpellPopup != null && mSpellPopup.gameObject.activeSelf)
			{
				mSpellPopup.ButtonActionClose();
			}
		
			csBGMManager.PlayEffect("Sound_Button00");
			int ReleaseCash = 50;
			if(mItemXmlInfo["grade"].Equals("RARE"))
			{
				ReleaseCash = 300;
			}
			else if(mItemXmlInfo["grade"].Equals("EPIC"))
			{
				ReleaseCash = 1000;
			}
			else if(mItemXmlInfo["grade"].Equals("LEGEND"))
			{
				ReleaseCash = 8000;
			}
		
			BigInteger GoldCash = csCashItemInfoManager.GetInstance().GetItemCountCash(
			csCashItemInfoManager.CashStateType.CashStateType_GOLD);
			if(GoldCash >= ReleaseCash)
			{
				csCashItemInfoManager.GetInstance().SubItemCountCash(
				csCashItemInfoManager.CashStateType.CashStateType_GOLD,ReleaseCash);
				Debug.Log("ReleaseItemFromHero  Index === " + mEquipSlotIndex.ToString());
				// Releases the slot recorded when the popup opened, not one searched for by PID.
				csEquipItemManager.ReleaseItemFromHero(mHeroKey,mEquipSlotIndex.ToString());
				mController.RefreshInfo();
				mController.RefreshHeroTopInfo();
				mInventory.RefreshList();
				ButtonActionClose();
			}
			else
			{
				mController.mPopupController.ShowSystemPopup("Text977");
			}
			// The change panel is hidden whether or not the gold check passed.
			mChangeObj.SetActive(false);
		}
	}
	
	public void ButtonActionChangeClose()
	{
		if(!mUpgradeState)
		{
			csBGMManager.PlayEffect("Sound_Button00");
			mChangeObj.SetActive(false);
		}
	}
	
	public void ButtonActionEquip()
	{
		if(!mUpgradeState)
		{
			if(mSpellPopup != null && mSpellPopup.gameObject.activeSelf)
			{
				mSpellPopup.ButtonActionClose();
			}
		
			csBGMManager.PlayEffect("Sound_Button00");
			// 탈착이면 탈착만 시키고 장착 안함
			if(mEquipSlotIndex >= 0)
			{
				csEquipItemManager.ReleaseItemFromHero(mHeroKey,mEquipSlotIndex.ToString());
				// 처리 내용
				mController.RefreshInfo();
				mController.RefreshHeroTopInfo();
				mInventory.RefreshList();
				ButtonActionClose();
				return;
			}
			string type = string.Empty;
			// Categories map to slot pairs: weapons use slots 0 and 1, mail 2 and 3, accessories 4
			// and 5. A category outside these leaves type empty and mEmpytSlot at 10.
			if(mItemXmlInfo["category"] == "Staff" || mItemXmlInfo["category"] == "Bow" ||  mItemXmlInfo["category"] == "Sword" )
			{
				type = "Weapon";
			}
			else if(mItemXmlInfo["category"] == "Mail" )
			{
				type = "Mail";
			}
			else if(mItemXmlInfo["category"] == "Accesary" )
			{
				type = "Acc";
			}
			mHeroKey = mController.mHeroKey;
			int releaseCount = 0;
			mEmpytSlot = 10;
			int sameIndex = -1;
			List<Dictionary<string,string>> itemList = csEquipItemManager.GetEquipedItemList(mHeroKey);
			// Counts the hero's items of the same kind; sameIndex ends as the slot of the last
			// match.
			for(int i = 0; i < itemList.Count; i++)
			{
				string xmlType = csTableManager.GetInstance().GetTableDataValue(csTableManager.TABLEKEY.TABLEKEY_Equip,itemList[i]["KEY"],"category");
				if(type == "Weapon")
				{
					if(xmlType == "Sword" || xmlType == "Bow" || xmlType == "Staff" )
					{
						releaseCount++;
						sameIndex = csEquipItemManager.GetEquipedItemSlotIndex(mHeroKey,itemList[i]["PID"]);
					}
				}
				else if(type == "Mail")
				{
					if(xmlType == "Mail")
					{
						releaseCount++;
						sameIndex = csEquipItemManager.GetEquipedItemSlotIndex(mHeroKey,itemList[i]["PID"]);
					}
				}
				else if(type == "Acc")
				{
					if(xmlType == "Accesary" )
					{
						releaseCount++;
						sameIndex = csEquipItemManager.GetEquipedItemSlotIndex(mHeroKey,itemList[i]["PID"]);
					}
				}
			}

			// Two equipped items of the kind means both slots are full, and the Text690 popup is
			// shown instead.
			if(releaseCount < 2)
			{
				if(sameIndex == -1)
				{
					if(type == "Weapon")
					{
						mEmpytSlot = 0;
					}
					else if(type == "Mail")
					{
						mEmpytSlot = 2;
					}
					else if(type == "Acc")
					{
						mEmpytSlot = 4;
					}
				}
				else 
				{
					// With one item already equipped, the other slot of the pair is chosen. A
					// sword in slot 0 makes the target slot 1.
					if(type == "Weapon" )
					{
						if(sameIndex == 0)
						{
							mEmpytSlot = 1;
						}
						else
						{
							
							mEmpytSlot = 0;
						}
					}
					else if(type == "Mail")
					{
						if(sameIndex == 2)
						{
							mEmpytSlot = 3;
						}
						else
						{
							mEmpytSlot = 2;
						}
					}
					else if(type == "Acc")
					{
						if(sameIndex == 4)
						{
							mEmpytSlot = 5;
						}
						else
						{
							mEmpytSlot = 4;
						}
					}
				}
				bool stateCheck = true;
				// Second slots 1, 3 and 5 must be unlocked for the hero; the flag suffix 0, 1 or 2
				// is the pair's position.
				if(mEmpytSlot == 1 || mEmpytSlot == 3 || mEmpytSlot == 5 )
				{
					int checkSlotIndex = 0;
					if(mEmpytSlot == 3)
					{
						checkSlotIndex = 1;
					}
					else if(mEmpytSlot == 5)
					{
						checkSlotIndex = 2;
					}
					string stateY = csPlayerSecure.GetInstance().GetString(mController.mHeroKey + "_Equip_Slot_Open_" + checkSlotIndex.ToString());
					if(stateY != "Y")
					{
						stateCheck = false;
					}
					
				}

				if(type == "Weapon")
				{
					// A weapon going into the second slot asks for confirmation first; Listener
					// completes it under "WeaponEquip" using mEmpytSlot.
					if(stateCheck)
					{
						if(mEmpytSlot == 1)
						{
							mController.mPopupController.ShowNoticePopup("Text683", 
							                                             "Text684", this, "WeaponEquip");
						}
						else
						{
							mController.mSelectItemPid = mItemInfo["PID"];
							// The popup closes only when EquipItemSetting reports success.
							if(mController.EquipItemSetting(mEmpytSlot.ToString()))
							{
								mInventory.RefreshList();
								mController.RefreshInfo();
								mController.RefreshHeroTopInfo();
								ButtonActionClose();
							}
						}
					
					}
					else
					{
						// With the second slot locked, the new item replaces whatever sits in the
						// first slot of the pair.
						EquipChange(type);
					}
				}
				else
				{
					if(stateCheck)
					{
						mController.mSelectItemPid = mItemInfo["PID"];
						if(mController.EquipItemSetting(mEmpytSlot.ToString()))
						{
							mInventory.RefreshList();
							mController.RefreshInfo();
							mController.RefreshHeroTopInfo();
							ButtonActionClose();
						}
					}
					else
					{
						EquipChange(type);
					}
				}
				
			}
			else
			{
				mController.mPopupController.ShowSystemPopup("Text690");
			}
		}
	}

	/// <summary>
	/// Always targets the first slot of the pair, releasing its current item before equipping this
	/// one in the same slot.
	/// </summary>
	private void EquipChange(string _type)
	{
		if(_type == "Weapon")
		{
			mEmpytSlot = 0;
		}
		else if(_type == "Mail")
		{
			mEmpytSlot = 2;
		}
		else if(_type == "Acc")
		{
			mEmpytSlot = 4;
		}
		
		// 해당 슬롯의 아이템 얻어옴
		string equipedPID = csEquipItemManager.GetEquipedItemPid(mHeroKey,mEmpytSlot.ToString());
		// xml key 획득
		string itemKey = csEquipItemManager.GetItemInfo(equipedPID, true)["KEY"];
		Debug.Log("ReleaseItemFromHero  Index === " + mEmpytSlot.ToString());
		csEquipItemManager.ReleaseItemFromHero(mHeroKey,mEmpytSlot.ToString());
		// 장착을 해줌
		Debug.Log("EquipItemToHero  Index === " + mEmpytSlot.ToString());
		csEquipItemManager.EquipItemToHero(mHeroKey,mItemInfo["PID"],mEmpytSlot.ToString());
		// 처리 내용
		mController.RefreshInfo();
		mController.RefreshHeroTopInfo();
		mInventory.RefreshList();
		ButtonActionClose();
	}

	public void ButtonActionSell()
	{
		if(!mUpgradeState)
		{
			if(mSpellPopup != null && mSpellPopup.gameObject.activeSelf)
			{
				mSpellPopup.ButtonActionClose();
			}
			
			csBGMManager.PlayEffect("Sound_Button00");
			// Stored so that Listener pays the same amount once the player confirms under
			// "ItemSell".
			mSellPrice = int.Parse(mItemXmlInfo["sell_price"]);

			if(mController != null)
			{
				mController.mPopupController.ShowNoticePopup("Text683", 
				                                             LO.UILabelString("Text686").Replace("[VALUE]",mSellPrice.ToString()), 
				                                             this, "ItemSell");
			}
			else if(mDungeonController != null)
			{
				mDungeonController.mPopupController.ShowNoticePopup("Text683", 
				                                             	LO.UILabelString("Text686").Replace("[VALUE]",mSellPrice.ToString()), 
			                                             		this, "ItemSell");
			}
		}
	}
	
	public void ButtonActionLock()
	{
		// LockButtonDelay does nothing itself; its pending Invoke blocks further toggles for 0.8
		// seconds.
		if(!mUpgradeState && !IsInvoking("LockButtonDelay"))
		{
			// 해당 파밍 장비 잠금 정보 변경
			if(mLockState == "N")
			{
				mLockState = "Y";
				mItemInfo["LOCKSTATE"] = "Y";
				// The changed record is saved at once, so the lock persists even if the popup is
				// closed without another action.
				csEquipItemManager.SetItemInfo(mItemInfo["PID"],mItemInfo);
				mItemLockImage.sprite = csSpriteRESManager.GetInstance().GetSprite("Ui_Icon_Lock1");
				if(mController != null)
				{
					mController.mPopupController.ShowSystemPopup("Text1369");
					mInventory.RefreshList();
				}
				else if(mDungeonController != null)
				{
					mDungeonController.mPopupController.ShowSystemPopup("Text1369");
					mDungeonController.RefreshList();
				}
			}
			else
			{
				mLockState = "N";
				mItemInfo["LOCKSTATE"] = "N";
				csEquipItemManager.SetItemInfo(mItemInfo["PID"],mItemInfo);
				mItemLockImage.sprite = csSpriteRESManager.GetInstance().GetSprite("Ui_Icon_Lock3");
				if(mController != null)
				{
					mController.mPopupController.ShowSystemPopup("Text1370");
					mInventory.RefreshList();
				}
				else if(mDungeonController != null)
				{
					mDungeonController.mPopupController.ShowSystemPopup("Text1370");
					mDungeonController.RefreshList();
				}
			}
			Invoke("LockButtonDelay",0.8f);
		}
	}
	
	private void LockButtonDelay()
	{
		Debug.Log("LockDelay");
	}

	#region implemented abstract members of csEventListener
	/// <summary>
	/// Handles the confirm callbacks of notice popups opened by this class; each tag matches the
	/// string passed to ShowNoticePopup.
	/// </summary>
	public override void Listener (string _tag, Dictionary<string, string> _info = null)
	{
		if(_tag == "ItemSell")
		{
			csCashItemInfoManager.GetInstance().AddItemCountCash(csCashItemInfoManager.CashStateType.CashStateType_GOLD,mSellPrice);

			// When a stage is running, the sold PID is also dropped from the stage's list of
			// picked-up items.
			if(csStageController.GetInstance() != null)
			{
				List<string> mItems = csStageController.mGetItemKey;
				mItems.Remove(mItemInfo["PID"]);
				csStageController.mGetItemKey = mItems;
			}

			csEquipItemManager.RemoveItem(mItemInfo["PID"]);
			if(mController != null)
			{
				mInventory.RefreshList();
				mController.RefreshInfo();
			}
			else if(mDungeonController != null)
			{
				mDungeonController.RefreshList();
			}
			ButtonActionClose();
		}
		else if(_tag == "WeaponEquip")
		{
			mController.mSelectItemPid = mItemInfo["PID"];
			if(mController.EquipItemSetting(mEmpytSlot.ToString()))
			{
				mInventory.RefreshList();
				mController.RefreshInfo();
				mController.RefreshHeroTopInfo();
				ButtonActionClose();
			}
		}
		else if(_tag == "MaxUpgrade")
		{
			string itemState = csPlayerSecure.GetInstance().GetString("Beginerr_State");
			if(itemState != "End")
			{
				csBeginerrManager.AddBeginerrCount("nebquest_06",1);
			}
			// 퀘스트
			csQuestManager.AddQuestCount("dayquest_06",1);
			mUpgradeState = true;
			// 강화확률 계산
			int per = 100 - mUpgradeLevel*10;
			if(per < 2)
			{
				per = 2;
			}
			int pickCont = Random.Range(0,100);
			if(mAddSpellState)
			{
				per += mAddSpellType;
				csCashItemInfoManager.GetInstance().SubItemCountCash(
					csCashItemInfoManager.CashStateType.CashStateType_SPELL_20, 1);
			}
		
			if(per > 100)
			{
				per = 100;
			}
		
			// 강화 이펙트
			csBGMManager.PlayEffect("Sound_Temping00");
			mEffTemping_Red.SetActive(true);
			if(pickCont < per)
			{
				Invoke("SuccessUpgrade",2.0f);
			}
			else
			{
				Invoke("FaillUpgrade",2.0f);
			}

		}
		else if(_tag == "Broken")
		{
			mDestroyEff.SetActive(false);
		}
	}
	#endregion

	/// <summary>
	/// Skips everything when no gold label is assigned. The gem label shows only the GEM balance.
	/// </summary>
	public void RefreshCash()
	{
		if(mGoldText != null)
		{
			mGoldText.text = csCashItemInfoManager.GetInstance().GetItemCountCash(csCashItemInfoManager.CashStateType.CashStateType_GOLD).ToString();
			BigInteger JewelCash = csCashItemInfoManager.GetInstance().GetItemCountCash(
				csCashItemInfoManager.CashStateType.CashStateType_GEM);
			BigInteger JewelFreeCash = csCashItemInfoManager.GetInstance().GetItemCountCash(
				csCashItemInfoManager.CashStateType.CashStateType_GEMFREE);
			int mAcqBonus = int.Parse(csLabManager.GetLabItemValue("lab_item_10"));
			mGemText.text = JewelCash.ToString();

			mHonorText.text = csCashItemInfoManager.GetInstance().GetItemCountCash(csCashItemInfoManager.CashStateType.CashStateType_HONOR).ToString();
		}
	}

	public void ButtonActionShop(string _type)
	{
		if(!mUpgradeState)
		{
			if(mSpellPopup != null && mSpellPopup.gameObject.activeSelf)
			{
				mSpellPopup.ButtonActionClose();
			}
			// Gold and Gem open shop tab 2, Honor and Ruby tab 0; any other string does nothing.
			if(_type == "Gold" || _type == "Gem")
			{
				csPopupController.GetPopupController().ShowShopPopup(2);
			}
			else if(_type == "Honor" || _type == "Ruby")
			{
				csPopupController.GetPopupController().ShowShopPopup(0);
			}
		}
	}

	/// <summary>
	/// With no spell chosen this toggles the spell picker; with one chosen, the same button removes
	/// it.
	/// </summary>
	public void ButtonActionSpellSelect()
	{
		if(!mUpgradeState)
		{
			if(!mAddSpellState)
			{
				if(mSpellPopup.gameObject.activeSelf)
				{
					mSpellPopup.ButtonActionClose();
				}
				else
				{
					mSpellPopup.ShowUpgradeSpell();
				}
			}
			else
			{
				mAddSpellState = false;
				mAddSpellType = 0;
				UpgradePerRefresh();
			}
		}
	}

	/// <summary>
	/// Types 0, 1 and 2 add 20, 50 or 100 percentage points; any other value keeps the previous
	/// bonus but still marks a spell as chosen.
	/// </summary>
	public void SelectSpell(int _type)
	{
		if(_type == 0)
		{
			mAddSpellType = 20;
		}
		else if(_type == 1)
		{
			mAddSpellType = 50;
		}
		else if(_type == 2)
		{
			mAddSpellType = 100;
		}
		mAddSpellState = true;
		UpgradePerRefresh();
	}

	/// <summary>
	/// The price is reinforce_price plus reinforce_price_inc per current level: 1000 + 5*200 = 3200
	/// at level 5.
	/// </summary>
	private void UpgradePerRefresh()
	{
		if(mEmptySpellObj != null)
			mEmptySpellObj.SetActive(!mAddSpellState);
		if(mSelectSpellObj != null)
			mSelectSpellObj.SetActive(mAddSpellState);
		mUpPrice = int.Parse(mItemXmlInfo["reinforce_price"]) + mUpgradeLevel*int.Parse(mItemXmlInfo["reinforce_price_inc"]);
		mUpgradeGoldPrice.text = mUpPrice.ToString();
		
		// Uses the same formula as the roll in ButtonActionUpgrade and Listener, so the chance
		// shown matches the one rolled: 100 minus 10 per level, at least 2, plus the spell bonus,
		// capped at 100.
		int per = 100 - mUpgradeLevel*10;
		if(per < 2)
		{
			per = 2;
		}
		if(mAddSpellState)
		{
			per += mAddSpellType;
		}
		
		if(per > 100)
		{
			per = 100;
		}
		if(!mAddSpellState)
		{
			mUpgradePer.text = LO.UILabelString("Text1101") +"(" + per.ToString() + "%)";
		}
		else
		{
			// A chosen spell is shown by colouring the percentage.
			mUpgradePer.text = LO.UILabelString("Text1101") +"<color=#F735FFFF>(" + per.ToString() + "%)</color>";
		}
	}

	/// <summary>
	/// Only shows a system message, and relies on mDungeonController being assigned.
	/// </summary>
	public void ButtonActionSpellDungeon()
	{
		mDungeonController.mPopupController.ShowSystemPopup("Text913");
	}
}
