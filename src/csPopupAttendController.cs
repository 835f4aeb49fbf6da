/*
 * Shows a seven-day attendance reward popup and lets the player claim the current day's reward,
 * optionally tripled by an in-app purchase. RefreshList reads the day counter and the claimed and
 * triple flags from csPlayerSecure, stores the day in mCount and redraws the check marks and gold
 * amount. ButtonActionGetItem depends on that mCount and on the gold text RefreshList wrote, so
 * RefreshList must run first, which ShowAttendPopup does. Closing while today's reward is
 * unclaimed claims it instead of closing. A later close hands off to the premium card or lifetime
 * gem popups, or else to the dungeon popup.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class csPopupAttendController : csPopupBase
{

    public GameObject mTripleButton;
    public List<GameObject> mGetCheck = new List<GameObject>();
    public List<GameObject> mCheckEff = new List<GameObject>();
    public GameObject mTripleInfoObj;
    public Text mTriplePriceText;
    public GameObject mGetItemInfoPopup;
    public Image mGetItemImage;
    public Image mGetHeroImage;
    public Text mGetItemxName;
    public Text mGetItemCount;
    public Text mGetItemDec;

    public Text mGoldText;
    /// <summary>
    /// Current attendance day, 1 to 7, set by RefreshList and compared against the button index
    /// when claiming.
    /// </summary>
    private int mCount = 0;


    public void ShowAttendPopup(csPopupController _popup)
    {
        SetPopup(_popup);
        RefreshList();
    }

    public void RefreshList()
    {

        // "Y" means the triple purchase is active, so its buy button is hidden.
        string state = csPlayerSecure.GetInstance().GetString("Attend_Triple_State");

        if (state == "Y")
        {
            mTripleButton.SetActive(false);
        }
        else
        {
            mTripleButton.SetActive(true);

        }
        string countStr = csPlayerSecure.GetInstance().GetString("Attend_Count");

        // An empty counter is treated as day 1.
        if (countStr == string.Empty)
            countStr = "1";

        mCount = int.Parse(countStr);
        // The cycle wraps, so a stored count of 8 or more shows as day 1 again.
        if (mCount > 7)
            mCount = 1;

        // The displayed gold is three times the income value, so an income of 100 shows "300". Day
        // 1 reads this text back as its reward.
        int incomeValue = csCashItemInfoManager.GetInstance().GetItemCountCashInt(csCashItemInfoManager.CashStateType.CashStateType_INCOME);
        incomeValue *= 3;
        mGoldText.text = incomeValue.ToString();

        // Number of days to check-mark. Today only counts once it is claimed: on day 3 unclaimed,
        // slots 0 and 1 are checked; after claiming, slot 2 is checked too.
        int nullCount = mCount;

        string getState = csPlayerSecure.GetInstance().GetString("Attend_Get_State");
        if (getState != "Y")
            nullCount--;

        for (int i = 0; i < mGetCheck.Count; i++)
        {
            if (nullCount > i)
            {
                mGetCheck[i].SetActive(true);
            }
            else
            {
                mGetCheck[i].SetActive(false);
            }
        }

    }

    public void ButtonActionGetItem(int _index)
    {
        csBGMManager.PlayEffect("Sound_Button00");
        string state = csPlayerSecure.GetInstance().GetString("Attend_Get_State");

        // Only today's slot can be claimed, and only once. Any other index, or a second tap after
        // claiming, does nothing.
        if (state != "Y" && mCount == _index)
        {
            List<string> item = new List<string>();
            List<string> itemCount = new List<string>();


            string tripleState = csPlayerSecure.GetInstance().GetString("Attend_Triple_State");



            // _index is 1-based, so day 1 lights effect slot 0.
            if (mCheckEff[_index - 1] != null)
                mCheckEff[_index - 1].SetActive(true);


            if (mCount == 1)
            {
                // Parses the text set by RefreshList. With income 100 the text is "300", and with
                // the triple purchase this becomes 900.
                int number = int.Parse(mGoldText.text);
                if (tripleState == "Y")
                    number *= 3;

                mGetHeroImage.gameObject.SetActive(false);
                mGetItemImage.gameObject.SetActive(true);

                item.Add("Gold");
                itemCount.Add(number.ToString());

                mPopupController.ShowItemReceviePopup(item, itemCount, "Text1299", "Text1300");
            }
            else if (mCount == 2)
            {

                int number = 15;
                if (tripleState == "Y")
                    number = 45;

                mGetHeroImage.gameObject.SetActive(false);
                mGetItemImage.gameObject.SetActive(true);

                item.Add("GemFree");
                itemCount.Add(number.ToString());

                mPopupController.ShowItemReceviePopup(item, itemCount, "Text1299", "Text1300");
            }
            else if (mCount == 3)
            {

                int number = 1;
                if (tripleState == "Y")
                    number = 3;

                mGetHeroImage.gameObject.SetActive(false);
                mGetItemImage.gameObject.SetActive(true);

                item.Add("Gem_S");
                itemCount.Add(number.ToString());

                mPopupController.ShowItemReceviePopup(item, itemCount, "Text1299", "Text1300");
            }
            else if (mCount == 4)
            {
                int number = 1;
                if (tripleState == "Y")
                    number = 3;

                // Hero rewards add one entry per hero, so with triple the receive popup lists
                // three separate random heroes rather than one entry with count 3.
                for (int i = 0; i < number; i++)
                {
                    item.Add("HeroRandom_EPIC");
                    itemCount.Add("1");
                }

                mPopupController.ShowItemReceviePopup(item, itemCount, "Text1299", "Text1300");
            }
            else if (mCount == 5)
            {
                int number = 1;
                if (tripleState == "Y")
                    number = 3;

                mGetHeroImage.gameObject.SetActive(false);
                mGetItemImage.gameObject.SetActive(true);

                item.Add("Stat");
                itemCount.Add(number.ToString());

                mPopupController.ShowItemReceviePopup(item, itemCount, "Text1299", "Text1300");
            }
            else if (mCount == 6)
            {

                int number = 1;
                if (tripleState == "Y")
                    number = 3;

                for (int i = 0; i < number; i++)
                {
                    item.Add("HeroRandom_LEGEND");
                    itemCount.Add("1");
                }

                mPopupController.ShowItemReceviePopup(item, itemCount, "Text1299", "Text1300");
            }
            else if (mCount == 7)
            {

                int number = 20;
                if (tripleState == "Y")
                    number = 60;

                mGetHeroImage.gameObject.SetActive(false);
                mGetItemImage.gameObject.SetActive(true);

                item.Add("SuperStone");
                itemCount.Add(number.ToString());

                mPopupController.ShowItemReceviePopup(item, itemCount, "Text1299", "Text1300");
            }

            // The server log call needs a callback, and this one ignores the result.
            csSolrofenHttpManager.HttpResponser responser = delegate (Valvivel.JSON.JSONObject _result, csSolrofenHttpManager.ResponseStatus _status)
            {
                return;
            };


            csSolrofenHttpManager.GetInstance().PlayerLogToServer(responser, "local_mail_send_test", ("Attend_" + mCount.ToString()));

            // Setting Attend_Get_State to "Y" blocks further claims until something outside this
            // class resets it. The RefreshList that follows adds today's check mark.
            csPlayerSecure.GetInstance().SetString("GetAttendReward", "Y");
            csPlayerSecure.GetInstance().SetString("Attend_Get_State", "Y");
            RefreshList();
        }
    }

    public void ButtonActionTriplePopup(bool _state)
    {
        string state = csPlayerSecure.GetInstance().GetString("Attend_Triple_State");
        // While the triple is not yet bought, _state opens or closes the info panel and refreshes
        // the price from the store. Once bought, the panel is always hidden.
        if (state != "Y")
        {
            csBGMManager.PlayEffect("Sound_Button00");
            mTripleInfoObj.SetActive(_state);
            mTriplePriceText.text = csSolrofenInAppManager.GetInstance().GetPriceInfo("salarykeeper_inapp_event_attend");
        }
        else
        {
            mTripleInfoObj.SetActive(false);
        }
    }

    public void ButtonActionTripleBuy()
    {
        csBGMManager.PlayEffect("Sound_Button00");
        csSolrofenInAppManager.GetInstance().PurchaseItem("salarykeeper_inapp_event_attend");
        // Hides the info panel right after the purchase request is made, without waiting for the
        // purchase result.
        ButtonActionTriplePopup(false);
    }

    public void ButtonActionGetPopupClose()
    {
        csBGMManager.PlayEffect("Sound_Button00");
        // Refreshes before hiding so the check marks reflect a claim made while the info popup was
        // open.
        RefreshList();
        mGetItemInfoPopup.SetActive(false);

    }

    public override void ButtonActionClose(bool _popup = false)
    {
        string state = csPlayerSecure.GetInstance().GetString("Attend_Get_State");
        // Closing with the reward unclaimed claims it instead of closing, so the player needs a
        // second close to leave the popup.
        if (state != "Y")
        {
            ButtonActionGetItem(mCount);
        }
        else
        {
            // The base close only closes when mCloseState is true, but the chained popups below
            // are shown in either case.
            base.ButtonActionClose(_popup);

            // Order of follow-ups: the premium card gem if bought and not yet collected, then the
            // lifetime gem under the same rule, otherwise the dungeon popup.
            string premium = csPlayerSecure.GetInstance().GetString("PremiumCard_Buy_State");
            if (premium == "Y")
            {
                string premi = csPlayerSecure.GetInstance().GetString("GetPremiumCard");
                if (premi != "Y")
                {
                    // 젬 받았냐입니다 
                    csPopupController.GetPopupController().ShowDailyGemPopup("PremiumCard");
                }
                else
                {
                    string Lifetime = csPlayerSecure.GetInstance().GetString("LifeTime_Buy_State");

                    if (Lifetime == "Y")
                    {
                        string res = csPlayerSecure.GetInstance().GetString("GetLifeTime");

                        if (res != "Y")
                        {
                            // 젬 받았냐입니다 
                            csPopupController.GetPopupController().ShowDailyGemPopup("LifeTime");
                        }
                        else
                        {
                            csVillageGameController.GetVillageContrller().CurrentDungeonPopup();
                        }
                    }
                    else
                    {
                        csVillageGameController.GetVillageContrller().CurrentDungeonPopup();
                    }
                }
            }
            else
            {

                string Lifetime = csPlayerSecure.GetInstance().GetString("LifeTime_Buy_State");

                if (Lifetime == "Y")
                {
                    string res = csPlayerSecure.GetInstance().GetString("GetLifeTime");

                    if (res != "Y")
                    {
                        // 젬 받았냐입니다 
                        csPopupController.GetPopupController().ShowDailyGemPopup("LifeTime");
                    }
                    else
                    {
                        csVillageGameController.GetVillageContrller().CurrentDungeonPopup();
                    }
                }
                else
                {
                    csVillageGameController.GetVillageContrller().CurrentDungeonPopup();
                }
            }


        }



    }





}
