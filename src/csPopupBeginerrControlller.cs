/*
 * Beginner mission popup with a 24-hour countdown and a row of claimable rewards. RefrehsList
 * pairs each row of the beginner table, in dictionary order, with a UI slot and records the keys
 * in mXmlKeyList. ButtonActionGet uses those keys to check the state, grant the reward and mark
 * the row "End". The timer re-invokes itself every second and closes the popup when it reaches
 * zero.
 */
using System.Collections.Generic;
using System;
using UnityEngine;
using UnityEngine.UI;


public class csPopupBeginerrControlller : csPopupBase
{
    public Text mTimeText;
    /// <summary>
    /// Seconds left in the 24-hour window, counted down by BeginerTimer.
    /// </summary>
    private int mRemainingTime;
    public List<GameObject> mSuccessList = new List<GameObject>();
    public List<GameObject> mGetButtonList = new List<GameObject>();
    /// <summary>
    /// Table keys in slot order, filled by RefrehsList. A button index is looked up here, so
    /// RefrehsList must run before ButtonActionGet.
    /// </summary>
    private List<string> mXmlKeyList = new List<string>();


    public void ShowPopup(csPopupController _popup)
    {
        SetPopup(_popup);
        RefrehsList();
        // Cancels any timer left from an earlier opening so two countdowns do not run at once.
        CancelInvoke("BeginerTimer");
        TimeSetting();
    }

    private void TimeSetting()
    {
        // int.Parse throws if the stored start time is empty or not a number.
        int time = int.Parse(csPlayerSecure.GetInstance().GetString("Beginner_Server_Time"));
        int nowTime = csTimerCheckedUtill.GetInstance().GetTime();
        // Started 3600 s ago gives 86400 - 3600 = 82800 s left. Anything past a day clamps to 0.
        mRemainingTime = 60 * 60 * 24 - (nowTime - time);
        if (mRemainingTime < 0)
        {
            mRemainingTime = 0;

        }
        if (mRemainingTime == 0)
        {
            // Goes straight to the base close, which skips the new-icon update done by this
            // class's own close.
            base.ButtonActionClose(false);
        }
        else
        {
            mTimeText.text = csStringUtill.GetChangeToTimeStringWithHour(mRemainingTime);
            Invoke("BeginerTimer", 1.0f);
        }
    }

    /// <summary>
    /// Called by Invoke once per second. It stops rescheduling itself once the count reaches zero.
    /// </summary>
    void BeginerTimer()
    {

        mRemainingTime--;
        if (mRemainingTime == 0)
        {
            base.ButtonActionClose(false);
        }
        else
        {
            mTimeText.text = csStringUtill.GetChangeToTimeStringWithHour(mRemainingTime);
            Invoke("BeginerTimer", 1.0f);

        }
    }

    public override void ButtonActionClose(bool _popup = false)
    {
        csNewIconController.GetNewIconController().BeginerrNewIconState(csBeginerrManager.GetNewIcon());
        base.ButtonActionClose(_popup);
    }

    public void RefrehsList()
    {
        mXmlKeyList.Clear();
        var dicTable = csTableManager.GetInstance().GetTableDataDic(csTableManager.TABLEKEY.TABLEKEY_Beginerr);
        int i = 0;
        // Slot i follows the dictionary's key order, so mGetButtonList and mSuccessList need at
        // least as many entries as the table has rows.
        foreach (string key in dicTable.Keys)
        {
            mXmlKeyList.Add(key);
            string state = csBeginerrManager.CheckBeginerrState(key);

            // "Y" means claimable and "End" means already claimed. Any other state leaves the
            // slot's objects as they were.
            if (state == "Y")
            {
                mGetButtonList[i].SetActive(true);
                mSuccessList[i].SetActive(false);
            }
            else if (state == "End")
            {
                mGetButtonList[i].SetActive(false);
                mSuccessList[i].SetActive(true);
            }
            else if (state == "N")
            {
                mGetButtonList[i].SetActive(false);
                mSuccessList[i].SetActive(false);
            }
            i++;
        }
    }

    public void ButtonActionGet(int _index)
    {
        string key = mXmlKeyList[_index];
        string state = csBeginerrManager.CheckBeginerrState(key);
        // The state is checked again at tap time, so a stale button cannot grant a reward twice.
        if (state == "Y")
        {
            GetItemSetting(_index);
            // Marked as claimed only after the reward has been granted.
            csPlayerSecure.GetInstance().SetString(key + "_State", "End");
            RefrehsList();
        }
        else
        {
            mPopupController.ShowSystemPopup("Text995");
        }
    }

