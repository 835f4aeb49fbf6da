/// <summary>
/// Runs a four-item event shop where each item can be bought once. Items 0 and 1 cost gold and give
/// a random epic or legend weapon. Items 2 and 3 cost honor and give a random epic or legend hero,
/// or box keys when the hero roll returns a key containing NULL. Purchase flags are saved per index
/// as player strings, and ShowEventShop redraws every button from them after each buy. When all
/// four are bought it saves an all-bought flag and hides the village shop icon. The class also
/// shows currency totals and a honor-for-keys exchange that confirms through a notice popup calling
/// back into Listener.
/// </summary>
public class csPopupEventShopController : csPopupBase
{
    public UnityEngine.UI.Text mGoldText;
    public UnityEngine.UI.Text mGemText;
    public UnityEngine.UI.Text mRubyText;
    public UnityEngine.UI.Text mHonorText;
    public System.Collections.Generic.List<UnityEngine.UI.Image> mGetButton = new System.Collections.Generic.List<UnityEngine.UI.Image>();
    public System.Collections.Generic.List<UnityEngine.UI.Text> mPriceText = new System.Collections.Generic.List<UnityEngine.UI.Text>();
    /// <summary>
    /// Prices by item index, matching the buttons and price labels: items 0 and 1 are priced in
    /// gold, items 2 and 3 in honor.
    /// </summary>
    private System.Collections.Generic.List<int> mPrice = new System.Collections.Generic.List<int> { 5000, 50000, 500, 5000 };
    public csPopupEventShopController()
    {
    }
    public void ShowEventShop(csPopupController _popup)
    {
        base.SetPopup(_popup);
        // Counts saved purchases; a count of 4 is the all-bought trigger below.
        int boughtCount = 0;
        for (int index = 0; index < mGetButton.Count; index++)
        {
            string buyState = csPlayerSecure.GetInstance().GetString("Event_Shop_Buy_State_" + index.ToString());
            if (buyState == "Y")
            {
                mGetButton[index].sprite = csSpriteRESManager.GetInstance().GetSprite("Ui_Button_14");
                mPriceText[index].text = LO.UILabelString("Text1027");
                boughtCount++;
            }
            else
            {
                mGetButton[index].sprite = csSpriteRESManager.GetInstance().GetSprite("Ui_Button_10");
                mPriceText[index].text = mPrice[index].ToString();
            }
        }
        if (boughtCount == 4)
        {
            csPlayerSecure.GetInstance().SetString("EventShop_All_Buy", "Y");
            // Hides the shop entry icon on the village controller now that nothing is left to buy.
            csVillageGameController.GetVillageContrller().mEventShopIcon.SetActive(false);
        }
        RefreshCash();
    }
    /// <summary>
    /// Buys item _index, passed from the button as a digit string. An item already bought does
    /// nothing except flush saved data. Otherwise the matching currency is checked against the
    /// price, and the reward is granted before the price is subtracted.
    /// </summary>
    public void ButtonActionItemBuy(string _index)
    {
        csBGMManager.PlayEffect("Sound_Button00");
        System.Collections.Generic.List<string> itemKeys = new System.Collections.Generic.List<string>();
        System.Collections.Generic.List<string> itemCounts = new System.Collections.Generic.List<string>();
        string buyState = csPlayerSecure.GetInstance().GetString("Event_Shop_Buy_State_" + _index);
        if (buyState != "Y")
        {
            csCashItemInfoManager.CashStateType cashType = csCashItemInfoManager.CashStateType.CashStateType_GOLD;
            // Items 2 and 3 are paid in honor; every other index is paid in gold.
            if (_index == "2" || _index == "3")
            {
                cashType = csCashItemInfoManager.CashStateType.CashStateType_HONOR;
            }
            BigInteger owned = csCashItemInfoManager.GetInstance().GetItemCountCash(cashType, false);
            int price = mPrice[int.Parse(_index)];
            if (owned >= (BigInteger)price)
            {
                if (_index == "0" || _index == "1")
                {
                    // When this receive check returns true, the purchase is blocked with a message
                    // and nothing is charged.
                    if (!csEquipItemManager.IsEnableReceiveItem(1))
                    {
                        // The flag is set first, then a weapon of fixed grade is rolled. Each rate
                        // array puts 100 on one grade slot: the third slot for epic, the fourth
                        // for legend.
                        csPlayerSecure.GetInstance().SetString("Event_Shop_Buy_State_" + _index, "Y");
                        string equipKey;
                        if (_index == "0")
                        {
                            string[] gradeRates = new string[] { "0", "0", "100", "0" };
                            equipKey = csEquipItemManager.GetRandomEquipItem("Weapon", "EPIC", "EPIC", gradeRates, false, string.Empty);
                        }
                        else
                        {
                            string[] gradeRates = new string[] { "0", "0", "0", "100" };
                            equipKey = csEquipItemManager.GetRandomEquipItem("Weapon", "LEGEND", "LEGEND", gradeRates, false, string.Empty);
                        }
                        // Only the rolled item's KEY entry goes to the receive popup, with a count
                        // of one.
                        itemKeys.Add(csEquipItemManager.GetItemInfo(equipKey, true)["KEY"]);
                        itemCounts.Add("1");
                        mPopupController.ShowItemReceviePopup(itemKeys, itemCounts, "Text1299", "Text1300");
                        csCashItemInfoManager.GetInstance().SubItemCountCash(cashType, (BigInteger)price, true);
                    }
                    else
                    {
                        mPopupController.ShowSystemPopup("Text1023");
                    }
                }
                else
                {
                    string heroKey;
                    string keyCount;
                    if (_index == "2")
                    {
                        string[] gradeRates = new string[] { "0", "0", "100", "0", "0" };
                        heroKey = csHeroInfoManager.RandomHeroAdd("All", "EPIC", "EPIC", gradeRates);
                        keyCount = "3";
                    }
                    else
                    {
                        string[] gradeRates = new string[] { "0", "0", "0", "100", "0" };
                        heroKey = csHeroInfoManager.RandomHeroAdd("All", "LEGEND", "LEGEND", gradeRates);
                        keyCount = "5";
                    }
                    // A hero key containing NULL means no hero was added, so the buyer gets box
                    // keys instead: 3 for the epic item and 5 for the legend item.
                    if (heroKey.Contains("NULL"))
                    {
                        itemKeys.Add("Key");
                        itemCounts.Add(keyCount);
                        csCashItemInfoManager.GetInstance().AddItemCountCash(csCashItemInfoManager.CashStateType.CashStateType_BOXKEY, (BigInteger)int.Parse(keyCount));
                        mPopupController.ShowItemReceviePopup(itemKeys, itemCounts, "Text1299", "Text1300");
                    }
                    else
                    {
                        mPopupController.ShowHeroGetPopup(heroKey, 1);
                    }
                    // For hero items, the price is taken and the bought flag is set after the
                    // reward is shown.
                    csCashItemInfoManager.GetInstance().SubItemCountCash(cashType, (BigInteger)price, true);
                    csPlayerSecure.GetInstance().SetString("Event_Shop_Buy_State_" + _index, "Y");
                }
                // Redraws the buttons and currency after the buy attempt, including when a weapon
                // buy was blocked.
                ShowEventShop(mPopupController);
            }
            else if (cashType == csCashItemInfoManager.CashStateType.CashStateType_GOLD)
            {
                mPopupController.ShowSystemPopup("Text689");
            }
            else
            {
                mPopupController.ShowSystemPopup("Text976");
            }
        }
        // Persists the changed player strings and currency on every press, including presses on
        // items already bought.
        csDataReadWriteManager.GetInstance().FlushData(null);
    }
    public void ButtonActionShop()
    {
        csBGMManager.PlayEffect("Sound_Button00");
        mPopupController.ShowShopPopup(0);
    }
    /// <summary>
    /// Redraws the four currency labels. The free-gem label shows the count over a cap read from a
    /// lab value, with the cap colored white through Unity rich text.
    /// </summary>
    public void RefreshCash()
    {
        mGoldText.text = csCashItemInfoManager.GetInstance().GetItemCountCash(csCashItemInfoManager.CashStateType.CashStateType_GOLD, false).ToString();
        BigInteger gem = csCashItemInfoManager.GetInstance().GetItemCountCash(csCashItemInfoManager.CashStateType.CashStateType_GEM, false);
        BigInteger freeGem = csCashItemInfoManager.GetInstance().GetItemCountCash(csCashItemInfoManager.CashStateType.CashStateType_GEMFREE, false);
        int freeGemMax = int.Parse(csLabManager.GetLabItemValue("lab_item_10"));
        mGemText.text = gem.ToString();
        mRubyText.text = freeGem.ToString() + "<color=#FFFFFFFF>/" + freeGemMax.ToString() + "</color>";
        mHonorText.text = csCashItemInfoManager.GetInstance().GetItemCountCash(csCashItemInfoManager.CashStateType.CashStateType_HONOR, false).ToString();
    }
    /// <summary>
    /// Sends each currency tab to a shop page: 2 for gold and gem, 0 for honor and ruby. Key opens
    /// a confirmation priced at 300 honor, and confirming it calls Listener with the tag KeyBuy.
    /// </summary>
    public void ButtonActionShop(string _type)
    {
        if (_type == "Gold" || _type == "Gem")
        {
            mPopupController.ShowShopPopup(2);
        }
        else if (_type == "Honor" || _type == "Ruby")
        {
            mPopupController.ShowShopPopup(0);
        }
        else if (_type == "Key")
        {
            mPopupController.ShowNoticeCashPopup("Text993", "Text994", "Honor", "300", this, "KeyBuy", string.Empty);
        }
    }
    /// <summary>
    /// Confirmation callback for the key exchange. The honor balance is checked again at confirm
    /// time. 300 honor buys 10 box keys; a short balance only shows a message.
    /// </summary>
    public override void Listener(string _tag, System.Collections.Generic.Dictionary<string, string> _info = null)
    {
        if (_tag == "KeyBuy")
        {
            BigInteger honor = csCashItemInfoManager.GetInstance().GetItemCountCash(csCashItemInfoManager.CashStateType.CashStateType_HONOR, false);
            if (honor >= (BigInteger)300)
            {
                csCashItemInfoManager.GetInstance().SubItemCountCash(csCashItemInfoManager.CashStateType.CashStateType_HONOR, (BigInteger)300, true);
                csCashItemInfoManager.GetInstance().AddItemCountCash(csCashItemInfoManager.CashStateType.CashStateType_BOXKEY, (BigInteger)10);
                RefreshCash();
            }
            else
            {
                csPopupController.GetPopupController().ShowSystemPopup("Text976");
            }
        }
    }
}
