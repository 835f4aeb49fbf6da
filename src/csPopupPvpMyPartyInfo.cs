/*
 * Fills the player's PvP party panel each time it is enabled. It shows the formatted wanted value
 * and, for each slot, either an empty placeholder or the hero's grade icon, portrait and level.
 * Slot keys come from the hero manager and are cached in mHeroKey.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class csPopupPvpMyPartyInfo : MonoBehaviour
{
    public csPopupPvpController mController;
    public Text mPvpPriceText;
    /// <summary>
    /// mOnObj and mOffObj are toggled as a pair per slot; the count of mOnObj sets how many slots
    /// are filled.
    /// </summary>
    public List<GameObject> mOnObj = new List<GameObject>();
    public List<GameObject> mOffObj = new List<GameObject>();

    public List<Image> mGradeImage = new List<Image>();
    public List<Image> mHeroImage = new List<Image>();
    public List<Image> mExpGauge = new List<Image>();
    public List<Text> mLevelText = new List<Text>();

    public List<GameObject> mArrow = new List<GameObject>();

    /// <summary>
    /// Six cached keys, so at most six slots can be shown; a seventh index throws.
    /// </summary>
    private List<string> mHeroKey = new List<string>{string.Empty,string.Empty,string.Empty,string.Empty,string.Empty,string.Empty};

    void OnEnable()
    {
        RefresInfo();
    }

    public void RefresInfo()
    {
        // Parses the controller's "WANTED" string and reformats it with "N0" group separators; for
        // example, 12345 becomes "12,345" in an English culture.
        mPvpPriceText.text = int.Parse(mController.GetUserInfo("WANTED")).ToString("N0");
        for(int i = 0; i < mOnObj.Count; i++)
        {
            mHeroKey[i] = csHeroInfoManager.GetKeyFromPartyHeroSlot(20, i);
            // An empty key marks an empty slot, which shows only its off object.
            if (mHeroKey[i] == string.Empty)
            {
                mOnObj[i].SetActive(false);
                mOffObj[i].SetActive(true);
            }
            else
            {
               
                mOnObj[i].SetActive(true);
                mOffObj[i].SetActive(false);

                Dictionary<string, string> heroInfo = csHeroInfoManager.GetHeroInfo(mHeroKey[i]);
                Dictionary<string, string> heroInfoTable = csHeroInfoManager.GetHeroInfo_Table(mHeroKey[i]);

                mGradeImage[i].sprite = csSpriteRESManager.GetInstance().GetSprite( csStringUtill.GradeConverterIcon( heroInfoTable["grade"] ) );
                mHeroImage[i].sprite = csSpriteRESManager.GetInstance().GetSprite( heroInfoTable["icon"] );


                int tableLev = int.Parse(csHeroInfoManager.GetHeroInfoValue(mHeroKey[i], "LEV"));
               	float currentExpValue = csHeroInfoManager.CurrentExpValue(mHeroKey[i]);

                // Example: LEV "12" and ReinforceLEV "3" show "LV. 12(3)", with the bracket in
                // white.
                mLevelText[i].text = "LV. " + heroInfo["LEV"] +"<color=#FFFFFFFF>("+heroInfo["ReinforceLEV"]+")</color>";

                
            }
        }
       
    }

    public void ButtonActionSlot(int _index)
    {
        mController.mUserPartyInfoPopup.ShowUserPvpHeroInfo();
    }
}
