/*
 * Party slot in the HUD for one hero: icon, HP and experience bars, level text, a death overlay
 * and a gem-paid revive. SetHeroInfo binds a character controller, or hides the slot when given
 * null. After that, SetDie and Revive switch the death overlay. Revive by gems is a round trip:
 * ButtonActionRevive opens a cash popup and passes this object with the tag "Resurrection", and
 * the popup calls back into Listener, which revives the hero and removes the gems.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class csUIInGamePartyInfo : csEventListener
{
    public Image mCharImage1;
    public Image mCharImage2;

    public Image mHpProgress;

    public Image mExpProgress;

    public Text mCharLevText;

    public GameObject mReviveBtnObject;

    public GameObject mDieBaseObject;

    /// <summary>
    /// Death flag, set by SetDie and cleared by SetHeroInfo, Revive and a paid resurrection.
    /// </summary>
    bool mIsDie;

    public csNewCharacterController mHeroContoller;

    public Animator mAnimator;

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    public void SetHeroInfo(csNewCharacterController _heroContoller)
    {
        // A null controller hides the slot. In the PvP HUD an inactive slot counts as free for
        // GetEmptyTeamInfo.
        if (_heroContoller == null)
        {
            this.gameObject.SetActive(false);
            return;
        }

        this.gameObject.SetActive(true);

        // The icon comes from the Anim_RenderInfo table row keyed by the hero's KEY, and the same
        // sprite goes into both images.
        Dictionary<string, string> heroIconData = csTableManager.GetInstance().GetTableDataDic(csTableManager.TABLEKEY.TABLEKEY_Anim_RenderInfo, _heroContoller.mHeroInfoContainer["KEY"]);

        string iconResName = heroIconData["icon_sprite"];

        mCharImage1.sprite = csSpriteRESManager.GetInstance().GetSprite(iconResName);
        mCharImage2.sprite = csSpriteRESManager.GetInstance().GetSprite(iconResName);

        mHeroContoller = _heroContoller;

        // Binding a hero resets the slot to alive with full HP, even if it was last used for a
        // dead hero.
        mIsDie = false;
        mDieBaseObject.SetActive(false);

        SetHeroHPGuage(1f);

        RefreshHeroExpInfo();
    }

    /// <summary>
    /// Needs mHeroContoller to be bound by SetHeroInfo first. PvP shows only the level. Other maps
    /// read level and experience from csHeroInfoManager, and "MAX" fills the bar.
    /// </summary>
    public void RefreshHeroExpInfo()
    {
        if (csStageController.GetSelectMap()["TYPE"] == "PVP")
        {
            mCharLevText.text = "Lv." + mHeroContoller.mHeroInfoContainer["LEV"];
            mExpProgress.fillAmount = 0f;
        }
        else
        {
            Dictionary<string, string> heroContainer = csHeroInfoManager.AddHero_ExpValue(mHeroContoller.mHeroInfoContainer["KEY"], 0);

            if (heroContainer == null)
            {
                return;
            }

            string expLevUp = heroContainer["NEED_EXP_LEV_UP"];

            mCharLevText.text = "Lv." + heroContainer["LEV"];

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

    /// <summary>
    /// The value is used as given, not clamped. Above 0.5 the bar uses one fixed color; at 0.5 or
    /// below it uses the other.
    /// </summary>
    public void SetHeroHPGuage(float _guageValue)
    {
        mHpProgress.fillAmount = _guageValue;

        if (_guageValue > 0.5f)
        {
            mHpProgress.color = new Color(251f / 255f, 161f / 255f, 49f / 255f);
        }
        else
        {
            mHpProgress.color = new Color(250f / 255f, 49f / 255f, 62f / 255f);
        }
    }

    public void SetDie()
    {
        mIsDie = true;

        mDieBaseObject.SetActive(true);

        Dictionary<string, string> selectMapData = csStageController.GetSelectMap();

        // BOSS and WANTED maps show the death overlay with no revive button. Map types not listed
        // here keep the revive button as it is.
        if (selectMapData["TYPE"] == "BOSS" || selectMapData["TYPE"] == "WANTED")
        {
            mReviveBtnObject.SetActive(false);
        }
        else if (selectMapData["TYPE"] == "PVP")
        {
            // In PvP the whole slot is hidden instead. Because the slot is then inactive, the PvP
            // HUD can hand it out again as an empty slot.
            mDieBaseObject.SetActive(false);
            mReviveBtnObject.SetActive(false);
            this.gameObject.SetActive(false);
        }
    }

    public void Revive()
    {
        mIsDie = false;

        mDieBaseObject.SetActive(false);
    }


    public void ButtonActionRevive()
    {
        BigInteger mycash = csCashItemInfoManager.GetInstance().GetItemCountCash(csCashItemInfoManager.CashStateType.CashStateType_GEM);
        // At least 2 gems are required, which matches the "2" shown in the popup and the 2 removed
        // in Listener. Below that only a system notice appears.
        if (mycash >= 2)
        {
            // Passing this and "Resurrection" makes the popup call Listener with that tag once the
            // player confirms.
            csPlayGameController.GetGameController().mPopupController.ShowNoticeCashPopup("Text714", "Text713", "GemRuby", "2", this, "Resurrection", string.Empty);
        }
        else
        {
            csPlayGameController.GetGameController().mPopupController.ShowSystemPopup("Text999");
        }
    }

    public override void Listener(string _tag, Dictionary<string, string> _info = null)
    {
        // Any other tag is ignored.
        if (_tag == "Resurrection")
        {
            csAchieveManager.AddAchieveValue("achievement_2_05", 1);
            List<GameObject> playerList = csPlayerController.GetInstance().GetAllPlayerCharacter();

            // The hero comes back with full HP, so the gauge is set to 1 to match, and the death
            // overlay is cleared.
            mHeroContoller.Revive(mHeroContoller.mMaxHp);
            SetHeroHPGuage(1f);

            mIsDie = false;
            mDieBaseObject.SetActive(false);

            // The 2 gems are removed after the revive has been applied.
            csCashItemInfoManager.GetInstance().SubItemCountCash(csCashItemInfoManager.CashStateType.CashStateType_GEM, 2);
        }
    }
}
