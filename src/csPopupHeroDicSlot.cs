/*
 * Shows one hero in the dictionary grid in one of two forms. The owned form has level, reinforce
 * level and an experience gauge; the unowned form shows level 0. An empty key hides the slot.
 * Clicking the slot asks the owning csPopupHeroDictionary to open that hero's detail panel.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class csPopupHeroDicSlot : MonoBehaviour {

    public csPopupHeroDictionary mController;

    public GameObject mOnObj;
    public GameObject mOffObj;

    public Image mGradeOff;
    public Image mGradeOn;
    
    public Image mHeroImageOff;
    public Image mHeroImageOn;

    public Image mExpGaugeOn;

    public Text mLevOff;
    public Text mLevOn;
        

    private string mHeroKey = string.Empty;

    private bool mOnState = false;

    public void RefreshSlot(string _hero, bool _on)
    {
        mHeroKey = _hero;
        mOnState = _on;

        // An empty key hides both forms; the grid uses this for slots past the end of its list.
        if (mHeroKey == string.Empty)
        {
            mOnObj.SetActive(false);
            mOffObj.SetActive(false);
        }
        else
        {
            Dictionary<string, string> data =
                csTableManager.GetInstance().GetTableDataDic(csTableManager.TABLEKEY.TABLEKEY_Hero, mHeroKey);

            if (mOnState)
            {
                mOnObj.SetActive(true);
                mOffObj.SetActive(false);

                Dictionary<string, string> onInfo = csHeroInfoManager.GetHeroInfo(mHeroKey);

                mGradeOn.sprite = csSpriteRESManager.GetInstance().GetSprite(csStringUtill.GradeConverterIcon(data["grade"]));
                mHeroImageOn.sprite = csSpriteRESManager.GetInstance().GetSprite(csStringUtill.GradeConverterIcon(data["icon"]));
                // int.Parse throws if the stored LEV value is not an integer.
                int lev = int.Parse(csHeroInfoManager.GetHeroInfoValue(mHeroKey, "LEV"));
                float expValue = csHeroInfoManager.CurrentExpValue(mHeroKey);
                // CurrentExpValue is used directly as the gauge's fill fraction.
                mExpGaugeOn.fillAmount = expValue;
                // Example: level 5 with ReinforceLEV "2" shows "Lv.5 +2", with the "+2" inside a
                // colour tag.
                mLevOn.text = "Lv." + lev.ToString() + " <color=#FFFFFFFF>+" + onInfo["ReinforceLEV"] + "</color>";
            }
            else
            {
                mOnObj.SetActive(false);
                mOffObj.SetActive(true);

                mGradeOff.sprite = csSpriteRESManager.GetInstance().GetSprite(csStringUtill.GradeConverterIcon(data["grade"]));
                mHeroImageOff.sprite = csSpriteRESManager.GetInstance().GetSprite(csStringUtill.GradeConverterIcon(data["icon"]));
                mLevOff.text = "Lv.0";
            }
        }
    }

    public void ButtonActionSlot()
    {
        csBGMManager.PlayEffect("Sound_Button00");
        // Opens whichever key the last RefreshSlot stored.
        mController.ShowHeroInfo(mHeroKey);
    }

}