    /// <summary>
    /// _index is the slot index. Each branch grants its reward and collects the entries for the
    /// receive popup, which is only shown when at least one entry was added.
    /// </summary>
    private void GetItemSetting(int _index)
    {
        List<string> item = new List<string>();
        List<string> itemCount = new List<string>();
        if (_index == 0)
        {
            string[] percent = { "0", "0", "100", "0", "0" };
            // Used with a 100 in the third slot of the percent array for an EPIC hero; a result of
            // "NULL_<grade>" gives 3 box keys instead.
            string heroKey = csHeroInfoManager.RandomHeroAdd("All", "EPIC", "EPIC", percent);
            if (!heroKey.Contains("NULL"))
            {
                item.Add(heroKey);
                itemCount.Add("1");
            }
            else
            {
                csCashItemInfoManager.GetInstance().AddItemCountCash(csCashItemInfoManager.CashStateType.CashStateType_BOXKEY, 3);
                item.Add("Key");
                itemCount.Add("3");
            }
        }
        else if (_index == 1)
        {
            string[] percent = { "0", "0", "100", "0" };
            // A result containing "Item_Type_" is used as the key directly. Any other result is
            // mapped to its KEY through GetItemInfo.
            string equip = csEquipItemManager.GetRandomEquipItem(string.Empty, "EPIC", "EPIC", percent, csEquipItemManager.IsEnableReceiveItem(1), "Accesary");
            string equipKey = string.Empty;
            if (equip.Contains("Item_Type_"))
            {
                equipKey = equip;
            }
            else
            {
                equipKey = csEquipItemManager.GetItemInfo(equip, true)["KEY"];
            }

            item.Add(equipKey);
            itemCount.Add("1");
        }
        else if (_index == 2)
        {
            // Adds the hero and also places it in hero slot "1".
            csHeroInfoManager.AddHeroCount("Hero_57", true, 1);
            csHeroInfoManager.SetKeyHeroSlot("1", "Hero_57");

            item.Add("Hero_57");
            itemCount.Add("1");
        }
        else if (_index == 3)
        {
            csCashItemInfoManager.GetInstance().AddItemCountCash(csCashItemInfoManager.CashStateType.CashStateType_GEM, 300);
            item.Add("Gem");
            itemCount.Add("300");
        }
        else if (_index == 4)
        {
            string[] percent = { "0", "0", "0", "100" };
            string equip = csEquipItemManager.GetRandomEquipItem(string.Empty, "LEGEND", "LEGEND", percent, csEquipItemManager.IsEnableReceiveItem(1), "Accesary");
            string equipKey = string.Empty;
            if (equip.Contains("Item_Type_"))
            {
                equipKey = equip;
            }
            else
            {
                equipKey = csEquipItemManager.GetItemInfo(equip, true)["KEY"];
            }

            item.Add(equipKey);
            itemCount.Add("1");
        }
        else if (_index == 5)
        {
            // When the check returns false, the 5 items are added directly. Otherwise they are
            // sent as a local mail, and no receive popup is shown because nothing is added to
            // item.
            if (csEquipItemManager.IsEnableCashReceiverItem(csCashItemInfoManager.CashStateType.CashStateType_EXP_L) == false)
            {
                csCashItemInfoManager.GetInstance().AddItemCountCash(csCashItemInfoManager.CashStateType.CashStateType_EXP_L, 5);
            }
            else
            {
                Dictionary<string, string> mail = new Dictionary<string, string>();
                mail.Add("Key", "Exp_L");
                mail.Add("Type", "Exp");
                mail.Add("Count", "5");
                csMailController.GetMailController().SendLocalMail(null, mail, "Text1134", "Text1098", "Begineer_5");
            }
        }
        else if (_index == 6)
        {
            csCashItemInfoManager.GetInstance().AddItemCountCash(csCashItemInfoManager.CashStateType.CashStateType_GOLD, 100000);
            item.Add("Gold");
            itemCount.Add("100000");
        }
        else if (_index == 7)
        {
            csCashItemInfoManager.GetInstance().AddItemCountCash(csCashItemInfoManager.CashStateType.CashStateType_BOXKEY, 100);
            item.Add("Key");
            itemCount.Add("100");
        }
        else if (_index == 8)
        {
            // Two draws. Each one gives a hero listed with count "2", or 5 box keys when the draw
            // returns a NULL result.
            for(int i = 0; i < 2; i++)
            {
                string[] percent = { "0", "0", "0", "100", "0" };
                string heroKey = csHeroInfoManager.RandomHeroAdd("All", "LEGNED", "LEGEND", percent);

                if (!heroKey.Contains("NULL"))
                {
                    item.Add(heroKey);
                    itemCount.Add("2");
                }
                else
                {
                    csCashItemInfoManager.GetInstance().AddItemCountCash(csCashItemInfoManager.CashStateType.CashStateType_BOXKEY, 5);
                    item.Add("Key");
                    itemCount.Add("5");
                }
            }
        }
        else if(_index == 9)
        {
            string[] percent = { "0", "0", "0", "0", "100" };
            string equip = csEquipItemManager.GetRandomEquipItem(string.Empty, "EX", "EX", percent, csEquipItemManager.IsEnableReceiveItem(1), "Accesary");
            string equipKey = string.Empty;
            if (equip.Contains("Item_Type_"))
            {
                equipKey = equip;
            }
            else
            {
                equipKey = csEquipItemManager.GetItemInfo(equip, true)["KEY"];
            }

            item.Add(equipKey);
            itemCount.Add("1");

        }
        if (item.Count > 0)
            mPopupController.ShowItemReceviePopup(item, itemCount, "Text1299", "Text1300");
    }





}
