/*
 * Shows the defeat popup after a stage and reports the player's choice by setting "NEXT_STATE" in
 * the stage info and passing it to the caller's callback. The map key picks the layout. For
 * "wanted_", "monster_" and "box_" maps it shows manual replay and return buttons. For any other
 * map it grants 5% of income as gold and starts a countdown that reports "Fail" when it ends. The
 * countdown runs through Invoke, and ButtonActionAutoBattleEnd cancels it.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class csPopupDie : csPopupBase
{
    public delegate void RewardPopupResult(Dictionary<string, string> _info);

    /// <summary>
    /// Receives the stage info dictionary with "NEXT_STATE" set to "Replay", "Village" or "Fail".
    /// </summary>
    public RewardPopupResult OnRewardPopupResult;

    public Text mDieStateText;

    public Text mGoldText;

    public Text mIncomeText;

    public GameObject mNormalObj;

    public GameObject mGoldObj;

    public Text mDecText;

    public Text mNorDec;

    public GameObject mAutoObj;

    public Text mAutoTimeText;

    public Image mBgImage;

    /// <summary>
    /// Countdown value: the first tick comes 2 seconds after showing and then one each second, so 5
    /// reaches 0 at about 6 seconds.
    /// </summary>
    private int mAutoNextTime = 5;

    private Dictionary<string, string> mStageInfo = new Dictionary<string, string>();

    public void ShowPopupDie(csPopupController _popup, Dictionary<string, string> _info, RewardPopupResult _listener)
    {
        OnRewardPopupResult = _listener;
        mStageInfo = _info;
        if (mStageInfo["MAP_KEY"].Contains("wanted_") || mStageInfo["MAP_KEY"].Contains("monster_"))
        {
            mDieStateText.text = "YOU DIE";
            mNormalObj.SetActive(true);
            mAutoObj.SetActive(false);
            mBgImage.sprite = csSpriteRESManager.GetInstance().GetSprite("Ui_Blur_Map3");
            mNorDec.text = LO.UILabelString("Text1388");
        }
        else if (mStageInfo["MAP_KEY"].Contains("box_"))
        {
            mDieStateText.text = "FAILED";
            mNormalObj.SetActive(true);
            mAutoObj.SetActive(false);
            mBgImage.sprite = csSpriteRESManager.GetInstance().GetSprite("Ui_Blur_Map7");
            mNorDec.text = LO.UILabelString("Text1449");
        }
        else
        {
            mDieStateText.text = "YOU DIE";
            mNormalObj.SetActive(false);
            mAutoObj.SetActive(true);
            int num = csCashItemInfoManager.GetInstance().GetItemCountCashInt(csCashItemInfoManager.CashStateType.CashStateType_INCOME);
            // For example, an income of 1234 gives 61.7, which truncates to 61 gold.
            num = (int)((float)num * 0.05f);
            csCashItemInfoManager.GetInstance().AddItemCountCash(csCashItemInfoManager.CashStateType.CashStateType_GOLD, new BigInteger(num));
            mIncomeText.text = num.ToString();
            // Takes the second '_' segment of the map key, whose third character completes the
            // sprite name. "a_xy4" gives "Ui_Blur_Map4", so the segment needs at least three
            // characters.
            string text = mStageInfo["MAP_KEY"].Split('_')[1];
            mBgImage.sprite = csSpriteRESManager.GetInstance().GetSprite("Ui_Blur_Map" + text[2]);
            mDecText.text = LO.UILabelString("Text1387");
            Invoke("AutoBattleTimeSetting", 2f);
        }
        SetPopup(_popup);
        // Gold is read after the income reward, so the shown total already includes it.
        mGoldText.text = csCashItemInfoManager.GetInstance().GetItemCountCash(csCashItemInfoManager.CashStateType.CashStateType_GOLD).ToString();
    }

    public void ButtonActionRePlay()
    {
        if (OnRewardPopupResult != null)
        {
            csBGMManager.PlayEffect("Sound_Button00");
            mStageInfo["NEXT_STATE"] = "Replay";
            OnRewardPopupResult(mStageInfo);
        }
    }

    public void ButtonActionWantedReplay()
    {
        csBGMManager.PlayEffect("Sound_Button00");
        // This popup is passed as the listener, and confirming calls Listener with the "WantedRe"
        // tag.
        mPopupController.ShowNoticePopup("Text1090", "Text1089", this, "WantedRe");
    }

    public override void Listener(string _tag, Dictionary<string, string> _info = null)
    {
        if (_tag == "WantedRe")
        {
            // A replay costs 10 gems. The gems are deducted only when a callback is set, just
            // before it is called.
            if (csCashItemInfoManager.GetInstance().GetItemCountCash(csCashItemInfoManager.CashStateType.CashStateType_GEM, true) >= new BigInteger(10))
            {
                if (OnRewardPopupResult != null)
                {
                    csCashItemInfoManager.GetInstance().SubItemCountCash(csCashItemInfoManager.CashStateType.CashStateType_GEM, new BigInteger(10), true);
                    mStageInfo["NEXT_STATE"] = "Replay";
                    OnRewardPopupResult(mStageInfo);
                }
            }
            else
            {
                mPopupController.ShowSystemPopup("Text999");
            }
        }
    }

    public void ButtonActionReturn()
    {
        csBGMManager.PlayEffect("Sound_Button00");
        mStageInfo["NEXT_STATE"] = "Village";
        OnRewardPopupResult(mStageInfo);
    }

    private void AutoBattleTimeSetting()
    {
        mAutoNextTime--;
        mAutoTimeText.text = mAutoNextTime.ToString();
        // At zero the popup reports "Fail" to the callback. Otherwise it schedules the next
        // one-second tick.
        if (mAutoNextTime <= 0)
        {
            mStageInfo["NEXT_STATE"] = "Fail";
            OnRewardPopupResult(mStageInfo);
        }
        else
        {
            Invoke("AutoBattleTimeSetting", 1f);
        }
    }

    public void ButtonActionAutoBattleEnd()
    {
        csBGMManager.PlayEffect("Sound_Button00");
        // Stops the pending countdown tick and switches to the manual buttons.
        if (IsInvoking("AutoBattleTimeSetting"))
        {
            CancelInvoke("AutoBattleTimeSetting");
        }
        mAutoObj.SetActive(false);
        mNormalObj.SetActive(true);
    }
}
