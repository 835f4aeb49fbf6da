/*
 * Draws one row of the main destiny list for the key "destiny_NN", where NN is the scroll index
 * plus one. The row shows the destiny's up-to-four heroes, their summed levels against the
 * threshold for the next destiny level, and a level-up button. The button is full opacity only
 * when every listed hero is owned and the level sum meets the threshold. ButtonActionLvUp checks
 * the same conditions and, on success, refreshes both the owning controller and this row.
 */
using OneP.InfinityScrollView;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class csPopupDestinyList : InfinityBaseItem
{
    public csPopupDestinyController mController;

    public List<GameObject> mOffObj = new List<GameObject>();

    public List<GameObject> mOnObj = new List<GameObject>();

    public List<Image> mGrade = new List<Image>();

    public List<Image> mHeroImage = new List<Image>();

    public List<Image> mExpGauge = new List<Image>();

    public List<Text> mHeroLev = new List<Text>();

    public GameObject mLvUpEff;

    public Image mCharBoxImage;

    public Text mTitle;

    public Text mLevCondition;

    public Text mCurrentLev;

    public Text mDecText;

    public Image mButtonImage;

    public Text mButtonText;

    private int mIndex;

    private int mDestinyLev;

    /// <summary>
    /// Hero-level sum needed for the next destiny level, taken from the "hero_lv" table field.
    /// </summary>
    private int mDestinyOpenLv;

    private int mHeroAllLv;

    /// <summary>
    /// Becomes false when any listed hero is not owned, which blocks level-up whatever the level
    /// sum.
    /// </summary>
    private bool mLevelUpState;

    private string mDestinyKey = string.Empty;

    /// <summary>
    /// Holds only the filled hero slots, in slot order, so list positions can differ from slot
    /// numbers.
    /// </summary>
    private List<string> mHeroKey = new List<string>();

    public override void Reload(InfinityScrollView infinity, int _index)
    {
        // Scroll index 0 maps to destiny_01.
        mIndex = _index + 1;
        mDestinyKey = "destiny_" + mIndex.ToString().PadLeft(2, '0');
        RefreshList();
    }

    public void RefreshList(bool _eff = true)
    {
        // Level-up passes false so that the effect it just restarted is not switched off again.
        if (_eff)
        {
            mLvUpEff.SetActive(false);
        }
        mHeroKey.Clear();
        Dictionary<string, string> tableDataDic = csTableManager.GetInstance().GetTableDataDic(csTableManager.TABLEKEY.TABLEKEY_Destiny, mDestinyKey);
        mHeroAllLv = 0;
        mLevelUpState = true;
        mCharBoxImage.color = new Color(1f, 1f, 1f, 1f);
        for (int i = 1; i <= 4; i++)
        {
            // A "NULL" hero slot hides its on-objects and shows the placeholder.
            if (tableDataDic["hero_key" + i] != "NULL")
            {
                mHeroKey.Add(tableDataDic["hero_key" + i]);
                mOffObj[i - 1].SetActive(false);
                mOnObj[i - 1].SetActive(true);
                Dictionary<string, string> heroInfo = csHeroInfoManager.GetHeroInfo(tableDataDic["hero_key" + i]);
                string tableDataValue = csTableManager.GetInstance().GetTableDataValue(csTableManager.TABLEKEY.TABLEKEY_Hero, tableDataDic["hero_key" + i], "grade");
                if (heroInfo != null)
                {
                    int num = int.Parse(heroInfo["LEV"]);
                    // Only owned heroes add to the level sum. Missing heroes add 0 and mark the
                    // row as not upgradable.
                    mHeroAllLv += num;
                    mGrade[i - 1].color = new Color(1f, 1f, 1f, 1f);
                    mHeroImage[i - 1].color = new Color(1f, 1f, 1f, 1f);
                    float fillAmount = csHeroInfoManager.CurrentExpValue(tableDataDic["hero_key" + i]);
                    mExpGauge[i - 1].fillAmount = fillAmount;
                    mHeroLev[i - 1].text = "LV. " + num + " <color=#FFFFFFFF>+" + heroInfo["ReinforceLEV"] + "</color>";
                }
                else
                {
                    mLevelUpState = false;
                    mGrade[i - 1].color = new Color(0.5f, 0.5f, 0.5f, 1f);
                    mHeroImage[i - 1].color = new Color(0.5f, 0.5f, 0.5f, 1f);
                    mExpGauge[i - 1].fillAmount = 0f;
                    mHeroLev[i - 1].text = "LV. 0";
                    mCharBoxImage.color = new Color(1f, 1f, 1f, 0.55f);
                }
                mGrade[i - 1].sprite = csSpriteRESManager.GetInstance().GetSprite(csStringUtill.GradeConverterIcon(tableDataValue));
                mHeroImage[i - 1].sprite = csSpriteRESManager.GetInstance().GetSprite(csTableManager.GetInstance().GetTableDataValue(csTableManager.TABLEKEY.TABLEKEY_Hero, tableDataDic["hero_key" + i], "icon"));
            }
            else
            {
                mOffObj[i - 1].SetActive(true);
                mOnObj[i - 1].SetActive(false);
            }
        }
        mDestinyLev = csCashItemInfoManager.GetInstance().GetItemCountInt(mDestinyKey);
        // At level 0 the description previews the level 1 value with a prefix label.
        if (mDestinyLev == 0)
        {
            string arg = LO.UILabelString(tableDataDic["dec"]).Replace("[VALUE]", tableDataDic["reward_skill_value1"]);
            mDecText.text = LO.UILabelString("Text1428") + "\n" + arg;
        }
        else
        {
            mDecText.text = LO.UILabelString(tableDataDic["dec"]).Replace("[VALUE]", tableDataDic["reward_skill_value" + mDestinyLev]);
        }
        mTitle.text = LO.UILabelString(tableDataDic["name"]);
        // The current level indexes the dash-separated "hero_lv" list and is capped at index 3 for
        // level 4 and above. For example, with "10-20-30-40" and level 1, the threshold is 20.
        int num2 = mDestinyLev;
        if (num2 >= 4)
        {
            num2 = 3;
        }
        mDestinyOpenLv = int.Parse(tableDataDic["hero_lv"].Split('-')[num2]);
        mLevCondition.text = LO.UILabelString("Text1422") + " : <color=#FFB636FF>" + mHeroAllLv + "</color> / " + mDestinyOpenLv;
        mCurrentLev.text = "LV . <color=#FFB636FF>" + mDestinyLev + "</color> / 4";
        if (mDestinyLev == 0)
        {
            mButtonText.text = LO.UILabelString("Text1424");
        }
        else if (mDestinyLev < 4)
        {
            mButtonText.text = LO.UILabelString("Text1425");
        }
        else if (mDestinyLev >= 4)
        {
            mButtonText.text = "MAX";
        }
        if (mHeroAllLv >= mDestinyOpenLv && mLevelUpState)
        {
            mButtonImage.color = new Color(1f, 1f, 1f, 1f);
            mButtonText.color = new Color(1f, 1f, 1f, 1f);
        }
        else
        {
            mButtonImage.color = new Color(1f, 1f, 1f, 0.5f);
            mButtonText.color = new Color(1f, 1f, 1f, 0.5f);
        }
    }

    public void ButtonActionLvUp()
    {
        if (mDestinyLev < 4)
        {
            if (mLevelUpState)
            {
                if (mHeroAllLv >= mDestinyOpenLv)
                {
                    bool flag = csDestinyManager.SetDestinyLev(mDestinyKey);
                    if (flag)
                    {
                        // The effect object is switched off and on so that it restarts even if it
                        // is still active.
                        mLvUpEff.SetActive(false);
                        mLvUpEff.SetActive(true);
                        // The controller refresh updates the new icon and buff list, and the row
                        // then redraws itself.
                        mController.RefreshList(false);
                        RefreshList(false);
                    }
                }
                else
                {
                    mController.mPopupController.ShowSystemPopup("Text1423");
                }
            }
            else
            {
                mController.mPopupController.ShowSystemPopup("Text1435");
            }
        }
        else
        {
            mController.mPopupController.ShowSystemPopup("Text946");
        }
    }

    public void ButtonActionHeroInfo(int _index)
    {
        // _index is a position among filled slots: when slot 1 is "NULL", index 0 opens slot 2's
        // hero.
        if (mHeroKey.Count > _index)
        {
            csPopupController.GetPopupController().ShowPopupHeroDictionary(mHeroKey[_index]);
        }
    }
}
