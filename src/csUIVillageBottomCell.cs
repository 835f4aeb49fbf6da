/*
 * Draws one hero cell in the bottom bar: either the main hero when mIsMain is set, or the hero at
 * mSlotIndex in the currently selected team. RefreshState reads the team and hero key from
 * csHeroInfoManager. It then fills the icon, grade icon, level text, experience gauge and
 * stat-point arrow from the hero table and hero info. An empty party slot hides mOnObj. The key
 * stays in mHeroKey, so ButtonActionSelect opens hero info for a filled cell or the hero list for
 * an empty one.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class csUIVillageBottomCell : MonoBehaviour 
{
    public GameObject mOnObj;

    public Image     mCharacterImage;
    public Image     mHeroGrade;
    public Image mHeroExpGauge;
    public Text mHeroLevel;
    public GameObject mArrowObj;
    public bool       mIsMain;
    public int        mSlotIndex;
    public int        mTeamIndex;
    string            mHeroKey = string.Empty;

    public void RefreshState()
	{
        Dictionary<string, Dictionary<string, string>> tTable = csTableManager.GetInstance().GetTableDataDic(csTableManager.TABLEKEY.TABLEKEY_Hero);
        
        // 팀 슬롯을 알아낸다.
        mTeamIndex = csHeroInfoManager.GetCurrentSelectTeam();

        // 나인가
        if (mIsMain == true)
        {
            mOnObj.SetActive(true);

            // 나의 키값을 가져온다.
            mHeroKey = csHeroInfoManager.GetSelectedMainHeroKey();
            
            // The arrow comes from UseStatPointCheck. Its second argument is true for the main
            // hero and false for party heroes.
            mArrowObj.SetActive(csHeroInfoManager.UseStatPointCheck(mHeroKey, true));

            // The main cell needs a selected main hero key that exists in the hero table. Unlike
            // the party branch, it has no empty-key check, and the indexer throws
            // KeyNotFoundException on a missing key.
            Dictionary<string, string> tData = tTable[mHeroKey];

            mCharacterImage.sprite = csSpriteRESManager.GetInstance().GetSprite(tData["icon"]);
            // The table's "grade" value is converted to an icon name by csStringUtill before the
            // sprite is looked up.
            mHeroGrade.sprite = csSpriteRESManager.GetInstance().GetSprite(csStringUtill.GradeConverterIcon(tData["grade"]));

            Dictionary<string, string> tHeroInfo = csHeroInfoManager.GetHeroInfo(mHeroKey);
            string tCurrentLevStr = tHeroInfo["LEV"];

            // int.Parse requires LEV to be an integer string such as "12". Any other text throws
            // FormatException.
            int tMainHeroLevel = int.Parse(csHeroInfoManager.GetHeroInfoValue(mHeroKey, "LEV"));
            float tExpRate = csHeroInfoManager.CurrentExpValue(mHeroKey);

            // The gauge takes CurrentExpValue directly. Image.fillAmount clamps it to 0–1.
            mHeroExpGauge.fillAmount = tExpRate;

            mHeroLevel.text = "Lv." + tCurrentLevStr;
        }
        else
        {
            // 팀에 맞는 나의 키값을 가져온다
            
            mHeroKey = csHeroInfoManager.GetKeyFromPartyHeroSlot(mTeamIndex, mSlotIndex);

            // An empty string marks a free slot. Only mOnObj is hidden then; the arrow and images
            // keep whatever they showed before.
            if (mHeroKey != string.Empty)
            {
                mArrowObj.SetActive(csHeroInfoManager.UseStatPointCheck(mHeroKey, false));
                // 셈팅
                mOnObj.SetActive(true);

                Dictionary<string, string> tData = tTable[mHeroKey];

                mCharacterImage.sprite = csSpriteRESManager.GetInstance().GetSprite(tData["icon"]);
                mHeroGrade.sprite = csSpriteRESManager.GetInstance().GetSprite(csStringUtill.GradeConverterIcon(tData["grade"]));

                Dictionary<string, string> tHeroInfo = csHeroInfoManager.GetHeroInfo(mHeroKey);
                string tCurrentLevStr = tHeroInfo["LEV"];
                mHeroLevel.text = "Lv." + tCurrentLevStr;

                int tMainHeroLevel = int.Parse(csHeroInfoManager.GetHeroInfoValue(mHeroKey, "LEV"));
                float tExpRate = csHeroInfoManager.CurrentExpValue(mHeroKey);

                mHeroExpGauge.fillAmount = tExpRate;
            }
            else
            {
                mOnObj.SetActive(false);

            }
        }
	}
    
	public void ButtonActionSelect()
	{
        csBGMManager.PlayEffect("Sound_Button00");
        Debug.Log("ButtonActionSelect");
        // mHeroKey is only as current as the last RefreshState. A cell that was never refreshed
        // still holds an empty key.
        if (mIsMain == true)
        {
            csPopupController.GetPopupController().ShowHeroInfoPopup(mHeroKey, mIsMain, false);
        }
        else
        {
            if (mHeroKey != string.Empty)
                csPopupController.GetPopupController().ShowHeroInfoPopup(mHeroKey, mIsMain, false);
            else
                csPopupController.GetPopupController().ShowHeroListPopup(false, mHeroKey);

        }
	}
}
