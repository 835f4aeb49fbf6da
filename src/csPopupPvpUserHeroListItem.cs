/*
 * Draws one hero cell of the PvP party list and adds its hero to the party when tapped. An empty
 * key shows the empty state. A hero already in the controller's battle slots shows the battle
 * label, with its image and level dimmed to alpha 0.5.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using OneP.InfinityScrollView;

public class csPopupPvpUserHeroListItem : MonoBehaviour
{
	public csPopupPvpUserHeroInfo mController;

	public GameObject mOnObj;
	public GameObject mOffObj;

	public Image mGradeImage;
	[SerializeField] private string mHeroKey = string.Empty;
	public Image mHeroImage;
	public Image mExpGauge;
	public Text mLevelText;
	public GameObject mArrow;
	public GameObject mBattleTextObj;

	private Dictionary<string,string> mXmlInfo = new Dictionary<string, string>();
	private Dictionary<string,string> mHeroInfo = new Dictionary<string, string>();

	public void RefreshList(string _key)
	{
		mHeroKey = _key;

		if (mHeroKey == string.Empty) {
			mOnObj.SetActive (false);
			mOffObj.SetActive (true);
			mBattleTextObj.SetActive (false);
		} else {
			if (mController.mPartyBattleKey.Contains (mHeroKey)) {
				mBattleTextObj.SetActive (true);
				mGradeImage.color = new Color (1f, 1f, 1f, 1f);
				mHeroImage.color = new Color (1f, 1f, 1f, 0.5f);
				mLevelText.color = new Color (1f, 1f, 1f, 0.5f);	
			} else {
				mBattleTextObj.SetActive (false);
				mGradeImage.color = new Color (1f, 1f, 1f, 1f);
				mHeroImage.color = new Color (1f, 1f, 1f, 1f);
				mLevelText.color = new Color (1f, 1f, 1f, 1f);
			}
			mOnObj.SetActive (true);
			mOffObj.SetActive (false);

			// Level and reinforce level come from GetHeroInfo; grade and icon come from the table
			// lookup.
			mHeroInfo 	= csHeroInfoManager.GetHeroInfo (mHeroKey);
			mXmlInfo 	= csHeroInfoManager.GetHeroInfo_Table (mHeroKey);


			mGradeImage.sprite = csSpriteRESManager.GetInstance ().GetSprite (csStringUtill.GradeConverterIcon (mXmlInfo ["grade"]));
			mHeroImage.sprite = csSpriteRESManager.GetInstance ().GetSprite (csStringUtill.GradeConverterIcon( mXmlInfo ["icon"] ));

			int _MaxExp = int.Parse (csHeroInfoManager.GetHeroInfoValue (mHeroKey, "LEV"));
			// Example: LEV 30 and ReinforceLEV 2 give "LV. 30(2)", with the bracketed part in
			// white.
			mLevelText.text = "LV. " + mHeroInfo ["LEV"] + "<color=#FFFFFFFF>(" + mHeroInfo ["ReinforceLEV"] + ")</color>";
		}


	}

	public void ButtonActionShowHeroInfoPopup()
	{
		if (mHeroKey != string.Empty) {
			csBGMManager.PlayEffect("Sound_Button00");
			// The add is tried only when the PvP controller's main-hero check passes; otherwise
			// the same message as the manager's -20 code is shown.
			if (mController.mController.CheckMainHeroPartySetting ()) {
				mController.SetPartyHero(mHeroKey);
				// Redraws this cell so its battle mark matches the new party.
				RefreshList (mHeroKey);
			} else {
	            mController.mController.mPopupController.ShowSystemPopup("Text1674");
			}
		}
	}
}
