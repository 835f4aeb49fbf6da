/*
 * Drives a shop popup's item tabs, where each tab shows a fixed number of list rows and fills them
 * from persisted shop data. ShowShopItem dispatches by name to a "<type>Refresh" method, which
 * sizes the scroll area and refreshes or hides each row. The Ad and Equip tabs first generate
 * their offers into csPlayerSecure keys, and the row components are passed a category and index to
 * read from. The Equip tab runs a one-hour restock countdown through a self-rescheduling Invoke
 * chain, and a paid reset forces an early restock through the Listener callback.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class csPopupShopItem : csEventListener
{
    public csPopupShopController mController;
    public GameObject mResetButton;
    public Text mResetTime;
    public RectTransform mScrollBase;

    /// <summary>
    /// Number of rows the active tab shows; rows at or beyond this index are deactivated.
    /// </summary>
    private int mMaxItemCount = 0;
    /// <summary>
    /// Server time, in seconds, at which the current equip stock was generated; persisted as
    /// "Shop_Equip_ServerTime".
    /// </summary>
    private int mItemServerTime = 0;
    /// <summary>
    /// Seconds left until the equip stock regenerates, counted down by EquipTimeSetting.
    /// </summary>
    private int mItemRemainingTime = 0;

    public List<GameObject> mItemObjList = new List<GameObject>();

    public string mType = string.Empty;

    /// <summary>
    /// Stops any pending countdown so that only the chain started by EquipRefresh runs while
    /// visible.
    /// </summary>
    void OnEnable()
    {
        if (IsInvoking("EquipTimeSetting"))
            CancelInvoke("EquipTimeSetting");
    }

    private void OnDisable()
    {
        if (IsInvoking("EquipTimeSetting"))
            CancelInvoke("EquipTimeSetting");
    }

    /// <summary>
    /// The method is found by name, so _type must be "PvpShop", "Cash", "Ad" or "Equip" to reach
    /// one of the Refresh methods here. Any running equip countdown is cancelled first, and only
    /// EquipRefresh restarts it.
    /// </summary>
    public void ShowShopItem(string _type)
    {
        mType = _type;
        CancelInvoke("EquipTimeSetting");
        Invoke(mType + "Refresh", 0.0f);
    }

    public void PvpShopRefresh()
    {
        mResetButton.SetActive(false);

        // Each row takes 300 units of width, so seven rows give a 2100-wide scroll area.
        mMaxItemCount = 7;
        mScrollBase.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, 300 * mMaxItemCount);

        for (int i = 0; i < mItemObjList.Count; ++i)
        {
            if (i < mMaxItemCount)
            {
                mItemObjList[i].SetActive(true);
                GameObject itemList = mItemObjList[i];
                itemList.GetComponent<csPopupShopItemList>().RefreshListItem("Pvp", i);
            }
            else
            {
                mItemObjList[i].SetActive(false);
            }
        }
    }

    public void CashRefresh()
    {
        mResetButton.SetActive(false);

        mMaxItemCount = 5;
        mScrollBase.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, 300 * mMaxItemCount);

        for (int i = 0; i < mItemObjList.Count; ++i)
        {
            if (i < mMaxItemCount)
            {
                mItemObjList[i].SetActive(true);
                GameObject itemList = mItemObjList[i];
                itemList.GetComponent<csPopupShopItemList>().RefreshListItem("Gem", i);
            }
            else
            {
                mItemObjList[i].SetActive(false);
            }
        }
    }

    public void AdRefresh()
    {
        mResetButton.SetActive(false);

        // An empty or "Y" state means the ad offers must be rolled again, and storing "N" keeps
        // them fixed on later openings until something sets the flag back.
        string state = csPlayerSecure.GetInstance().GetString("ShopAdRefresState");
        if (state == "Y" || state == string.Empty)
        {
            csPlayerSecure.GetInstance().SetString("ShopAdRefresState", "N");
            AdItemSetting();
        }

        mMaxItemCount = 4;
        mScrollBase.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, 300 * mMaxItemCount);

        for (int i = 0; i < mItemObjList.Count; ++i)
        {
            if (i < mMaxItemCount)
            {
                mItemObjList[i].SetActive(true);
                GameObject itemList = mItemObjList[i];
                itemList.GetComponent<csPopupShopItemList>().RefreshListItem("Ad", i);
            }
            else
            {
                mItemObjList[i].SetActive(false);
            }
        }
    }

    /// <summary>
    /// Picks four distinct rewards from the six kinds by removing each pick from the pool. It then
    /// stores each pick under Ad_Item_0..3 with a zero count and an available state.
    /// </summary>
    private void AdItemSetting()
    {
        List<string> mAdItemList = new List<string>() { "Gold", "Gem", "Honor", "Equip", "Stat", "Key" };
        for (int i = 0; i < 4; ++i)
        {
            // The range shrinks from 6 to 3 as picks are removed, so no kind repeats.
            int index = Random.Range(0, mAdItemList.Count);
            string _type = mAdItemList[index];

            csPlayerSecure.GetInstance().SetString("Ad_Item_" + i.ToString(), _type);
            csPlayerSecure.GetInstance().SetString("Ad_Item_Count_" + i.ToString(), "0");
            csPlayerSecure.GetInstance().SetString("Ad_Item_State_" + i.ToString(), "Y");

            mAdItemList.RemoveAt(index);
        }
    }

    /// <summary>
    /// Computes the time left in the current hour-long stock window from the stored start time. It
    /// regenerates the stock when no window exists or the window has run out, then starts the
    /// per-second countdown and fills the rows.
    /// </summary>
    public void EquipRefresh()
    {
        int curServerTime = csTimerCheckedUtill.GetInstance().GetTime();
        string serverTime = csPlayerSecure.GetInstance().GetString("Shop_Equip_ServerTime");
        if (serverTime == string.Empty)
        {
            mItemServerTime = curServerTime;
            mItemRemainingTime = 3600;

            csPlayerSecure.GetInstance().SetString("Shop_Equip_ServerTime", mItemServerTime.ToString());

            EquipItemSetting();
        }
        else
        {
            mItemServerTime = int.Parse(serverTime);
            // Example: if the stock started at 1000 and the time is now 2800, then 1800 seconds
            // have elapsed and 1800 remain; at 4600 or later the elapsed time is at least 3600 and
            // the stock regenerates.
            mItemRemainingTime = curServerTime - mItemServerTime;

            if (mItemRemainingTime >= 3600)
                mItemRemainingTime = 0;
            else
                mItemRemainingTime = 3600 - mItemRemainingTime;

            if (mItemRemainingTime <= 0)
            {
                EquipItemSetting();
                mItemServerTime = curServerTime;
                mItemRemainingTime = 3600;

                csPlayerSecure.GetInstance().SetString("Shop_Equip_ServerTime", mItemServerTime.ToString());
            }
        }

        mResetTime.text = "RESET " + csStringUtill.GetChangeToTimeStringWithHour(mItemRemainingTime);
        // Starts a chain that reschedules itself every second; ShowShopItem, OnDisable and the
        // reset listener cancel it.
        Invoke("EquipTimeSetting", 1.0f);

        EquipListSetting();
    }

    private void EquipListSetting()
    {
        mResetButton.SetActive(true);

        mMaxItemCount = 7;
        mScrollBase.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, 300 * mMaxItemCount);

        for (int i = 0; i < mItemObjList.Count; ++i)
        {
            if (i < mMaxItemCount)
            {
                mItemObjList[i].SetActive(true);

                // Row 0 is a separate "Auto" entry, so rows 1 to 6 show equip slots 0 to 5, which
                // matches the six slots EquipItemSetting writes.
                if (i == 0)
                {
                    GameObject itemList = mItemObjList[i];
                    itemList.GetComponent<csPopupShopItemList>().RefreshListItem("Auto", i);
                }
                else
                {
                    GameObject itemList = mItemObjList[i];
                    itemList.GetComponent<csPopupShopItemList>().RefreshListItem("Equip", (i - 1));
                }
            }
            else
            {
                mItemObjList[i].SetActive(false);
            }
        }
    }

    /// <summary>
    /// Ticks once a second. When the count reaches zero it restocks, starts a new 3600-second
    /// window, persists its start and redraws the rows before scheduling the next tick.
    /// </summary>
    private void EquipTimeSetting()
    {
        mItemRemainingTime -= 1;

        mResetTime.text = "RESET " + csStringUtill.GetChangeToTimeStringWithHour(mItemRemainingTime);

        if (mItemRemainingTime <= 0)
        {
            EquipItemSetting();
            mItemServerTime = csTimerCheckedUtill.GetInstance().GetTime();
            mItemRemainingTime = 3600;

            csPlayerSecure.GetInstance().SetString("Shop_Equip_ServerTime", mItemServerTime.ToString());

            EquipListSetting();
        }

        Invoke("EquipTimeSetting", 1.0f);
    }

    /// <summary>
    /// Rolls six slots and stores the state, item key, price and currency for each. Overall, a slot
    /// is a special item 20% of the time, a normal item 40%, a rare item 32% and an epic item 8%.
    /// </summary>
    private void EquipItemSetting()
    {
        for (int i = 0; i < 6; ++i)
        {
            int result = Random.Range(0, 100);
            if (result < 20) //20% 확율로 특수재료
            {
                string key = i.ToString();
                csPlayerSecure.GetInstance().SetString("Shop_Equip_Buy_State_" + key, "Y");
                csPlayerSecure.GetInstance().SetString("Shop_Equip_Key_" + key, "Spell_20");
                csPlayerSecure.GetInstance().SetString("Shop_Equip_Price_" + key, "30");
                csPlayerSecure.GetInstance().SetString("Shop_Equip_PriceType_" + key, "GemRuby");
            }
            else //80% 확율로 장비
            {
                // Within the equipment branch, values 0 to 49 give NORMAL, 50 to 89 give RARE and
                // 90 to 99 give EPIC.
                int rand = Random.Range(0, 100);
                string rank = "NORMAL";
                if (rand < 50)
                {
                    rank = "NORMAL";
                }
                else if (50 <= rand && rand < 90)
                {
                    rank = "RARE";
                }
                else if (90 <= rand && rand < 100)
                {
                    rank = "EPIC";
                }

                string key = i.ToString();
                csPlayerSecure.GetInstance().SetString("Shop_Equip_Buy_State_" + key, "Y");

                string item_key = csEquipItemManager.GetRandomEquipItem(rank, string.Empty, "Accesary");
                csPlayerSecure.GetInstance().SetString("Shop_Equip_Key_" + key, item_key);

                string price = string.Empty;
                string pricetype = string.Empty;

                if (rank == "NORMAL")
                {
                    price = "100";
                    pricetype = "Gold";
                }
                else if (rank == "RARE")
                {
                    // Rare and epic items take one of three currencies with equal chance, and each
                    // currency has its own price.
                    int pricerand = Random.Range(0, 3);
                    if (pricerand == 0)
                    {
                        price = "700";
                        pricetype = "Gold";
                    }
                    else if (pricerand == 1)
                    {
                        price = "50";
                        pricetype = "Honor";
                    }
                    else if (pricerand == 2)
                    {
                        price = "10";
                        pricetype = "GemRuby";
                    }
                }
                else if (rank == "EPIC")
                {
                    int pricerand = Random.Range(0, 3);
                    if (pricerand == 0)
                    {
                        price = "5000";
                        pricetype = "Gold";
                    }
                    else if (pricerand == 1)
                    {
                        price = "300";
                        pricetype = "Honor";
                    }
                    else if (pricerand == 2)
                    {
                        price = "30";
                        pricetype = "GemRuby";
                    }
                }

                csPlayerSecure.GetInstance().SetString("Shop_Equip_Price_" + key, price);
                csPlayerSecure.GetInstance().SetString("Shop_Equip_PriceType_" + key, pricetype);
            }
        }
    }

    /// <summary>
    /// Opens the confirmation popup only when the player holds at least 5 gems. The popup then
    /// calls Listener on this object with the "ItemReset" tag.
    /// </summary>
    public void ButtonActionItemReset()
    {
        csBGMManager.PlayEffect("Sound_Button00");

        BigInteger gem = csCashItemInfoManager.GetInstance().GetItemCountCash(csCashItemInfoManager.CashStateType.CashStateType_GEM, true);
        if (gem >= (BigInteger)5)
        {
            csPopupController.GetPopupController().ShowNoticeCashPopup("Text1333", "Text1334", "GemRuby", "5", this, "ItemReset", string.Empty);
        }
    }

    /// <summary>
    /// On confirmation the code takes the 5 gems and cancels the pending tick so two chains cannot
    /// run. It sets the remaining time to zero so the next tick drops to -1, restocks at once and
    /// restarts the countdown, and then the controller's cash display is refreshed.
    /// </summary>
    public override void Listener(string _tag, Dictionary<string, string> _info = null)
    {
        if (_tag == "ItemReset")
        {
            csCashItemInfoManager.GetInstance().SubItemCountCash(csCashItemInfoManager.CashStateType.CashStateType_GEM, (BigInteger)5, true);

            if (IsInvoking("EquipTimeSetting"))
                CancelInvoke("EquipTimeSetting");
            mItemRemainingTime = 0;
            EquipTimeSetting();

            mController.RefreshCash();
        }
    }
}
