/*
 * Shows one hero's portrait, HP gauge, level and experience bar in the in-game HUD. InitData must
 * run first: it binds the character controller, fills HP to max and sets mMaxHP, which
 * SettingCurrentHP needs. Later HP updates arrive through Refresh_HP_MP or SettingCurrentHP and
 * are turned into a clamped fill ratio. The experience bar reads the level from the controller's
 * info on PvP maps and from csHeroInfoManager on other maps.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class csUIInGameCharInfo : MonoBehaviour
{
    public Image mCharImage;
    public Image mCharHPGuage;

    public Image mExpProgress;

    public Text mCharLevText;

    public BigInteger mMaxHP = 0;
    public BigInteger mCurrentHP = 0;

    public csNewCharacterController mMainCharacterController;

    public void InitData(string _heroKey, csNewCharacterController _heroComponent)
    {
        Dictionary<string, string> charInfo = csHeroInfoManager.GetHeroInfo_Table(_heroKey);

        // The portrait sprite name is the table's icon value plus the "_GameInfo" suffix.
        string iconName = charInfo["icon"] + "_GameInfo";

        mCharImage.sprite = csSpriteRESManager.GetInstance().GetSprite(iconName);
        mMaxHP = _heroComponent.mMaxHp;
        // Current HP starts equal to max, which matches the full gauge set just below.
        mCurrentHP = _heroComponent.mMaxHp;
        mCharHPGuage.fillAmount = 1f;

        mMainCharacterController = _heroComponent;

        RefreshHeroExpInfo();
    }

    public void SettingCurrentHP(BigInteger _currentHp)
    {
        // A zero max means InitData has not run or the hero has no HP. Returning here avoids
        // dividing by zero, and the gauge keeps its old value.
        if (mMaxHP == 0)
        {
            return;
        }

        mCurrentHP = _currentHp;

        float fillValue = csStringNumberConverter.GetDevideBigInteger(mCurrentHP, mMaxHP);

        // The ratio is clamped to 0..1. For example, current 150 with max 100 gives 1.5, which
        // becomes 1; current -10 gives 0.
        if (fillValue < 0f)
        {
            fillValue = 0f;
        }

        if (fillValue > 1f)
        {
            fillValue = 1f;
        }

        mCharHPGuage.fillAmount = fillValue;

        // Above half HP the gauge uses one fixed color; at half or below it uses the other. For
        // example, 30 of 100 gives 0.3 and the second color.
        if (fillValue > 0.5f)
        {
            mCharHPGuage.color = new Color(251f / 255f, 161f / 255f, 49f / 255f);
        }
        else
        {
            mCharHPGuage.color = new Color(250f / 255f, 49f / 255f, 62f / 255f);
        }
    }

    public void RefreshHeroExpInfo()
    {
        // PvP shows only the level taken from the bound controller and leaves the experience bar
        // empty.
        if (csStageController.GetSelectMap()["TYPE"] == "PVP")
        {
            mCharLevText.text = "Lv." + mMainCharacterController.mHeroInfoContainer["LEV"];
            mExpProgress.fillAmount = 0f;
        }
        else
        {
            // Calling AddHero_ExpValue with an amount of 0 is used here to fetch the hero's level
            // and experience record. A null result leaves the level text and bar as they were.
            Dictionary<string, string> heroContainer = csHeroInfoManager.AddHero_ExpValue(mMainCharacterController.mHeroInfoContainer["KEY"], 0);

            if (heroContainer == null)
            {
                return;
            }

            string expLevUp = heroContainer["NEED_EXP_LEV_UP"];

            mCharLevText.text = "Lv." + heroContainer["LEV"];

            // "MAX" marks a hero at the level cap and fills the bar. Otherwise the bar is current
            // over needed; for example, 40 of 200 gives 0.2.
            if (expLevUp != "MAX")
            {
                float currentExp = float.Parse(heroContainer["CURRENT_EXP"]);
                float expLevUpValue = float.Parse(heroContainer["NEED_EXP_LEV_UP"]);

                mExpProgress.fillAmount = currentExp / expLevUpValue;
            }
            else
            {
                mExpProgress.fillAmount = 1f;
            }
        }
    }

    public void Refresh_HP_MP(BigInteger _currentHp)
    {
        SettingCurrentHP(_currentHp);
    }

    public void ShowHitEffect()
    {

    }
}
