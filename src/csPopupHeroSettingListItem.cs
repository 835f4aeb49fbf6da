/*
 * Draws one cell of the hero setup grid and handles its tap. RefreshList shows an empty
 * placeholder for an empty key. Otherwise it shows the hero's grade, icon, experience and level,
 * and half-fades the icon, gauge and level when the controller's party mirror holds that hero. A
 * tap opens the hero's info in main mode, or puts the hero into the party in party mode.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class csPopupHeroSettingListItem : MonoBehaviour {
	
	public csPopupHeroSettingController mController;
	
	public GameObject mOnObj;
	public GameObject mOffObj;
	public Image mGradeImage;
	public Image mHeroImage;
	public Image mExpGauge;
	public Text mLevelText;
	public GameObject mArrow;
	public GameObject mBattleTextObj;

	/// <summary>
	/// Last key given to RefreshList; the tap handler reads it, and an empty value makes taps do
	/// nothing.
	/// </summary>
	[SerializeField]
	private string mHeroKey = string.Empty;

	private Dictionary<string, string>	mXmlInfo = new Dictionary<string, string>();
	private Dictionary<string, string>	mHeroInfo = new Dictionary<string, string>();
	
	public void RefreshList(string _key)
	{
		mHeroKey = _key;

		if (mHeroKey == string.Empty) {
			mOnObj.SetActive(false);
			mOffObj.SetActive(true);
			mBattleTextObj.SetActive(false);
		}
		else {
			// The arrow's visibility comes from csHeroInfoManager.UseStatPointCheck for this hero.
			mArrow.SetActive(csHeroInfoManager.UseStatPointCheck(mHeroKey, false));
			// Heroes already in the current team are half-faded while the grade frame stays at
			// full alpha; other heroes are drawn at full alpha.
			if(mController.mPartyBattleKey.Contains(mHeroKey))
			{
				mBattleTextObj.SetActive(true);
				mGradeImage.color = new Color(1.0f,1.0f,1.0f,1.0f);
				mHeroImage.color = new Color(1.0f,1.0f,1.0f,0.5f);
				mExpGauge.color = new Color(1.0f,1.0f,1.0f,0.5f);
				mLevelText.color = new Color(1.0f,1.0f,1.0f,0.5f);
			}
			else
			{
				mBattleTextObj.SetActive(false);
				mGradeImage.color = new Color(1.0f,1.0f,1.0f,1.0f);
				mHeroImage.color = new Color(1.0f,1.0f,1.0f,1.0f);
				mExpGauge.color = new Color(1.0f,1.0f,1.0f,1.0f);
				mLevelText.color = new Color(1.0f,1.0f,1.0f,1.0f);
			}

			mOnObj.SetActive(true);
			mOffObj.SetActive(false);
			mHeroInfo = csHeroInfoManager.GetHeroInfo(mHeroKey);
			mXmlInfo = csHeroInfoManager.GetHeroInfo_Table ( mHeroKey);
			mGradeImage.sprite = csSpriteRESManager.GetInstance().GetSprite( csStringUtill.GradeConverterIcon( mXmlInfo["grade"]));
			mHeroImage.sprite = csSpriteRESManager.GetInstance().GetSprite( csStringUtill.GradeConverterIcon( mXmlInfo["icon"]));
			int currentLevel = int.Parse(csHeroInfoManager.GetHeroInfoValue(mHeroKey, "LEV"));
			float exp = csHeroInfoManager.CurrentExpValue(mHeroKey);
			mExpGauge.fillAmount = exp;
			// Level text shows the level and, in white brackets, the reinforce level, e.g. "LV.
			// 12(3)".
			mLevelText.text = "LV. " + mHeroInfo["LEV"] + "<color=#FFFFFFFF>(" + mHeroInfo["ReinforceLEV"] + ")</color>";
		}
	}
	
	public void ButtonActionShowHeroInfoPopup()
	{
		if (mHeroKey != string.Empty) {
			csBGMManager.PlayEffect("Sound_Button00");
						
			if (mController.mIsMain == true) {
				mController.mPopupController.ShowHeroInfoPopup( mHeroKey, false, false);
			}
			else {
				// SetPartyHero already reloads the grid and the slots; redrawing this cell
				// afterwards makes its fading reflect the updated party.
				mController.SetPartyHero( mHeroKey);
				RefreshList(mHeroKey);
			}
		}
	}
}
