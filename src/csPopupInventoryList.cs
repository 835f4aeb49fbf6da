/*
 * Drives one inventory slot in the hero info popup. ShowItem fills the slot from an item key and
 * pid: an empty slot, a consumable with a fixed icon and an "x" count, or equipment with table
 * grade, icon, "+" level, lock icon, grade effects and a cover when the current hero cannot use
 * it. Clicks go through ShowActionInfo, which opens equipment info, the equip box popup, spell
 * info, or a notice popup that reports back to Listener under the tag "ItemUse". Listener consumes
 * one item, applies its effect and refreshes the inventory. mPid and mGrade are set by ShowItem
 * and read by every later handler, so ShowItem has to run first.
 */
using UnityEngine.UI;
using System.Collections.Generic;
using UnityEngine;

public class csPopupInventoryList : csEventListener {
	public csPopupHeroInfoController mController = null;
	public csPopupInventoryInfo mInfoPopup = null;
	/// <summary>
	/// Inventory that owns this slot; its mItemList supplies the tutorial target and RefreshList is
	/// called after an item is used.
	/// </summary>
	public csPopupHeroInventory mIntentory = null;
	/// <summary>
	/// Cover shown over equipment the selected hero cannot use, either because the weapon category
	/// differs or because the hero's level is too low.
	/// </summary>
	public GameObject mCoverObj = null;
	public Image mDragImage = null;
	public Image mItemImage = null;
	public Text mItemGrade = null;
	public Text mLvText = null;
	public Image mLockImage = null;
	/// <summary>
	/// Equipment grade read from the equip table; it stays empty for consumables and empty slots,
	/// so EffActiveState leaves their effects alone.
	/// </summary>
	string mGrade = string.Empty;
	string mPid = string.Empty;
	/// <summary>
	/// True only when ShowItem switched on the LEGEND or EX effect; EffActiveState does nothing
	/// while it is false.
	/// </summary>
	bool mEffState = false;
	public GameObject mLegendEff;
	public GameObject mExEff;
	/// <summary>
	/// Lets an empty slot act as a tutorial button that opens the info for the inventory's entry at
	/// index 1.
	/// </summary>
	public bool mIsTutoButton = false;

