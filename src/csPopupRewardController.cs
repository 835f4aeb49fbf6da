/*
 * Popup shown after a stage is cleared. It adds the income reward plus any card bonuses, shows the
 * stage's reward info, and then offers the next dungeon or a return to the village.
 * ShowPopupReward stores the stage data and runs the "Reward" step; the caller later runs
 * ShowRewardPopup("Next") to pay the clear-count bonus. The "Next" step then either starts a
 * five-second auto-advance countdown or shows manual buttons. Every exit writes NEXT_STATE into
 * the stage dictionary and passes it back through OnRewardPopupResult.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class csPopupRewardController : csPopupBase
{
    /// <summary>
    /// The callback receives the same stage dictionary this popup holds, with NEXT_STATE set to
    /// "Next" or "Village".
    /// </summary>
    public delegate void RewardPopupResult(Dictionary<string, string> _info);

    public RewardPopupResult OnRewardPopupResult;

    public csPopupRewardInfo mInfoController;

    public GameObject mNextDungeonObj;

    public Animator mRewardAnim;

    public Text mTopGoldText;
    public Text mGetGoldText;
    public Text mGetMinusGold;
    public Text mAddGetGoldText;

    public GameObject mNormalNext;
    public GameObject mReturnButton;
    public GameObject mNextButton;
    public GameObject mAutoNext;
    public Image mBgImage;
    public Text mAutoTimeText;

    /// <summary>
    /// Countdown state: Update accumulates unscaled time while mUpdateState is true and ticks
    /// mAutoNextTime down once per mTime seconds.
    /// </summary>
    private bool mUpdateState = false;
    private float mUpdateTIme = 0.0f;
    private int mAutoNextTime = 5;
    private float mTime = 1.0f;

    private Dictionary<string, string> mStageInfo = new Dictionary<string, string>();

    public void ShowPopupReward(csPopupController _popup, Dictionary<string, string> _info, RewardPopupResult _listener)
    {
        OnRewardPopupResult = _listener;
        mStageInfo = _info;

        // The background suffix is the third character of the second '_' part of MAP_KEY; for
        // "M_101_3" that part is "101", giving "Ui_Blur_Map1". The part must have at least three
        // characters.
        string tEnterStage = mStageInfo["MAP_KEY"].Split('_')[1];
        mBgImage.sprite = csSpriteRESManager.GetInstance().GetSprite("Ui_Blur_Map" + tEnterStage[2]);

        SetPopup(_popup);
        ShowRewardPopup("Reward");
        csAchieveManager.AddAchieveValue("achievement_2_09",1);
    }

    public void RefreshGold()
    {
        mTopGoldText.text = csCashItemInfoManager.GetInstance().GetItemCountCash(csCashItemInfoManager.CashStateType.CashStateType_GOLD).ToString();
    }

    public void ShowRewardPopup(string _type, Dictionary<string, string> _info = null)
    {

        RefreshGold();

        if (_type == "Reward")
        {
            string tQuickState = csPlayerSecure.GetInstance().GetString("Normal_Auto_Battle");
            int tIncome = csCashItemInfoManager.GetInstance().GetItemCountCashInt(csCashItemInfoManager.CashStateType.CashStateType_INCOME);
            int tMinus = 0;


            // Bonuses are worked out from the base income before they are added: the premium card
            // adds 20% and the lifetime card adds 50%.
            string tPremiumCard = csPlayerSecure.GetInstance().GetString("PremiumCard_Buy_State");
            if (tPremiumCard == "Y")
            {
                tMinus += (int)(tIncome * 0.2f);
            }


            // The bonus label is shown only with the lifetime card, so with the premium card alone
            // the extra 20% is still paid but not displayed. For example, income 1000 with both
            // cards shows "(+700)" and pays 1700.
            string tBuyLifeTimeCard = csPlayerSecure.GetInstance().GetString("LifeTime_Buy_State");
            if (tBuyLifeTimeCard != "Y")
            {
                mGetMinusGold.gameObject.SetActive(false);
                mGetGoldText.text =  tIncome.ToString() + " G";
            }
            else
            {
                mGetMinusGold.gameObject.SetActive(true);
                mGetGoldText.text =  tIncome.ToString() + " G";
                tMinus += (int)(tIncome * 0.5f);
                mGetMinusGold.text =  "(+" + tMinus.ToString() + ")";

            }
            tIncome += tMinus;
            csCashItemInfoManager.GetInstance().AddItemCountCash(csCashItemInfoManager.CashStateType.CashStateType_GOLD, tIncome);

            mInfoController.ShowRewardInfo(mStageInfo);
        }
        else if (_type == "Next")
        {
            if (_info != null)
            {
                mStageInfo = _info;
            }

            mAutoNext.SetActive(false);
            mNormalNext.SetActive(false);
            mRewardAnim.SetTrigger("Next");

            // Runs after a dungeon is chosen to continue; passing _info replaces the stored stage
            // data first.
            int tIncome = csCashItemInfoManager.GetInstance().GetItemCountCashInt(csCashItemInfoManager.CashStateType.CashStateType_INCOME);

            string tMapKey = mStageInfo["MAP_KEY"];
            float tClearCount = float.Parse(mStageInfo["CLEAR_COUNT"]);
            float tMapGrade = float.Parse(csTableManager.GetInstance().GetTableDataValue(csTableManager.TABLEKEY.TABLEKEY_Map,tMapKey,"map_grade"));

            string[] tMapKeys = tMapKey.Split('_');
            float t1 = float.Parse(tMapKeys[1]);
            float t2 = float.Parse(tMapKeys[2]);
            float tDungeonGrade = 1.0f;
            // A first MAP_KEY number of 100 or more doubles the dungeon grade used in the bonus.
            if (t1 >= 100)
            {
                tDungeonGrade = 2;
            }

            string[] tEnterStage = csTableManager.GetInstance().GetTableDataValue(csTableManager.TABLEKEY.TABLEKEY_Map, tMapKey, "enter_stage").Split('-');
            int tStageCount = int.Parse(tEnterStage[tEnterStage.Length - 1]);
            if (tClearCount > 1)
            {
                // The bonus is paid only after more than one clear. For example, map grade 3,
                // dungeon grade 1 and clear count 2 give (int)(3*20*1*140) = 8400, and 8400/100 =
                // 84 G in integer division.
                int tAddGold = (int)(tMapGrade * 20 * tDungeonGrade * (100 + (tClearCount * 20))) / 100;
                mAddGetGoldText.text =  tAddGold.ToString() + " G";
                csCashItemInfoManager.GetInstance().AddItemCountCash(csCashItemInfoManager.CashStateType.CashStateType_GOLD, tAddGold);
            }
            else
            {
                mAddGetGoldText.text =  "0 G";
            }

            string tAutoState = csPlayerSecure.GetInstance().GetString("Normal_Auto_Battle");
            // With auto battle on, the countdown starts at 5 and Update takes over; otherwise the
            // manual buttons are shown.
            if (tAutoState == "Y")
            {
                mAutoNext.SetActive(true);
                mAutoNextTime = 5;
                mAutoTimeText.text = "5";
                mUpdateState = true;
            }
            else
            {
                mNormalNext.SetActive(true);
                // When the stage number in MAP_KEY equals the last number of the map's enter_stage
                // range, there is no next dungeon, so Next is hidden and Return is centred.
                if (t2 == tStageCount)
                {
                    mNextButton.SetActive(false);
                    mReturnButton.GetComponent<RectTransform>().anchoredPosition = new Vector2(0f, -284);
                }
                else
                {
                    mNextButton.SetActive(true);
                    mReturnButton.GetComponent<RectTransform>().anchoredPosition = new Vector2(-105, -284);
                }
                
            }
        }
    }

    public void ButtonActionNextDungeon()
    {
        if (OnRewardPopupResult != null)
        {
            csBGMManager.PlayEffect("Sound_Button00");
            mStageInfo["NEXT_STATE"] = "Next";
            OnRewardPopupResult(mStageInfo);
        }
    }

    public void ButtonActionReturn()
    {
        csBGMManager.PlayEffect("Sound_Button00");
        mStageInfo["NEXT_STATE"] = "Village";
        OnRewardPopupResult(mStageInfo);
    }

    void Update()
    {
        if (mUpdateState)
        {
            // Unscaled time lets the countdown run even while Time.timeScale is 0; the leftover
            // beyond one second is dropped on each tick.
            mUpdateTIme += Time.unscaledDeltaTime;

            if (mUpdateTIme >= mTime)
            {
                mUpdateTIme = 0.0f;
                AutoBattleTimeSetting();
            }
        }
    }

    /// <summary>
    /// Stops the countdown and switches to the manual next/return buttons.
    /// </summary>
    public void ButtonActionAutoEnd()
    {
        csBGMManager.PlayEffect("Sound_Button00");
        mUpdateState = false;
        mAutoNext.SetActive(false);
        mNormalNext.SetActive(true);
    }

    /// <summary>
    /// Each tick lowers the displayed number; reaching 0 stops the countdown and continues as if
    /// Next were pressed, so five ticks after the start (about five seconds) the next dungeon is
    /// requested.
    /// </summary>
    private void AutoBattleTimeSetting()
    {
        mAutoNextTime--;

        mAutoTimeText.text = mAutoNextTime.ToString();
        if (mAutoNextTime <= 0)
        {
            mUpdateState = false;
            mStageInfo["NEXT_STATE"] = "Next";
            OnRewardPopupResult(mStageInfo);
        }
        else
        {
            mUpdateState = true;
        }
    }
}
