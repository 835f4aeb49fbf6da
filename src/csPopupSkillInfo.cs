/*
 * Fills a skill info popup from a table row looked up by key. ShowSkillInfo reads the account
 * skill table and sets a fixed type label. ShowHeroSkillInfo reads the skill table, substitutes
 * values into the description and picks the type label from the row. Both activate the popup first
 * and need the row to hold every column they index.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class csPopupSkillInfo : MonoBehaviour {
	

	public Text						mSkillName = null ;
	public Image					mSkillImage = null ;
	public Text						mSkillInfo = null ;
	public Text						mTypeText = null ;
	public GameObject				mCover = null ;
	
	public void ShowSkillInfo(string _key,bool _cover)
	{
		this.gameObject.SetActive(true);
		
		Dictionary<string, string> tableInfo = csTableManager.GetInstance().GetTableDataDic(
			csTableManager.TABLEKEY.TABLEKEY_AccountSkill,
			_key );
		
		this.mSkillName.text = LO.UILabelString( tableInfo["name"] );
		
		this.mSkillImage.sprite = csSpriteRESManager.GetInstance().GetSprite( tableInfo["icon_name"]) ;
		
		this.mSkillInfo.text = LO.UILabelString(tableInfo["dec"]) ;
		
		this.mTypeText.text = LO.UILabelString("Text799") ;
		
		// _cover toggles mCover here; the hero variant always hides it.
		this.mCover.SetActive(_cover);
	}
	
	public void ShowHeroSkillInfo(string _key)
	{
		this.gameObject.SetActive(true);
		
		Dictionary<string, string> tableInfo = csTableManager.GetInstance().GetTableDataDic(
			csTableManager.TABLEKEY.TABLEKEY_Skill,
			_key );
		
		this.mSkillName.text = LO.UILabelString( tableInfo["name"] );
		
		this.mSkillImage.sprite = csSpriteRESManager.GetInstance().GetSprite( tableInfo["icon"]) ;
		
		string desc = LO.UILabelString(tableInfo["dec"]) ;
		// Placeholders in the localized text are replaced by the raw column values, e.g. "deals
		// [VALUE1]%" with value1 "30" becomes "deals 30%".
		desc = desc.Replace("[VALUE1]",tableInfo["value1"]);
		desc = desc.Replace("[VALUE2]",tableInfo["value2"]);

		this.mSkillInfo.text = desc ;

		string skillType = tableInfo["type"] ;
		// Only the exact string "Active" gets the other label; any other type falls back to the
		// same label that account skills use.
		if( skillType == "Active" )
		{
			this.mTypeText.text = LO.UILabelString("Text800") ;
		}
		else
		{
			this.mTypeText.text = LO.UILabelString("Text799") ;
		}


		
		this.mCover.SetActive(false);
	}
	
	public void ButtonActionClose()
	{
		csBGMManager.PlayEffect("Sound_Button00");

		this.gameObject.SetActive(false);
	}
}
