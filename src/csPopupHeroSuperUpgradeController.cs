/*
 * Runs the super-upgrade panel opened from csPopupHeroInfoController. ShowSuperUpgrade sets the
 * stone cost from the hero's grade and shows the owned stone count. ButtonActionSuperUpgrade
 * spends that cost to raise the hero's super level and reset the hero to level 40. While the panel
 * is open the parent's inventory item effects are switched off, and ButtonActionClose switches
 * them back on.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class csPopupHeroSuperUpgradeController : MonoBehaviour {
		

	public csPopupHeroInfoController mController;

	public Animator mAnim;

	public GameObject mInfoObj;
    public Image mHeroImage;
    public Text mSuperStoneTtext;
    public Text mNeedSuperStoneText;
    public GameObject mTemperEff;

	/// <summary>
	/// Cost set by ShowSuperUpgrade and later checked and deducted by ButtonActionSuperUpgrade, so
	/// ShowSuperUpgrade must run first for each hero.
	/// </summary>
	private int mNeedSuperStone;
	private string mHeroKey = string.Empty;

    public void ShowSuperUpgrade( string _key)
    {
		this.gameObject.SetActive(true);
		mHeroKey = _key;
		mController.mInventoryPopup.ItemListEffSetting(false);

		int curSuperStone = int.Parse( csHeroInfoManager.GetHeroInfo( mHeroKey)["SuperReinforceLEV"]);
		string grade = csHeroInfoManager.GetHeroInfo_Table( mHeroKey)["grade"];

		// Cost by grade: EPIC 80, LEGEND 100, EX 150 stones.
		if (grade == "EPIC") mNeedSuperStone = 80;
		else if(grade == "LEGEND") mNeedSuperStone = 100;
		else if(grade == "EX") mNeedSuperStone = 150;

		mNeedSuperStoneText.text = mNeedSuperStone.ToString();
		mHeroImage.sprite = csSpriteRESManager.GetInstance().GetSprite( csHeroInfoManager.GetHeroInfo_Table( mHeroKey)["icon"]);
		mSuperStoneTtext.text = csCashItemInfoManager.GetInstance().GetItemCountCashInt( csCashItemInfoManager.CashStateType.CashStateType_SUPERSTONE).ToString();
    }

	public void ButtonActionSuperUpgrade()
	{
		int currentStone = csCashItemInfoManager.GetInstance().GetItemCountCashInt( csCashItemInfoManager.CashStateType.CashStateType_SUPERSTONE);
		// The stone count is read again here rather than taken from the text shown on open.
		if (currentStone >= mNeedSuperStone) 
		{
			Dictionary<string, string> heroInfo = csHeroInfoManager.GetHeroInfo(mHeroKey);
			int level = int.Parse(heroInfo["LEV"]);
			
			int superLevel = int.Parse(heroInfo["SuperReinforceLEV"]);
			superLevel++;
			heroInfo["SuperReinforceLEV"] = superLevel.ToString();
			
			int superMaxLevel = 0;
			// SuperMaxLevel only ever rises and records the highest level held before a reset; a
			// missing key counts as 0.
			if(heroInfo.ContainsKey("SuperMaxLevel")) superMaxLevel = int.Parse(heroInfo["SuperMaxLevel"]);
			if(superMaxLevel < level)
				heroInfo["SuperMaxLevel"] = level.ToString();
			
			// The hero drops to level 40 with no current experience.
			heroInfo["LEV"] = "40";
			heroInfo["CURRENT_EXP"] =  "0";

			string grade = csHeroInfoManager.GetHeroInfo_Table( mHeroKey)["grade"];
			string gradeString = string.Empty;
			// The grade picks the experience-table row prefix, e.g. EPIC reads row "epic_lv_39";
			// accumulated experience is set to that row's accure_exp value.
			switch(grade)
			{
			case "NORMAL":		gradeString = "normal_lv_";		break;
			case "RARE":		gradeString = "rare_lv_";		break;
			case "EPIC":		gradeString = "epic_lv_";		break;
			case "LEGEND":		gradeString = "legend_lv_";		break;
			case "EX":		gradeString = "ex_lv_";		break;
			}
			string exp40 = csTableManager.GetInstance().GetTableDataValue(csTableManager.TABLEKEY.TABLEKEY_CharEXP, gradeString + "39", "accure_exp");
			heroInfo["HeroEXP"] = exp40;
			
			// Hero data is saved and the parent redrawn before the stones are deducted.
			csHeroInfoManager.SetHeroInfo(mHeroKey, heroInfo);
			mController.RefreshInfo();
			mController.RefreshHeroTopInfo();

			csCashItemInfoManager.GetInstance().SubItemCountCash( csCashItemInfoManager.CashStateType.CashStateType_SUPERSTONE, mNeedSuperStone, true);
			mSuperStoneTtext.text = csCashItemInfoManager.GetInstance().GetItemCountCashInt( csCashItemInfoManager.CashStateType.CashStateType_SUPERSTONE).ToString();
			mAnim.SetTrigger("On");
		}
		else 
		{
			// Not enough stones: a system message is shown and nothing changes.
			mController.mPopupController.ShowSystemPopup("Text1624");
		}
	}

	public void ButtonActionClose()
	{
		mTemperEff.SetActive(false);
		mController.mInventoryPopup.ItemListEffSetting(true);
        this.gameObject.SetActive(false);
    }

	public void TemperEffOn()
	{
		mTemperEff.SetActive(true);
	}

	public void ButtonActionInfoPopup( bool _state)
	{
		mInfoObj.SetActive( _state);
	}
}