	/// <summary>
	/// The consumable branches here match on _key, while ShowActionInfo, Listener and the drag
	/// handlers compare the stored pid against the same names. For those slots the pid is therefore
	/// expected to carry the same name as the key.
	/// </summary>
	public void ShowItem(string _key, string _pid)
	{
		// All shared state and both effects are reset first, so a reused slot never keeps the
		// grade or effects of the item it showed before.
		mPid = _pid;
		mEffState = false;
		mGrade = string.Empty;
		mLegendEff.SetActive (false);
		mExEff.SetActive (false);

		// An empty key hides every child and the cover. mPid is still stored, so a tutorial slot
		// with an empty pid falls back to the inventory entry when clicked.
		if(_key == string.Empty)
		{
			mItemImage.gameObject.SetActive(false);
			mItemGrade.gameObject.SetActive(false);
			mLvText.gameObject.SetActive(false);
			mLockImage.gameObject.SetActive(false);
			mCoverObj.SetActive(false);
		}
		else
		{
			mCoverObj.SetActive(false);
			mItemImage.gameObject.SetActive(true);
			mLvText.gameObject.SetActive(true);
			mLockImage.gameObject.SetActive(false);

			// The equip box shows only its icon, with no grade and no count text.
			if(_key == "EquipBox")
			{
				mItemImage.sprite = csSpriteRESManager.GetInstance().GetSprite("Icon_Item_Box");
				mItemGrade.gameObject.SetActive(false);
				mLvText.gameObject.SetActive(false);
			}
			else if(_key == "Stat")
			{
				mItemImage.sprite = csSpriteRESManager.GetInstance().GetSprite("Icon_Item_Statbook");
				mItemGrade.gameObject.SetActive(false);
				// Consumables show their stock from the cash item manager with an "x" prefix; a
				// stock of 3 displays "x3".
				mLvText.text = "x" + csCashItemInfoManager.GetInstance().GetItemCountCash(csCashItemInfoManager.CashStateType.CashStateType_STAT, false).ToString();
			}
            else if (_key == "Stat_S")
            {
                mItemImage.sprite = csSpriteRESManager.GetInstance().GetSprite("Icon_Item_Statbook2");
                mItemGrade.gameObject.SetActive(false);
                mLvText.text = "x" + csCashItemInfoManager.GetInstance().GetItemCountCash(csCashItemInfoManager.CashStateType.CashStateType_STAT_S, false).ToString();
            }
            else if (_key == "Exp_L")
			{
				mItemImage.sprite = csSpriteRESManager.GetInstance().GetSprite("Icon_Item_ExpBook3");
				mItemGrade.gameObject.SetActive(false);
				mLvText.text = "x" + csCashItemInfoManager.GetInstance().GetItemCountCash(csCashItemInfoManager.CashStateType.CashStateType_EXP_L, false).ToString();
			}
			else if(_key == "Exp_M")
			{
				mItemImage.sprite = csSpriteRESManager.GetInstance().GetSprite("Icon_Item_ExpBook2");
				mItemGrade.gameObject.SetActive(false);
				mLvText.text = "x" + csCashItemInfoManager.GetInstance().GetItemCountCash(csCashItemInfoManager.CashStateType.CashStateType_EXP_M, false).ToString();
			}
			else if(_key == "Exp_S")
			{
				mItemImage.sprite = csSpriteRESManager.GetInstance().GetSprite("Icon_Item_ExpBook");
				mItemGrade.gameObject.SetActive(false);
				mLvText.text = "x" + csCashItemInfoManager.GetInstance().GetItemCountCash(csCashItemInfoManager.CashStateType.CashStateType_EXP_S, false).ToString();
			}
			else if(_key == "Gem_L")
			{
                mItemImage.sprite = csSpriteRESManager.GetInstance().GetSprite("Icon_Item_Dia4");
				mItemGrade.gameObject.SetActive(false);
				mLvText.text = "x" + csCashItemInfoManager.GetInstance().GetItemCountCash(csCashItemInfoManager.CashStateType.CashStateType_GEM_L, false).ToString();
			}
			else if(_key == "Gem_M")
			{
                mItemImage.sprite = csSpriteRESManager.GetInstance().GetSprite("Icon_Item_Dia3");
				mItemGrade.gameObject.SetActive(false);
				mLvText.text = "x" + csCashItemInfoManager.GetInstance().GetItemCountCash(csCashItemInfoManager.CashStateType.CashStateType_GEM_M, false).ToString();
			}
			else if(_key == "Gem_S")
			{
                mItemImage.sprite = csSpriteRESManager.GetInstance().GetSprite("Icon_Item_Dia2");
				mItemGrade.gameObject.SetActive(false);
				mLvText.text = "x" + csCashItemInfoManager.GetInstance().GetItemCountCash(csCashItemInfoManager.CashStateType.CashStateType_GEM_S, false).ToString();
			}
			else if(_key == "Spell_20")
			{
				mItemImage.sprite = csSpriteRESManager.GetInstance().GetSprite("Icon_Item_Sheet2");
				mItemGrade.gameObject.SetActive(false);
				mLvText.text = "x" + csCashItemInfoManager.GetInstance().GetItemCountCash(csCashItemInfoManager.CashStateType.CashStateType_SPELL_20, false).ToString();
			}
			else if(_key == "Skill_L")
			{
                mItemImage.sprite = csSpriteRESManager.GetInstance().GetSprite("Icon_Item_SkillBook1");
				mItemGrade.gameObject.SetActive(false);
				mLvText.text = "x" + csCashItemInfoManager.GetInstance().GetItemCountCash(csCashItemInfoManager.CashStateType.CashStateType_SKILL_L, false).ToString();
			}
			else if(_key == "Skill_M")
			{
                mItemImage.sprite = csSpriteRESManager.GetInstance().GetSprite("Icon_Item_SkillBook2");
				mItemGrade.gameObject.SetActive(false);
				mLvText.text = "x" + csCashItemInfoManager.GetInstance().GetItemCountCash(csCashItemInfoManager.CashStateType.CashStateType_SKILL_M, false).ToString();
			}
			else if(_key == "Skill_S")
			{
                mItemImage.sprite = csSpriteRESManager.GetInstance().GetSprite("Icon_Item_SkillBook");
				mItemGrade.gameObject.SetActive(false);
				mLvText.text = "x" + csCashItemInfoManager.GetInstance().GetItemCountCash(csCashItemInfoManager.CashStateType.CashStateType_SKILL_S, false).ToString();
			}
			else
			{
				// Any key not named above is treated as equipment. Its grade and icon come from
				// the equip table, and its level and lock state come from the item's own data
				// looked up by pid.
				mLockImage.gameObject.SetActive(true);
                mItemGrade.gameObject.SetActive (true);
				mGrade = csTableManager.GetInstance().GetTableDataValue(csTableManager.TABLEKEY.TABLEKEY_Equip, _key, "grade");
                mItemGrade.text = csStringUtill.GradeConverterOne(mGrade);
				mItemImage.sprite = csSpriteRESManager.GetInstance().GetSprite(csTableManager.GetInstance().GetTableDataValue(csTableManager.TABLEKEY.TABLEKEY_Equip, _key, "icon"));
				mLvText.text = "+" + csEquipItemManager.GetItemInfo(_pid, true)["LEV"];
				
				// Only the value "N" hides the lock icon; any other value shows the lock sprite.
				if(csEquipItemManager.GetItemInfo(_pid, true)["LOCKSTATE"] == "N")
				{
					mLockImage.gameObject.SetActive(false);
				}
				else
				{
					mLockImage.sprite = csSpriteRESManager.GetInstance().GetSprite("Ui_Icon_Lock1");
				}

				bool LimitState = false;
				string HeroKey = mController.mHeroKey;
				
				// With no hero selected, LimitState stays false and the cover is hidden.
				if(HeroKey != string.Empty)
				{
					int HeroLevel = int.Parse(csHeroInfoManager.GetHeroInfo(HeroKey)["LEV"]);
					int ReInforceLEV = int.Parse(csHeroInfoManager.GetHeroInfo(HeroKey)["SuperReinforceLEV"]);
					string EquipCategory = csTableManager.GetInstance().GetTableDataValue(csTableManager.TABLEKEY.TABLEKEY_Equip, _key, "category");
					
					// Only Sword, Bow and Staff must match the hero's equip_type; every other
					// category skips this check.
					if(EquipCategory == "Sword" || EquipCategory == "Bow" || EquipCategory == "Staff")
					{
						string table_data = csHeroInfoManager.GetHeroInfo_Table(HeroKey)["equip_type"];
						
						if(EquipCategory != table_data)
						{
							LimitState = true;
						}
					}
					
					if(LimitState == false)
					{
						int itemlevel = int.Parse(csTableManager.GetInstance().GetTableDataValue(csTableManager.TABLEKEY.TABLEKEY_Equip, _key, "level"));
						
						// A hero with SuperReinforceLEV of 1 or more is compared using
						// SuperMaxLevel instead of the current level. For example, a hero at level
						// 30 with no super reinforcement cannot use an item of level 40, so the
						// cover is shown.
						if(ReInforceLEV >= 1)
						{
							HeroLevel = int.Parse(csHeroInfoManager.GetHeroInfo(HeroKey)["SuperMaxLevel"]);
						}
						
						if(HeroLevel < itemlevel)
						{
							LimitState = true;
						}
					}
				}

				// LEGEND and EX are checked separately. mEffState becomes true only if one of them
				// matched.
				if(mGrade == "LEGEND")
				{
					mLegendEff.SetActive(true);
					mEffState = true;
				}
				else
				{
					mLegendEff.SetActive(false);
				}

				if(mGrade == "EX")
				{
					mExEff.SetActive(true);
					mEffState = true;
				}
				else
				{
					mExEff.SetActive(false);
				}

				mCoverObj.SetActive(LimitState);
			}
		}
	}

