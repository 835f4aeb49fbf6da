/*
 * Runs a timed crafting process that uses up a chosen legendary item, super stones and gold, and
 * grants a random item when the countdown ends. Progress is kept in csPlayerSecure under
 * "Ex_Item_Make_State", "Ex_Item_Make_Set_Item_Key" and "MakingItem_Server_Time", so ShowItemMake
 * can rebuild the view after the popup was closed. The flow is: pick an item through
 * ButtonActionLeftItem and ItemSetting, confirm the cost in ButtonActionMakeItem, receive
 * "MakeItem" in Listener, count down in MakingTimerSetting and RefreshMakingTImer, then collect in
 * ButtonActionDone. Paying gems through the "ImmediatelyCompletion" answer skips the wait.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class csPopupItemMakeController : csEventListener
{
    public csPopupLabController mController;

    public csPopupItemMakeSetting mItemSettingPopup;

    public Animator mMakingAnim;

    public GameObject mMagicaAuraObj;
    public GameObject mDoneEffObj;

    public GameObject mInfoObj;

    public Image mCenterImage;


    public GameObject mCenterObj;


    public GameObject mLeftPlusObj;
    public GameObject mLeftItemObj;


    public Image mLeftImage;
    public Text mLeftGrade;
    public Text mLeftLevel;


    public GameObject mRightObj;


    public Image mRightImage;

    public Text mRightCount;

    public GameObject mStartButton;
    public GameObject mIngButton;

    public Text mTimerText;

    public GameObject mDoneButton;

    /// <summary>
    /// Which effect is showing: "Nor" when idle, "Make" for the aura while crafting, "Done" for the
    /// finished effect. It is used to bring back the right effect after popups hide it.
    /// </summary>
    string mAnimState = "Nor";

    /// <summary>
    /// Seconds left in the countdown, lowered by one each second in RefreshMakingTImer.
    /// </summary>
    int mRemainingTime;

    int mNeedSuperStone = 20;
    int mNeedGold = 20000;

    /// <summary>
    /// Full crafting time; the timer ticks once per second, so 43200 is twelve hours.
    /// </summary>
    int mMakeMaxTime = 43200;

    /// <summary>
    /// mSetItemState means an input item is chosen; mMakingState means crafting has started and the
    /// input is locked.
    /// </summary>
    bool mSetItemState;
    bool mMakingState;

    string mSetItemKey = string.Empty;
    string mSetItemPid = string.Empty;
    string mExItemKey = string.Empty;

    /// <summary>
    /// Pids offered as crafting input, rebuilt by LegendItemPidSetting.
    /// </summary>
    List<string> mLegendItemPid = new List<string>();




    /// <summary>
    /// Rebuilds the flags from persisted state. While crafting, only the item key is restored,
    /// because the input item was already removed. A pending tick is cancelled before RefreshPopup
    /// restarts the countdown, so this refresh does not leave a second tick chain running.
    /// </summary>
    public void ShowItemMake()
    {
        gameObject.SetActive(true);

        mController.RefreshCash();

        string tempMaking = csPlayerSecure.GetInstance().GetString("Ex_Item_Make_State");

        if (tempMaking == "Y")
        {
            mMakingState = true;
            mSetItemState = true;
            mSetItemKey = csPlayerSecure.GetInstance().GetString("Ex_Item_Make_Set_Item_Key");
        }
        else
        {
            mMakingState = false;
            mSetItemState = false;
            mSetItemKey = string.Empty;
            mSetItemPid = string.Empty;
        }

        LegendItemPidSetting();

        if (IsInvoking("RefreshMakingTImer"))
        {
            CancelInvoke("RefreshMakingTImer");
        }

        RefreshPopup();
    }

    /// <summary>
    /// An item qualifies when its equip-table grade is "LEGEND" and its level is at least 15.
    /// </summary>
    void LegendItemPidSetting()
    {
        mLegendItemPid.Clear();

        List<Dictionary<string, string>> tempList = csEquipItemManager.GetEquipItemList(true);

        for (int i = 0; i < tempList.Count; i++)
        {
            string key = tempList[i]["KEY"];

            string grade = csTableManager.GetInstance().GetTableDataValue(csTableManager.TABLEKEY.TABLEKEY_Equip, key, "grade");

            if (grade == "LEGEND")
            {
                int tempRealLev = int.Parse(tempList[i]["LEV"]);

                if (tempRealLev >= 15)
                {
                    mLegendItemPid.Add(tempList[i]["PID"]);
                }
            }
        }
    }


    /// <summary>
    /// Draws the view from the persisted state, not from mMakingState. The cost on the right turns
    /// red and faded when super stones are below mNeedSuperStone. While crafting, it also starts or
    /// resumes the countdown.
    /// </summary>
    public void RefreshPopup()
    {
        string tempMaking = csPlayerSecure.GetInstance().GetString("Ex_Item_Make_State");

        if (tempMaking == "Y")
        {
            mAnimState = "Make";

            mMagicaAuraObj.SetActive(true);

            mStartButton.SetActive(false);
            mIngButton.SetActive(true);
            mDoneButton.SetActive(false);

            mLeftPlusObj.SetActive(false);
            mLeftItemObj.SetActive(true);

            mLeftImage.sprite = csSpriteRESManager.GetInstance().GetSprite(
                  csTableManager.GetInstance().GetTableDataValue(csTableManager.TABLEKEY.TABLEKEY_Equip, mSetItemKey, "icon"));


            int tempSuperStone = csCashItemInfoManager.GetInstance().GetItemCountCashInt(csCashItemInfoManager.CashStateType.CashStateType_SUPERSTONE);

            if (tempSuperStone >= mNeedSuperStone)
            {
                mRightCount.text = "x" + mNeedSuperStone;

                mRightImage.color = new Color(1, 1, 1, 1);
            }
            else
            {
                mRightCount.text = "<color=#F92116FF>x" + mNeedSuperStone + "</color>" ;

                mRightImage.color = new Color(1, 1, 1, 0.4f);
            }

            mCenterImage.sprite = csSpriteRESManager.GetInstance().GetSprite("Ui_Icon_Equip");

            MakingTimerSetting();
        }
        else
        {
            mAnimState = "Nor";

            mDoneEffObj.SetActive(false);
            mMagicaAuraObj.SetActive(false);

            mStartButton.SetActive(true);
            mIngButton.SetActive(false);
            mDoneButton.SetActive(false);

            mRightObj.SetActive(true);
            mCenterObj.SetActive(true);

            int tempSuperStone = csCashItemInfoManager.GetInstance().GetItemCountCashInt(csCashItemInfoManager.CashStateType.CashStateType_SUPERSTONE);

            if (tempSuperStone >= mNeedSuperStone)
            {
                mRightCount.text = "x" + mNeedSuperStone;

                mRightImage.color = new Color(1, 1, 1, 1);
            }
            else
            {
                mRightCount.text = "<color=#F92116FF>x" + mNeedSuperStone + "</color>";

                mRightImage.color = new Color(1, 1, 1, 0.4f);
            }

            mCenterImage.sprite = csSpriteRESManager.GetInstance().GetSprite("Ui_Icon_Equip");

            if (!mSetItemState)
            {
                mLeftPlusObj.SetActive(true);
                mLeftItemObj.SetActive(false);
            }
            else
            {
                mLeftPlusObj.SetActive(false);
                mLeftItemObj.SetActive(true);

                mLeftImage.sprite = csSpriteRESManager.GetInstance().GetSprite(
                      csTableManager.GetInstance().GetTableDataValue(csTableManager.TABLEKEY.TABLEKEY_Equip, mSetItemKey, "icon"));
            }


        }
    }


    /// <summary>
    /// An empty or "0" start time means crafting has just begun: the current time is saved and the
    /// full duration is shown. Otherwise elapsed time is now minus start; with start 1000 and now
    /// 5000, 4000 have passed and 39200 remain.
    /// </summary>
    public void MakingTimerSetting()
    {

        string tempStr = csPlayerSecure.GetInstance().GetString("MakingItem_Server_Time");

        int crrTime = csTimerCheckedUtill.GetInstance().GetTime();


        if (tempStr == string.Empty || tempStr == "0")
        {
            csPlayerSecure.GetInstance().SetString("MakingItem_Server_Time", crrTime.ToString());

            mRemainingTime = mMakeMaxTime;

            mTimerText.text = LO.UILabelString("Text1572") + " : <color=#FFAE08FF>" + csStringUtill.GetChangeToTimeStringWithHour(mRemainingTime) + "</color>";

            Invoke("RefreshMakingTImer", 1.0f);
        }
        else
        {
            int tempTime = int.Parse(tempStr);

            int tempMakingTime = crrTime - tempTime;

            // A start time in the future gives negative elapsed time, so it is set to 0 and the
            // start is reset to now, which restarts the full duration.
            if (tempMakingTime < 0)
            {
                tempMakingTime = 0;

                csPlayerSecure.GetInstance().SetString("MakingItem_Server_Time", crrTime.ToString());
            }

            mRemainingTime = mMakeMaxTime - tempMakingTime;

            // Remaining time is floored at 0, and zero goes straight to DoneSetting.
            if (mRemainingTime < 0)
            {
                mRemainingTime = 0;
            }

            if (mRemainingTime > 0)
            {
                mDoneEffObj.SetActive(false);

                mMakingAnim.SetTrigger("On");

                mTimerText.text = LO.UILabelString("Text1572") + " : <color=#FFAE08FF>" + csStringUtill.GetChangeToTimeStringWithHour(mRemainingTime) + "</color>";

                Invoke("RefreshMakingTImer", 1.0f);
            }
            else
            {
                DoneSetting();
            }
        }
    }

    /// <summary>
    /// Invoke-driven tick that schedules itself again each second until the remaining time reaches
    /// 0.
    /// </summary>
    void RefreshMakingTImer()
    {
        mRemainingTime--;

        mTimerText.text = LO.UILabelString("Text1572") + " : <color=#FFAE08FF>" + csStringUtill.GetChangeToTimeStringWithHour(mRemainingTime) + "</color>";

        if (mRemainingTime <= 0)
        {
            DoneSetting();
        }
        else
        {
            Invoke("RefreshMakingTImer", 1.0f);
        }
    }

    /// <summary>
    /// Choosing is refused once crafting has started. With no qualifying items, a message is shown
    /// instead of the list.
    /// </summary>
    public void ButtonActionLeftItem()
    {
        if (mMakingState)
        {
            mController.mPopupController.ShowSystemPopup("Text1625");
        }
        else
        {
            if (mLegendItemPid.Count > 0)
            {
                mItemSettingPopup.ShowItemList(mLegendItemPid);
            }
            else
            {
                mController.mPopupController.ShowSystemPopup("Text1626");
            }
        }
    }



    /// <summary>
    /// Callback for the chosen input; it stores the pid and key and redraws the left slot with the
    /// item's icon.
    /// </summary>
    public void ItemSetting(string _pid, string _key)
    {
        mSetItemState = true;

        mSetItemKey = _key;

        mSetItemPid = _pid;

        RefreshPopup();
    }

    /// <summary>
    /// The checks run in order: item chosen, then super stones, then gold. Only when all pass is
    /// the gold confirmation shown with the tag "MakeItem".
    /// </summary>
    public void ButtonActionMakeItem()
    {
        if (mSetItemState)
        {
            int tempSuper = csCashItemInfoManager.GetInstance().GetItemCountCashInt(csCashItemInfoManager.CashStateType.CashStateType_SUPERSTONE);

            if (tempSuper >= mNeedSuperStone)
            {
                int tempGold = csCashItemInfoManager.GetInstance().GetItemCountCashInt(csCashItemInfoManager.CashStateType.CashStateType_GOLD);

                if (tempGold >= mNeedGold)
                {
                    mController.mPopupController.ShowNoticeCashPopup("Text1628",
                    "Text1627", "Gold", mNeedGold.ToString(), this, "MakeItem");
                }
                else
                {
                    mController.mPopupController.ShowSystemPopup("Text689");
                }               
            }
            else
            {
                mController.mPopupController.ShowSystemPopup("Text1624");
            }
        }
        else
        {
            mController.mPopupController.ShowSystemPopup("Text1631");
        }
    }

    /// <summary>
    /// Costs one gem per whole minute left, with a minimum of one: 3599 seconds left costs 59, 30
    /// seconds costs 1. The effects are hidden while the confirmation is open and come back with
    /// the "ImmediatelyCompletion" or "ImmediatelyCompletionCancel" answer.
    /// </summary>
    public void ButtonActionImmediatelyCompletion()
    {
        int needGem = 0;

        int tempValue = mRemainingTime / 60;

        if (tempValue <= 0)
        {
            tempValue = 1;
        }

        needGem = tempValue;

        BigInteger myGem = csCashItemInfoManager.GetInstance().GetItemCountCash(csCashItemInfoManager.CashStateType.CashStateType_GEM);

        if (myGem >= needGem)
        {
            mController.mPopupController.ShowNoticeCashPopup("Text1628",
                   "Text1629", "GemRuby", needGem.ToString(), this, "ImmediatelyCompletion");

            mMagicaAuraObj.SetActive(false);
            mDoneEffObj.SetActive(false);
        }
        else
        {
            mController.mPopupController.ShowSystemPopup("Text999");
        }
    }


    public override void Listener(string _tag, Dictionary<string, string> _info = null)
    {
        // Costs are taken and the input item removed before the state is saved. The legendary list
        // is then rebuilt so the used item is no longer offered.
        if (_tag == "MakeItem")
        {
            //골드 사용
            csCashItemInfoManager.GetInstance().SubItemCountCash(csCashItemInfoManager.CashStateType.CashStateType_GOLD, mNeedGold);

            //초코봄  사용
            csCashItemInfoManager.GetInstance().SubItemCountCash(csCashItemInfoManager.CashStateType.CashStateType_SUPERSTONE, mNeedSuperStone);

            //장비 파괴시킴
            csEquipItemManager.RemoveItem(mSetItemPid);

            LegendItemPidSetting();

            mController.RefreshCash();

            csPlayerSecure.GetInstance().SetString("Ex_Item_Make_State", "Y");

            csPlayerSecure.GetInstance().SetString("Ex_Item_Make_Set_Item_Key", mSetItemKey);

            int crrTime = csTimerCheckedUtill.GetInstance().GetTime();

            // MakingTimerSetting measures elapsed time from the start time saved here.
            csPlayerSecure.GetInstance().SetString("MakingItem_Server_Time", crrTime.ToString());

            mMakingState = true;

            RefreshPopup();

        }
        else if (_tag == "ImmediatelyCompletion")
        {
            // The gem cost is worked out again from the current remaining time, which may have
            // ticked down while the confirmation was open.
            int needGem = 0;

            int tempValue = mRemainingTime / 60;

            if (tempValue <= 0)
            {
                tempValue = 1;
            }

            needGem = tempValue;

            csCashItemInfoManager.GetInstance().SubItemCountCash(csCashItemInfoManager.CashStateType.CashStateType_GEM, needGem);

            mController.RefreshCash();

            mRemainingTime = 0;

            int crrTime = csTimerCheckedUtill.GetInstance().GetTime();

            // Moving the start back by the full duration makes any later MakingTimerSetting find
            // no time left.
            crrTime = crrTime - mMakeMaxTime;

            csPlayerSecure.GetInstance().SetString("MakingItem_Server_Time", crrTime.ToString());

            DoneSetting();

            // DoneSetting has just set mAnimState to "Done", so the finished effect hidden by
            // ButtonActionImmediatelyCompletion is shown again.
            if (mAnimState == "Make")
            {
                mMagicaAuraObj.SetActive(true);
            }
            else if (mAnimState == "Done")
            {
                mDoneEffObj.SetActive(true);
            }
        }
        else if (_tag == "ImmediatelyCompletionCancel")
        {
            if (mAnimState == "Make")
            {
                mMagicaAuraObj.SetActive(true);
            }
            else if (mAnimState == "Done")
            {
                mDoneEffObj.SetActive(true);
            }
        }
    }



    /// <summary>
    /// Clears all three persisted keys, grants the reward, resets the local flags and redraws the
    /// idle view.
    /// </summary>
    public void ButtonActionDone()
    {
        if (IsInvoking("MakingTimerSetting"))
        {
            CancelInvoke("MakingTimerSetting");
        }

        csPlayerSecure.GetInstance().SetString("Ex_Item_Make_State", "N");

        csPlayerSecure.GetInstance().SetString("Ex_Item_Make_Set_Item_Key", string.Empty);

        csPlayerSecure.GetInstance().SetString("MakingItem_Server_Time", string.Empty);

        AddExItem();

        mSetItemState = false;
        mMakingState = false;

        mMakingAnim.SetTrigger("Default");

        //지급 연출 추가한다.
        mController.mPopupController.ShowGetItemPopup(mExItemKey);

        LegendItemPidSetting();

        RefreshPopup();
    }

    /// <summary>
    /// Rolls 0–99 against the cumulative bounds 33, 66 and 100 to pick a tier, then picks a number
    /// within that tier. With ints, UnityEngine.Random.Range leaves out the upper bound. A roll of
    /// 50 is below 66 but not below 33, so tier 1 gives 111 to 114.
    /// </summary>
    void AddExItem()
    {
        List<int> tempList = new List<int>(){ 33, 66, 100 };

        int tempRandom = UnityEngine.Random.Range(0, 100);

        int tempResult = 0;

        for (int i = 0; i < tempList.Count; i++)
        {
            if (tempRandom < tempList[i])
            {
                tempResult = i;

                break;
            }
        }

        int resultNum = 0;

        if (tempResult == 0)
        {
            resultNum = UnityEngine.Random.Range(108, 111);
        }
        else if (tempResult == 1)
        {
            resultNum = UnityEngine.Random.Range(111, 115);
        }
        else if (tempResult == 2)
        {
            resultNum = UnityEngine.Random.Range(115, 117);
        }

        // The result is kept for the reward popup shown in ButtonActionDone.
        mExItemKey = "Item_Type_" + resultNum;

        Debug.Log("Ex Item Key === " + mExItemKey);

        csEquipItemManager.SelectItemAdd(mExItemKey, "EX", 1);
    }



    /// <summary>
    /// Stops the countdown and switches to the finished layout, with only the Done button and the
    /// finished effect visible.
    /// </summary>
    void DoneSetting()
    {
        if (IsInvoking("RefreshMakingTImer"))
        {
            CancelInvoke("RefreshMakingTImer");
        }

        mMakingAnim.SetTrigger("Done");

        mAnimState = "Done";

        mMagicaAuraObj.SetActive(false);

        mDoneEffObj.SetActive(true);

        mStartButton.SetActive(false);
        mIngButton.SetActive(false);
        mDoneButton.SetActive(true);


        mLeftPlusObj.SetActive(false);
        mLeftItemObj.SetActive(false);


        mRightObj.SetActive(false);

        mCenterObj.SetActive(false);
    }


    /// <summary>
    /// Stops the tick chain while hidden; ShowItemMake resumes it from the persisted start time.
    /// </summary>
    private void OnDisable()
    {
        if (IsInvoking("RefreshMakingTImer"))
        {
            CancelInvoke("RefreshMakingTImer");
        }
    }


    /// <summary>
    /// Hides the effect that matches mAnimState while the info panel is open and shows it again
    /// when the panel closes.
    /// </summary>
    public void ButtonActionInfoPopup(bool _state)
    {
        mInfoObj.SetActive(_state);

        if (mAnimState == "Make")
        {
            mMagicaAuraObj.SetActive(!_state);
        }
        else if (mAnimState == "Done")
        {
            mDoneEffObj.SetActive(!_state);
        }
    }
}
