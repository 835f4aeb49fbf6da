/*
 * Renders one row of the mail popup's infinity scroll view from csMailController's combined list
 * at the row's index. Reload reads the mail dictionary, works out the remaining time, shows the
 * decoded title and body, a day countdown and an icon chosen by Type and Key. RefresTime is
 * scheduled one second later and asks the popup controller to delete the mail once its time is
 * used up. The read and delete buttons forward to the popup controller, which must be assigned.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using Valvivel.JSON;
using UnityEngine.UI;
using OneP.InfinityScrollView;

public class csMailList : InfinityBaseItem
{
	public		csMailPopupController				mController					= null;
	public		UnityEngine.UI.Image				mItemImage					= null;
	public		UnityEngine.UI.Image				mHeroImage					= null;
	public		UnityEngine.UI.Text					mItemTitle					= null;
	public		UnityEngine.UI.Text					mItemBody					= null;
	public		UnityEngine.UI.Text					mItemTime					= null;
	public		UnityEngine.UI.Text					mItemCount					= null;
	/// <summary>
	/// Position in csMailController's combined list, and the index handed back on claim.
	/// </summary>
	public		int									mIndex						= 0;
	/// <summary>
	/// Remaining time in GetTime units.
	/// </summary>
	private		int									mRemainingTime				= 0;
	public		Dictionary<string, string>			mMailInfo					= new Dictionary<string, string>();
	private		string								mMailNo						= string.Empty;
	/// <summary>
	/// Blocks a second claim from this row until the next Reload.
	/// </summary>
	public		bool								mGetButton					= true;

	public override void Reload(InfinityScrollView infinity , int _index)
	{
		base.Reload(infinity, _index);

		// While the popup is not playing, the row keeps whatever it showed before.
		if(mController.mIsPlay)
		{
			mGetButton = true;
			mIndex = _index;
			mMailInfo = csMailController.GetMailController().GetServerMailInfo(mIndex);
			
			// An out-of-range index returns null and leaves the row unchanged.
			if(mMailInfo != null)
			{
				mMailNo = mMailInfo["MailNo"];
				// Local mails store an absolute end time, so the current time is subtracted;
				// server mails already hold remaining time.
				if (mMailNo.Contains("L_"))
				{
					mMailNo = mMailNo.Replace("L_", string.Empty);
					int time = csTimerCheckedUtill.GetInstance().GetTime();
					mRemainingTime = int.Parse(mMailInfo["EndTime"]);
					mRemainingTime -= time;
				}
				else
				{
					mRemainingTime = int.Parse(mMailInfo["EndTime"]);
				}

				gameObject.SetActive(true);
				if(!mMailInfo.ContainsKey("Title"))
				{
					Debug.Log("Title Error");
				}

				string title = LO.UILabelString(csStringUtill.DecodeEncodedNonAsciiCharacters(mMailInfo["Title"]));
				string body = LO.UILabelString(csStringUtill.DecodeEncodedNonAsciiCharacters(mMailInfo["Body"]));

				mItemTitle.text = title;
				mItemBody.text = body;
				string key = mMailInfo["Type"];
				// Integer days, truncated: 2592000 gives 30 and shows "D-30", 100 or more days
				// show "D-99+", and anything under one day shows "D-0".
				int date = mRemainingTime / (60 * 60 * 24);
				if (date > 99)
				{
					mItemTime.text = "D-99+";
				}
				else
				{
					mItemTime.text = "D-" + date.ToString();
				}
				// Runs RefresTime once, one second later; nothing here repeats it.
				base.Invoke("RefresTime", 1.0f);

				// Both images are hidden first, so a Type matching none of the branches below
				// shows no icon.
				mItemImage.gameObject.SetActive(false);
				mHeroImage.gameObject.SetActive(false);
				mItemCount.text = "x" + mMailInfo["Count"];
				if (key == "Hero")
				{
					mHeroImage.gameObject.SetActive(true);
					string tableKey = string.Empty;
					tableKey = mMailInfo["Key"];
					// Group keys show the random-character icon instead of one hero's icon.
					if (tableKey == "Main" || tableKey == "Party" || tableKey == "Miner" || tableKey == "All")
					{
						mItemImage.gameObject.SetActive(true);
						mHeroImage.gameObject.SetActive(false);
						mItemImage.sprite = csSpriteRESManager.GetInstance().GetSprite("Icon_Item_Random_Chara");
					}
					else
					{
						csTableManager.TABLEKEY tableName = csTableManager.TABLEKEY.TABLEKEY_Hero;
						// Keys containing "miner_" look up the icon in the miner table, and all
						// other keys use the hero table.
						if (tableKey.Contains("miner_"))
						{
							tableName = csTableManager.TABLEKEY.TABLEKEY_Miner;
						}
						mHeroImage.sprite = csSpriteRESManager.GetInstance().GetSprite(csTableManager.GetInstance().GetTableDataValue(tableName,
							tableKey, "icon"));
					}
				}
				else if(key == "Item")
				{
					mItemImage.gameObject.SetActive(true);
					string tableKey = string.Empty;
					tableKey = mMailInfo["Key"];
					// Specific equipment keys use the equip table icon, and other keys use the
					// random-equipment icon.
					if(tableKey.Contains("Item_Type_"))
					{
						mItemImage.sprite = csSpriteRESManager.GetInstance().GetSprite(csTableManager.GetInstance().GetTableDataValue(csTableManager.TABLEKEY.TABLEKEY_Equip,
							tableKey, "icon"));
					}
					else
					{
						mItemImage.sprite = csSpriteRESManager.GetInstance().GetSprite("Icon_Item_Random_Equip");
					}
				}
				else if (key == "Inapp")
				{
					mItemImage.gameObject.SetActive(true);
					mItemImage.sprite = csSpriteRESManager.GetInstance().GetSprite("Icon_Item_Inapp");
				}
				else if (key == "Gold")
				{
					mItemImage.gameObject.SetActive(true);
					mItemImage.sprite = csSpriteRESManager.GetInstance().GetSprite("Icon_Item_Gold");
				}
				else if (key == "Gem")
				{
					mItemImage.gameObject.SetActive(true);
					// A Key matching none of these leaves the image visible with whatever sprite
					// it already had; the Skill and Spell branches below behave the same way.
					if (mMailInfo["Key"] == "Gem_L")
					{
						mItemImage.sprite = csSpriteRESManager.GetInstance().GetSprite("Icon_Item_Dia4");
					}
					else if (mMailInfo["Key"] == "Gem_M")
					{
						mItemImage.sprite = csSpriteRESManager.GetInstance().GetSprite("Icon_Item_Dia3");
					}
					else if (mMailInfo["Key"] == "Gem_S")
					{
						mItemImage.sprite = csSpriteRESManager.GetInstance().GetSprite("Icon_Item_Dia2");
					}
					else if (mMailInfo["Key"] == "Gem")
					{
						mItemImage.sprite = csSpriteRESManager.GetInstance().GetSprite("Icon_Item_Dia");
					}
					else if (mMailInfo["Key"] == "GemFree")
					{
						mItemImage.sprite = csSpriteRESManager.GetInstance().GetSprite("Icon_Item_Ruby");
					}
				}
				else if (key == "GemFree")
				{
					mItemImage.gameObject.SetActive(true);
					mItemImage.sprite = csSpriteRESManager.GetInstance().GetSprite("Icon_Item_Ruby");
				}
				else if (key == "Honor")
				{
					mItemImage.gameObject.SetActive(true);
					mItemImage.sprite = csSpriteRESManager.GetInstance().GetSprite("Icon_Item_Honor");
				}
				else if (key == "Stat")
				{
					mItemImage.gameObject.SetActive(true);
					mItemImage.sprite = csSpriteRESManager.GetInstance().GetSprite("Icon_Item_Statbook");
				}
				else if (key == "Stat_S")
				{
					mItemImage.gameObject.SetActive(true);
					mItemImage.sprite = csSpriteRESManager.GetInstance().GetSprite("Icon_Item_Statbook2");
				}
				else if (key == "Skill")
				{
					mItemImage.gameObject.SetActive(true);
					if (mMailInfo["Key"] == "Skill_S")
					{
						mItemImage.sprite = csSpriteRESManager.GetInstance().GetSprite("Icon_Item_SkillBook");
					}
				}
				else if (key == "Exp")
				{
					mItemImage.gameObject.SetActive(true);
					if (mMailInfo["Key"] == "Exp_L")
					{
						mItemImage.sprite = csSpriteRESManager.GetInstance().GetSprite("Icon_Item_ExpBook3");
					}
					else if (mMailInfo["Key"] == "Exp_M")
					{
						mItemImage.sprite = csSpriteRESManager.GetInstance().GetSprite("Icon_Item_ExpBook2");
					}
					else if (mMailInfo["Key"] == "Exp_S")
					{
						mItemImage.sprite = csSpriteRESManager.GetInstance().GetSprite("Icon_Item_ExpBook");
					}
				}
				else if (key == "Key")
				{
					mItemImage.gameObject.SetActive(true);
					mItemImage.sprite = csSpriteRESManager.GetInstance().GetSprite("Icon_Item_Key");
				}
				else if (key == "Spell")
				{
					mItemImage.gameObject.SetActive(true);
					if (mMailInfo["Key"] == "Spell_20")
					{
						mItemImage.sprite = csSpriteRESManager.GetInstance().GetSprite("Icon_Item_Sheet2");
					}
				}
				else if (key == "SuperStone")
				{
					mItemImage.gameObject.SetActive(true);
					mItemImage.sprite = csSpriteRESManager.GetInstance().GetSprite("Icon_Item_UpgradeStone");
				}
			}
		}
	}

	/// <summary>
	/// Requests deletion once the remaining time reaches zero, unless the mail is already marked
	/// deleted; mMailInfo must hold "Delete" and "MailNo".
	/// </summary>
	void RefresTime()
	{
		mRemainingTime--;
		if (mRemainingTime <= 0 && mMailInfo["Delete"] != "Y")
		{
			mController.DeleteMailToServer(mMailInfo["MailNo"]);
		}
	}

	/// <summary>
	/// Deleted mails play the sound but are not claimed. mGetButton is cleared before the
	/// controller call, so repeated taps cannot claim twice before the next Reload.
	/// </summary>
	public void ButtonActionRead()
	{
		if (mMailInfo.Count > 0 && mGetButton == true)
		{
			csBGMManager.PlayEffect("Sound_Button00");
			if (mMailInfo["Delete"] != "Y")
			{
				mGetButton = false;
				mController.ButtonActionGetItem(mIndex, this);
			}
		}
	}

	public void ButtonActionDelete()
	{
		if (mMailInfo.Count > 0)
		{
			csBGMManager.PlayEffect("Sound_Button00");
			// Only mails marked as read can be deleted from this button.
			if (mMailInfo["Read"] == "Y")
			{
				mController.DeleteMailToServer(mMailInfo["MailNo"]);
			}
		}
	}
	
	/// <summary>
	/// Maps grade letters to box sprite names; S and SS share one, and any other grade returns an
	/// empty string.
	/// </summary>
	private string GradeImage(string _grade)
	{
		string returnStr = string.Empty;
		if (_grade == "C")
		{
			returnStr = "Ui_Box_Chara1";
		}
		else if (_grade == "B")
		{
			returnStr = "Ui_Box_Chara2";
		}
		else if (_grade == "A")
		{
			returnStr = "Ui_Box_Chara3";
		}
		else if (_grade == "S" || _grade == "SS")
		{
			returnStr = "Ui_Box_Chara4";
		}

		return returnStr;
	}
}