	/// <summary>
	/// Plays the button sound and shows the info for this slot's pid. An empty tutorial slot needs
	/// the inventory list to hold at least two entries, and then uses the entry at index 1.
	/// </summary>
	public void ButtonActionInfo()
	{
        // 사운드 처리
        csBGMManager.PlayEffect("Sound_Button00");

        if (mPid != string.Empty)
        {
            ShowActionInfo(mPid);
        }
        else
        {
            if (mIsTutoButton && mIntentory.mItemList.Count > 1)
            {
                ShowActionInfo(mIntentory.mItemList[1].mPid);
            }
        }
	}

	/// <summary>
	/// Same behaviour as ButtonActionInfo, bound to the pointer click event.
	/// </summary>
	public void ButtonActionInfo_OnPointerClick()
	{
		{
            // 사운드 처리
            csBGMManager.PlayEffect("Sound_Button00");

            if (mPid != string.Empty)
            {
                ShowActionInfo(mPid); 
            }
            else
            {
                if (mIsTutoButton && mIntentory.mItemList.Count > 1)
                {
                    ShowActionInfo(mIntentory.mItemList[1].mPid);
                }
            }
		}
	}

	/// <summary>
	/// A pid that is not one of the listed consumable names is looked up as an equipment pid and
	/// shown in the info popup, with -1 passed as the second argument.
	/// </summary>
	public void ShowActionInfo(string _pid)
	{
		if(_pid != "EquipBox" && _pid != "Stat" && _pid != "Gem_L" && _pid != "Gem_M" && _pid != "Gem_S" && _pid != "Exp_L" && _pid != "Exp_M" && _pid != "Exp_S" && _pid != "Stat_S"
            && _pid != "Spell_20" && _pid != "Skill_L" && _pid != "Skill_M" && _pid != "Skill_S")
		{
			mInfoPopup.ShowInfo(csEquipItemManager.GetItemInfo(_pid, true), -1);
		}
		else
		{
			if(_pid == "EquipBox")
			{
				mController.mPopupController.ShowEquipBoxPopup();
			}
			else
			{
				// Effects are switched off before a consumable dialog opens. Listener switches
				// them back on for both "ItemUse" and "ItemUseCancel".
				mController.InfoEffState (false);

				if(_pid == "Stat")
				{
                    mController.mPopupController.ShowNoticePopup("Text1013", "Text1291", this, "ItemUse", string.Empty, false);
				}
                else if (_pid == "Stat_S")
                {
                    mController.mPopupController.ShowNoticePopup("Text1375", "Text1390", this, "ItemUse", string.Empty, false);
                }
                else if (_pid == "Gem_L")
				{
                    mController.mPopupController.ShowNoticePopup("Text1016", "Text1294", this, "ItemUse", string.Empty, false);
				}
				else if(_pid == "Gem_M")
				{
                    mController.mPopupController.ShowNoticePopup("Text1015", "Text1293", this, "ItemUse", string.Empty, false);
				}
				else if(_pid == "Gem_S")
				{
                    mController.mPopupController.ShowNoticePopup("Text1014", "Text1292", this, "ItemUse", string.Empty, false);
				}
				else if(_pid == "Exp_L")
				{
                    mController.mPopupController.ShowNoticePopup("Text1019", "Text1297", this, "ItemUse", string.Empty, false);
				}
				else if(_pid == "Exp_M")
				{
                    mController.mPopupController.ShowNoticePopup("Text1018", "Text1296", this, "ItemUse", string.Empty, false);
				}
				else if(_pid == "Exp_S")
				{
                    mController.mPopupController.ShowNoticePopup("Text1017", "Text1295", this, "ItemUse", string.Empty, false);
				}
				else if(_pid == "Spell_20")
				{
					// Spell_20 opens the inventory's spell info instead of a notice popup.
					mIntentory.PoupSpellInfo(true);
				}
				else if(_pid == "Skill_L")
				{
					// All three skill book sizes use the same title and message keys.
					mController.mPopupController.ShowNoticePopup("Text1460", "Text1461", this, "ItemUse", string.Empty, false);
				}
				else if(_pid == "Skill_M")
				{
					mController.mPopupController.ShowNoticePopup("Text1460", "Text1461", this, "ItemUse", string.Empty, false);
				}
				else if(_pid == "Skill_S")
				{
					mController.mPopupController.ShowNoticePopup("Text1460", "Text1461", this, "ItemUse", string.Empty, false);
				}
			}
		}
	}

