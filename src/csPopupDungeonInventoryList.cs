/*
 * Renders one slot of a dungeon inventory grid and sends taps on it back to the owning popup.
 * ShowItem takes a key and a pid. An empty key hides the slot's parts, and each of a fixed set of
 * consumable keys shows its own icon with a count read from the cash item manager. Any other key
 * is looked up in the equip table for grade, icon, level and lock state. Slots are drawn at half
 * alpha unless marked new by the controller's CheckDungeonGetItem. ButtonActionInfo and
 * EffActiveState read mPid and mGrade, which ShowItem sets, so ShowItem has to run first.
 */
using UnityEngine;
using UnityEngine.UI;

public class csPopupDungeonInventoryList : csEventListener
{
	public csPopupDungeonInventory mController;
	public GameObject mCoverObj;	
	public Image mItemImage;
	public Text mItemGrade;
	public Text mLvText;
	public GameObject mLegendEff;
	public GameObject mExEff;
	/// <summary>
	/// True only after ShowItem drew an equipment item of grade LEGEND or EX; while it is false,
	/// EffActiveState does nothing.
	/// </summary>
	bool mEffState = false;
	public Image mLockImage;
	public GameObject mNewIcon;
	public GameObject mNewGlow;
	/// <summary>
	/// Set only in the equipment branch of ShowItem and not cleared for other keys. EffActiveState
	/// reads it only when mEffState is true, which only that same branch sets.
	/// </summary>
	string mGrade = string.Empty;
	/// <summary>
	/// Remembered so the info button can act on the slot later; it stays empty until ShowItem is
	/// given a non-empty pid.
	/// </summary>
	string mPid = string.Empty;
	public void ShowItem (string _key, string _pid)
	{
		mPid = _pid;
		// Cleared on every call so a reused slot cannot keep toggling the previous item's grade
		// effect.
		mEffState = false;
		// An empty key means an empty slot: the image, texts, lock, cover, glow and both grade
		// effects are hidden.
		if (_key == string.Empty)
		{
			mLegendEff.SetActive(false);
			mExEff.SetActive(false);
			mItemImage.gameObject.SetActive(false);
			mItemGrade.gameObject.SetActive(false);
			mLvText.gameObject.SetActive(false);
			mLockImage.gameObject.SetActive(false);			
			mCoverObj.SetActive(false);
			mNewGlow.SetActive(false);
		}
		else
		{
			mLegendEff.SetActive(false);
			mExEff.SetActive(false);			
			mCoverObj.SetActive(false);
			mItemImage.gameObject.SetActive(true);
			mLvText.gameObject.SetActive(true);
			mLockImage.gameObject.SetActive(false);
			mNewGlow.SetActive(false);
			// Half alpha is the default look for items not newly obtained. The Stat_S branch and
			// new equipment raise it back to full alpha.
			mItemImage.color = new Color(1f, 1f, 1f, 0.5f);
			mItemGrade.color = new Color(1f, 1f, 1f, 0.5f);
			mLvText.color = new Color(1f, 1f, 1f, 0.5f);
			mLockImage.color = new Color(1f, 1f, 1f, 0.5f);
			// The equipment box shows only its icon, with no grade and no count text.
			if (_key == "EquipBox")
			{
				mItemImage.sprite = csSpriteRESManager.GetInstance().GetSprite("Icon_Item_Box");
				mItemGrade.gameObject.SetActive(false);
				mLvText.gameObject.SetActive(false);
			}
			else if (_key == "Spell_20")
			{
				mItemImage.sprite = csSpriteRESManager.GetInstance().GetSprite("Icon_Item_Sheet2");
				mItemGrade.gameObject.SetActive(false);				
				// Consumables show "x" followed by the owned count from the cash manager, for
				// example "x12".
				mLvText.text = "x" + csCashItemInfoManager.GetInstance().GetItemCountCash(csCashItemInfoManager.CashStateType.CashStateType_SPELL_20, false).ToString();
			}	
			else if (_key == "Stat")
			{
				mItemImage.sprite = csSpriteRESManager.GetInstance().GetSprite("Icon_Item_Statbook");
				mItemGrade.gameObject.SetActive(false);
				mLvText.text = "x" + csCashItemInfoManager.GetInstance().GetItemCountCash(csCashItemInfoManager.CashStateType.CashStateType_STAT, false).ToString();
			}
			else if (_key == "Stat_S")
			{
				// Stat_S always gets full alpha and the glow, whether or not it is new. Only a
				// "NewIcon" result from the controller adds the badge.
				mCoverObj.SetActive(false);
				mItemImage.sprite = csSpriteRESManager.GetInstance().GetSprite("Icon_Item_Statbook2");
				mItemGrade.gameObject.SetActive(false);
				mLvText.text = "x" + csCashItemInfoManager.GetInstance().GetItemCountCash(csCashItemInfoManager.CashStateType.CashStateType_STAT_S, false).ToString();
				mItemImage.color = new Color(1f, 1f, 1f, 1f);
				mItemGrade.color = new Color(1f, 1f, 1f, 1f);
				mLvText.color = new Color(1f, 1f, 1f, 1f);
				mLockImage.color = new Color(1f, 1f, 1f, 1f);
				mNewGlow.SetActive(true);
				string iCheck = mController.CheckDungeonGetItem(_pid);
				if (iCheck == "NewIcon")
				{					
					mNewIcon.SetActive(true);
				}
				else
				{
					mNewIcon.SetActive(false);
				}
			}	
			else if (_key == "Exp_L")
			{
				mItemImage.sprite = csSpriteRESManager.GetInstance().GetSprite("Icon_Item_ExpBook3");
				mItemGrade.gameObject.SetActive(false);
				mLvText.text = "x" + csCashItemInfoManager.GetInstance().GetItemCountCash(csCashItemInfoManager.CashStateType.CashStateType_EXP_L, false).ToString();				
			}
			else if (_key == "Exp_M")
			{
				mItemImage.sprite = csSpriteRESManager.GetInstance().GetSprite("Icon_Item_ExpBook2");
				mItemGrade.gameObject.SetActive(false);
				mLvText.text = "x" + csCashItemInfoManager.GetInstance().GetItemCountCash(csCashItemInfoManager.CashStateType.CashStateType_EXP_M, false).ToString();				
			}
			else if (_key == "Exp_S")
			{
				mItemImage.sprite = csSpriteRESManager.GetInstance().GetSprite("Icon_Item_ExpBook");
				mItemGrade.gameObject.SetActive(false);
				mLvText.text = "x" + csCashItemInfoManager.GetInstance().GetItemCountCash(csCashItemInfoManager.CashStateType.CashStateType_EXP_S, false).ToString();				
			}
			else if (_key == "Gem_L")
			{
				mItemImage.sprite = csSpriteRESManager.GetInstance().GetSprite("Icon_Item_Dia4");
				mItemGrade.gameObject.SetActive(false);
				mLvText.text = "x" + csCashItemInfoManager.GetInstance().GetItemCountCash(csCashItemInfoManager.CashStateType.CashStateType_GEM_L, false).ToString();
			}
			else if (_key == "Gem_M")
			{
				mItemImage.sprite = csSpriteRESManager.GetInstance().GetSprite("Icon_Item_Dia3");
				mItemGrade.gameObject.SetActive(false);
				mLvText.text = "x" + csCashItemInfoManager.GetInstance().GetItemCountCash(csCashItemInfoManager.CashStateType.CashStateType_GEM_M, false).ToString();
			}
			else if (_key == "Gem_S")
			{
				mItemImage.sprite = csSpriteRESManager.GetInstance().GetSprite("Icon_Item_Dia2");
				mItemGrade.gameObject.SetActive(false);
				mLvText.text = "x" + csCashItemInfoManager.GetInstance().GetItemCountCash(csCashItemInfoManager.CashStateType.CashStateType_GEM_S, false).ToString();
			}		
			else if (_key == "Skill_L")
			{
				mItemImage.sprite = csSpriteRESManager.GetInstance().GetSprite("Icon_Item_SkillBook1");
				mItemGrade.gameObject.SetActive(false);
				mLvText.text = "x" + csCashItemInfoManager.GetInstance().GetItemCountCash(csCashItemInfoManager.CashStateType.CashStateType_SKILL_L, false).ToString();				
			}
			else if (_key == "Skill_M")
			{
				mItemImage.sprite = csSpriteRESManager.GetInstance().GetSprite("Icon_Item_SkillBook2");
				mItemGrade.gameObject.SetActive(false);
				mLvText.text = "x" + csCashItemInfoManager.GetInstance().GetItemCountCash(csCashItemInfoManager.CashStateType.CashStateType_SKILL_M, false).ToString();				
			}	
			else if (_key == "Skill_S")
			{
				mItemImage.sprite = csSpriteRESManager.GetInstance().GetSprite("Icon_Item_SkillBook");
				mItemGrade.gameObject.SetActive(false);
				mLvText.text = "x" + csCashItemInfoManager.GetInstance().GetItemCountCash(csCashItemInfoManager.CashStateType.CashStateType_SKILL_S, false).ToString();
			}
			else
			{
				// Equipment branch. The lock image is switched on first and hidden again below
				// when LOCKSTATE is "N". The level shows as "+" and LEV, so LEV 7 gives "+7".
				mLockImage.gameObject.SetActive(true);
				mItemGrade.gameObject.SetActive(true);
				mGrade = csTableManager.GetInstance().GetTableDataValue(csTableManager.TABLEKEY.TABLEKEY_Equip, _key, "grade");
				mItemGrade.text = csStringUtill.GradeConverterOne(mGrade);
				mItemImage.sprite = csSpriteRESManager.GetInstance().GetSprite(csTableManager.GetInstance().GetTableDataValue(csTableManager.TABLEKEY.TABLEKEY_Equip, _key, "icon"));
				mLvText.text = "+" + csEquipItemManager.GetItemInfo(_pid, true)["LEV"];
				if (csEquipItemManager.GetItemInfo(_pid, true)["LOCKSTATE"] == "N")
				{ 
					mLockImage.gameObject.SetActive(false);
				}
				else
				{
					mLockImage.sprite = csSpriteRESManager.GetInstance().GetSprite("Ui_Icon_Lock1");
				}
				string iCheck = mController.CheckDungeonGetItem(_pid);
				// "New" gives glow and full alpha without the badge, and "NewIcon" adds the badge
				// as well. Any other result keeps half alpha and no glow.
				if (iCheck == "New" || iCheck == "NewIcon")
				{
					if (iCheck == "NewIcon")
					{
						mNewIcon.SetActive(true);
					}
					else
					{
						mNewIcon.SetActive(false);
					}
					mNewGlow.SetActive(true);
					mItemImage.color = new Color(1f, 1f, 1f, 1f);
					mItemGrade.color = new Color(1f, 1f, 1f, 1f);
					mLvText.color = new Color(1f, 1f, 1f, 1f);
					mLockImage.color = new Color(1f, 1f, 1f, 1f);
				}
				else
				{
					mNewGlow.SetActive(false);
				}
				// LEGEND and EX each switch on their own effect object and set mEffState, so
				// EffActiveState can toggle it later.
				if (mGrade == "LEGEND")
				{
					mLegendEff.SetActive(true);
					mEffState = true;
				}
				else
				{
					mLegendEff.SetActive(false);
				}
				if (mGrade == "EX")
				{
					mExEff.SetActive(true);
					mEffState = true;
				}
				else
				{
					mExEff.SetActive(false);
				}
			}				
		}
	}
	public void ButtonActionInfo ()
	{
		csBGMManager.PlayEffect("Sound_Button00");
		// Does nothing when no pid was stored, for example for an empty slot.
		if (mPid != string.Empty)
		{
			ShowActionInfo(mPid);
		}
	}

	public void ShowActionInfo (string _pid)
	{
		// Compares the pid against the same thirteen fixed keys that ShowItem handles. A match
		// shows the Text913 system popup, and any other pid opens the controller's item info.
		if (_pid != "EquipBox" && _pid != "Stat" && _pid != "Gem_L" && _pid != "Gem_M" && _pid != "Gem_S" && _pid != "Exp_L" && _pid != "Exp_M" && _pid != "Exp_S" && _pid != "Stat_S" && _pid != "Spell_20" && _pid != "Skill_L" && _pid != "Skill_M" && _pid != "Skill_S")
		{
			mController.ShowItemInfo(_pid);
		}
		else
		{
			mController.mPopupController.ShowSystemPopup("Text913");
		}
	}

	/// <summary>
	/// Lets the caller show or hide the grade effect of this slot. Only slots that drew a LEGEND or
	/// EX item respond; all others ignore the call.
	/// </summary>
	public void EffActiveState (bool _state)
	{
		if (mEffState)	
		{
			if (mGrade == "LEGEND")
			{
				mLegendEff.SetActive(_state);
			}
			if (mGrade == "EX")
			{
				mExEff.SetActive(_state);
			}
		}
	}
}
