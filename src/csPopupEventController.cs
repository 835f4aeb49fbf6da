/// <summary>
/// Fills an event hub panel from saved player strings each time it becomes active. It shows the
/// attendance day and its reward icon, an achievement badge, the next unclaimed gem-use milestone
/// and the next unclaimed total-hero-level milestone, each with a badge from mNewIcon. It also runs
/// a one-second, self-rescheduling countdown to the gem-use reset. Buttons route by string key to
/// other popups on the popup controller handed over in ShowEventPopup. Closing refreshes a notice
/// icon on whichever scene controller exists before the base close runs.
/// </summary>
public class csPopupEventController : csPopupBase
{
    public UnityEngine.UI.Image mAttendRewardImage;
    public UnityEngine.GameObject mAttendRewardGet;
    public UnityEngine.UI.Text mAttendCount;
    public UnityEngine.UI.Image mAttendHeroRewardImage;
    public UnityEngine.UI.Image mAttendHeroGrade;
    public UnityEngine.UI.Image mGemRewardImage;
    public UnityEngine.UI.Text mGemRewardCount;
    public UnityEngine.UI.Text mGemTimer;
    public UnityEngine.GameObject mGemRewardDone;
    /// <summary>
    /// Seconds left until the gem-use reset; RefresList seeds it from the timer utility and
    /// ResetTimeRefresh counts it down.
    /// </summary>
    private int mResetRemaining;
    public UnityEngine.UI.Text mQuestCount;
    public UnityEngine.UI.Image mLvRewardImage;
    public UnityEngine.UI.Text mLvRewardCount;
    public UnityEngine.GameObject mLvRewardDone;
    /// <summary>
    /// Badge objects by slot: 0 attendance, 1 achievement, 2 gem use, 3 total level. RefresList
    /// indexes slots 0 to 3, so the list needs at least four entries.
    /// </summary>
    public System.Collections.Generic.List<UnityEngine.GameObject> mNewIcon = new System.Collections.Generic.List<UnityEngine.GameObject>();
    public csPopupEventController()
    {
    }
    /// <summary>
    /// Only hands the controller to the base class; the panel contents are filled by OnEnable, not
    /// here.
    /// </summary>
    public void ShowEventPopup(csPopupController _popup)
    {
        base.SetPopup(_popup);
    }
    /// <summary>
    /// Unity calls this each time the object becomes active, so the panel is rebuilt from saved
    /// state on every reopen.
    /// </summary>
    private void OnEnable()
    {
        RefresList();
    }
    public void RefresList()
    {
        string attendCountValue = csPlayerSecure.GetInstance().GetString("Attend_Count");
        // An unset attendance count is treated as day 1.
        if (attendCountValue == string.Empty)
        {
            attendCountValue = "1";
        }
        int attendDay = int.Parse(attendCountValue);
        // Days past 7 wrap back to 1, so a stored 8 shows day 1 and its reward. A value of 0 or
        // below matches no case below and leaves both reward images hidden.
        if (attendDay > 7)
        {
            attendDay = 1;
        }
        mAttendCount.text = LO.UILabelString("Text1096").Replace("[VALUE]", attendDay.ToString());
        string attendGetState = csPlayerSecure.GetInstance().GetString("Attend_Get_State");
        // Both reward images are hidden first, so each case of the switch turns on just the one it
        // needs.
        mAttendRewardImage.gameObject.SetActive(false);
        mAttendHeroRewardImage.gameObject.SetActive(false);
        switch (attendDay)
        {
            case 1:
                mAttendRewardImage.gameObject.SetActive(true);
                mAttendRewardImage.sprite = csSpriteRESManager.GetInstance().GetSprite("Ui_Icon_Shop_Gold_01");
                break;
            case 2:
                mAttendRewardImage.gameObject.SetActive(true);
                mAttendRewardImage.sprite = csSpriteRESManager.GetInstance().GetSprite("Ui_Icon_Ruby");
                break;
            case 3:
                mAttendRewardImage.gameObject.SetActive(true);
                mAttendRewardImage.sprite = csSpriteRESManager.GetInstance().GetSprite("Ui_Icon_Shop_Diamond_01");
                break;
            case 4:
                // Days 4 and 6 show a hero reward, which uses a separate image plus a grade badge
                // instead of the item image.
                mAttendHeroRewardImage.gameObject.SetActive(true);
                mAttendHeroRewardImage.sprite = csSpriteRESManager.GetInstance().GetSprite("Ui_Icon_Chara");
                mAttendHeroGrade.sprite = csSpriteRESManager.GetInstance().GetSprite("Ui_Icon_Type_Epic");
                break;
            case 5:
                mAttendRewardImage.gameObject.SetActive(true);
                mAttendRewardImage.sprite = csSpriteRESManager.GetInstance().GetSprite("Icon_Item_Statbook");
                break;
            case 6:
                mAttendHeroRewardImage.gameObject.SetActive(true);
                mAttendHeroRewardImage.sprite = csSpriteRESManager.GetInstance().GetSprite("Ui_Icon_Chara");
                mAttendHeroGrade.sprite = csSpriteRESManager.GetInstance().GetSprite("Ui_Icon_Type_Legend");
                break;
            case 7:
                mAttendRewardImage.gameObject.SetActive(true);
                mAttendRewardImage.sprite = csSpriteRESManager.GetInstance().GetSprite("Icon_Item_UpgradeStone");
                break;
        }
        // A claimed day clears the badge, shows the got marker and dims the item image to half
        // alpha.
        if (attendGetState == "Y")
        {
            mNewIcon[0].SetActive(false);
            mAttendRewardGet.SetActive(true);
            mAttendRewardImage.color = new UnityEngine.Color(1f, 1f, 1f, 0.5f);
        }
        else
        {
            mNewIcon[0].SetActive(true);
            mAttendRewardGet.SetActive(false);
            mAttendRewardImage.color = new UnityEngine.Color(1f, 1f, 1f, 1f);
        }

        string achieveNewState = csPlayerSecure.GetInstance().GetString("AchieveNewIconState");
        // The achievement badge follows a saved flag only.
        mNewIcon[1].SetActive(achieveNewState == "Y");

        string gemUseCountValue = csPlayerSecure.GetInstance().GetString("GemUseEventCount");
        // A missing saved gem-use total counts as zero.
        if (gemUseCountValue == string.Empty)
        {
            gemUseCountValue = "0";
        }
        int gemUseCount = int.Parse(gemUseCountValue);
        // Finds the first milestone not marked claimed: claimed steps are skipped, and the break
        // at the bottom stops after the first unclaimed one. Steps 0 to 4 show that milestone's
        // reward. Step 5 is reached only after steps 0 to 4 were all skipped, and it shows the
        // done state unless its own flag is Y.
        for (int step = 0; step <= 5; step++)
        {
            string getState = csPlayerSecure.GetInstance().GetString("Gem_Use_Get_State_" + step.ToString());
            if (getState == "Y")
            {
                continue;
            }
            if (step == 5)
            {
                mNewIcon[2].SetActive(false);
                mGemRewardImage.sprite = csSpriteRESManager.GetInstance().GetSprite("Ui_Item_Event10");
                mGemRewardCount.text = "x1";
                mGemRewardDone.SetActive(true);
            }
            else
            {
                // Table keys are 1-based and zero-padded, so step 0 reads gem_use_bonus_01 and
                // step 4 reads gem_use_bonus_05.
                string bonusKey = "gem_use_bonus_" + (step + 1).ToString().PadLeft(2, '0');
                int successValue = int.Parse(csTableManager.GetInstance().GetTableDataValue(csTableManager.TABLEKEY.TABLEKEY_GemUseBouns, bonusKey, "success_value"));
                // The badge lights when the saved total meets the milestone's success_value. For
                // example, a total of 120 against a value of 100 turns it on while the reward is
                // still unclaimed.
                mNewIcon[2].SetActive(gemUseCount >= successValue);
                switch (step)
                {
                    case 0:
                        mGemRewardImage.sprite = csSpriteRESManager.GetInstance().GetSprite("Ui_Item_Event6");
                        mGemRewardCount.text = "x1";
                        break;
                    case 1:
                        mGemRewardImage.sprite = csSpriteRESManager.GetInstance().GetSprite("Ui_Item_Event7");
                        mGemRewardCount.text = "x1200";
                        break;
                    case 2:
                        mGemRewardImage.sprite = csSpriteRESManager.GetInstance().GetSprite("Ui_Item_Event8");
                        mGemRewardCount.text = "x3";
                        break;
                    case 3:
                        mGemRewardImage.sprite = csSpriteRESManager.GetInstance().GetSprite("Ui_Item_Event9");
                        mGemRewardCount.text = "x1";
                        break;
                    case 4:
                        mGemRewardImage.sprite = csSpriteRESManager.GetInstance().GetSprite("Ui_Item_Event10");
                        mGemRewardCount.text = "x1";
                        break;
                }
            }
            break;
        }

        // Combined main-hero level needed per milestone index; for example, step 2 needs 90.
        System.Collections.Generic.List<int> levelThresholds = new System.Collections.Generic.List<int> { 10, 30, 90, 150, 200 };
        int totalHeroLevel = csHeroInfoManager.GetTotalMainHeroLev();
        // Same first-unclaimed scan as the gem-use loop, but step 5 is handled before any flag
        // check. Once steps 0 to 4 are claimed the done state shows, and the continue at step 5
        // simply ends the loop.
        for (int step = 0; step <= 5; step++)
        {
            if (step == 5)
            {
                mNewIcon[3].SetActive(false);
                mLvRewardImage.sprite = csSpriteRESManager.GetInstance().GetSprite("Ui_Item_Event5");
                mLvRewardCount.text = "x1";
                mLvRewardDone.SetActive(true);
                continue;
            }
            string getState = csPlayerSecure.GetInstance().GetString("TotalLv_Get_State_" + step.ToString());
            if (getState == "Y")
            {
                continue;
            }
            // Example: a total level of 45 with steps 0 and 1 claimed stops at step 2, and 45
            // below 90 leaves the badge off.
            mNewIcon[3].SetActive(totalHeroLevel >= levelThresholds[step]);
            switch (step)
            {
                case 0:
                    mLvRewardImage.sprite = csSpriteRESManager.GetInstance().GetSprite("Ui_Item_Event1");
                    mLvRewardCount.text = "x100";
                    break;
                case 1:
                    mLvRewardImage.sprite = csSpriteRESManager.GetInstance().GetSprite("Ui_Item_Event2");
                    mLvRewardCount.text = "x1";
                    break;
                case 2:
                    mLvRewardImage.sprite = csSpriteRESManager.GetInstance().GetSprite("Ui_Item_Event3");
                    mLvRewardCount.text = "x1";
                    break;
                case 3:
                    mLvRewardImage.sprite = csSpriteRESManager.GetInstance().GetSprite("Ui_Item_Event4");
                    mLvRewardCount.text = "x1";
                    break;
                case 4:
                    mLvRewardImage.sprite = csSpriteRESManager.GetInstance().GetSprite("Ui_Item_Event5");
                    mLvRewardCount.text = "x1";
                    break;
            }
            break;
        }

        mResetRemaining = csTimerCheckedUtill.GetInstance().GetGemUseRemainingTime();
        mGemTimer.text = "RESET :" + csStringUtill.GetChangeToTimeStringWithHour(mResetRemaining);
        // The IsInvoking guard keeps repeated refreshes from starting a second countdown chain
        // that would tick twice per second.
        if (!IsInvoking("ResetTimeRefresh"))
        {
            Invoke("ResetTimeRefresh", 1f);
        }
    }
    /// <summary>
    /// Ticks once a second: it decrements the remaining seconds and re-reads the reset time from
    /// the timer utility once the count reaches zero. It then redraws the label and schedules
    /// itself again.
    /// </summary>
    private void ResetTimeRefresh()
    {
        mResetRemaining--;
        if (mResetRemaining <= 0)
        {
            mResetRemaining = csTimerCheckedUtill.GetInstance().GetGemUseRemainingTime();
        }
        mGemTimer.text = "RESET :" + csStringUtill.GetChangeToTimeStringWithHour(mResetRemaining);
        if (!IsInvoking("ResetTimeRefresh"))
        {
            Invoke("ResetTimeRefresh", 1f);
        }
    }
    /// <summary>
    /// Routes a button's string key to the matching popup; an unknown key only plays the click
    /// sound.
    /// </summary>
    public void ButtonActionEventPopup(string _key)
    {
        csBGMManager.PlayEffect("Sound_Button00");
        if (_key == "Attend")
        {
            mPopupController.ShowAttendPopup();
        }
        else if (_key == "Achieve")
        {
            mPopupController.ShowAchievePopup();
        }
        else if (_key == "GemUse")
        {
            mPopupController.ShowGemUsePopup();
        }
        else if (_key == "TotalLv")
        {
            mPopupController.ShowTotalLvPopup();
        }
        else if (_key == "Quest")
        {
            mPopupController.ShowDayQuest();
        }
    }
    /// <summary>
    /// Before closing, refreshes the cash notice icon on the village controller if one exists,
    /// otherwise on the mine controller.
    /// </summary>
    public override void ButtonActionClose(bool _popup = false)
    {
        if (csVillageGameController.GetVillageContrller() != null)
        {
            csVillageGameController.GetVillageContrller().RefreshVillageCashNoticeIcon();
        }
        else if (csMineController.GetMineController() != null)
        {
            csMineController.GetMineController().RefreshVillageCashNoticeIcon();
        }
        base.ButtonActionClose(_popup);
    }
}