	/// <summary>
	/// Runs when the notice popup opened in ShowActionInfo reports its result. On "ItemUse" it
	/// consumes one of the item named by mPid and applies that item's effect. Exp books give 5000,
	/// 1000 or 200 experience. Gem packs add 60, 15 or 3 GEM. Skill books give 1, 3 or 5 skill
	/// points. The inventory is refreshed afterwards in every case.
	/// </summary>
	public override void Listener(string _tag, Dictionary<string, string> _info = null)
	{
		if(_tag == "ItemUse")
		{
			// Restores the effects that ShowActionInfo switched off before the dialog opened.
			mController.InfoEffState(true);

			if(mPid == "Stat")
			{
				mController.ButtonActionStatPointAdd("Stat");
				csCashItemInfoManager.GetInstance().SubItemCountCash(csCashItemInfoManager.CashStateType.CashStateType_STAT, 1, true);
			}
            else if (mPid == "Stat_S")
            {
                mController.ButtonActionStatPointAdd("Stat_S");
                csCashItemInfoManager.GetInstance().SubItemCountCash(csCashItemInfoManager.CashStateType.CashStateType_STAT_S, 1, true);
            }
            else if(mPid == "Exp_L")
			{
				mController.HeroExpUp(5000);
				csCashItemInfoManager.GetInstance().SubItemCountCash(csCashItemInfoManager.CashStateType.CashStateType_EXP_L, 1, true);
			}
			else if(mPid == "Exp_M")
			{
				mController.HeroExpUp(1000);
				csCashItemInfoManager.GetInstance().SubItemCountCash(csCashItemInfoManager.CashStateType.CashStateType_EXP_M, 1, true);
			}
			else if(mPid == "Exp_S")
			{
				mController.HeroExpUp(200);
				csCashItemInfoManager.GetInstance().SubItemCountCash(csCashItemInfoManager.CashStateType.CashStateType_EXP_S, 1, true);
			}
			else if(mPid == "Gem_L")
			{
				csCashItemInfoManager.GetInstance().SubItemCountCash(csCashItemInfoManager.CashStateType.CashStateType_GEM_L, 1, true);
                csCashItemInfoManager.GetInstance().AddItemCountCash(csCashItemInfoManager.CashStateType.CashStateType_GEM, 60);
			}
			else if(mPid == "Gem_M")
			{
				csCashItemInfoManager.GetInstance().SubItemCountCash(csCashItemInfoManager.CashStateType.CashStateType_GEM_M, 1, true);
                csCashItemInfoManager.GetInstance().AddItemCountCash(csCashItemInfoManager.CashStateType.CashStateType_GEM, 15);
			}
			else if(mPid == "Gem_S")
			{
				csCashItemInfoManager.GetInstance().SubItemCountCash(csCashItemInfoManager.CashStateType.CashStateType_GEM_S, 1, true);
                csCashItemInfoManager.GetInstance().AddItemCountCash(csCashItemInfoManager.CashStateType.CashStateType_GEM, 3);
			}
			else if(mPid == "Skill_S")

			{
				csCashItemInfoManager.GetInstance().SubItemCountCash(csCashItemInfoManager.CashStateType.CashStateType_SKILL_S, 1, true);
				mController.HeroSkillPointUp(1);
			}
			else if(mPid == "Skill_M")
				
			{
				csCashItemInfoManager.GetInstance().SubItemCountCash(csCashItemInfoManager.CashStateType.CashStateType_SKILL_M, 1, true);
				mController.HeroSkillPointUp(3);
			}
			else if(mPid == "Skill_L")
				
			{
				csCashItemInfoManager.GetInstance().SubItemCountCash(csCashItemInfoManager.CashStateType.CashStateType_SKILL_L, 1, true);
				mController.HeroSkillPointUp(5);
			}

			mIntentory.RefreshList();
		}
		else if(_tag == "ItemUseCancel")
		{
			mController.InfoEffState(true);
		}
	}
	
	/// <summary>
	/// Moves the drag image only for pids that are not empty and not in the listed names. The mouse
	/// position is converted through the village UI camera so the image follows the pointer in
	/// world space.
	/// </summary>
	public void OnDrag()
	{
		if(mPid != string.Empty && mPid != "EquipBox" && mPid != "Stat" && mPid != "Gem_L" && mPid != "Gem_M" && mPid != "Gem_S" && mPid != "Exp_L" && mPid != "Exp_M" && mPid != "Exp_S"
            && mPid != "Skill_S" && mPid != "Stat_S" && mPid != "Spell_20")
		{
			Vector2 pos=Input.mousePosition;
			pos = csVillageGameController.GetVillageContrller().mUiCam.ScreenToWorldPoint(pos);
			mDragImage.transform.position = pos;
		}
	}

	/// <summary>
	/// Starts a drag for the same pids as OnDrag. It copies the slot's sprite to the drag image and
	/// records the pid on the controller as the selected item.
	/// </summary>
	public void OnBeginDrag()
	{
		if(mPid != string.Empty && mPid != "EquipBox" && mPid != "Stat" && mPid != "Gem_L" && mPid != "Gem_M" && mPid != "Gem_S" && mPid != "Exp_L" && mPid != "Exp_M" && mPid != "Exp_S"
            && mPid != "Skill_S" && mPid != "Stat_S" && mPid != "Spell_20")
		{
			Debug.Log("OnBeginDrag");
			mDragImage.gameObject.SetActive(true);
			mDragImage.sprite = mItemImage.sprite;
			mController.mSelectItemPid = mPid;
		}
	}

	/// <summary>
	/// Hides the drag image for every pid, including slots where the drag never started.
	/// </summary>
	public void OnEndDrag()
	{
		mDragImage.gameObject.SetActive(false);
	}

	/// <summary>
	/// Lets the controller hide or show the grade effect without losing track of which one belongs
	/// to this slot. It acts only when ShowItem turned an effect on.
	/// </summary>
	public void EffActiveState(bool _state)
	{
		if(mEffState)
		{
			if(mGrade == "LEGEND")
			{
				mLegendEff.SetActive(_state);
			}

			if(mGrade == "EX")
			{
				mExEff.SetActive(_state);
			}
		}
	}
}
