/*
 * Exercises the village shop tabs, the package info panels, the auto-battle lifetime pass and the
 * event shop, checking balances, stored purchase flags and labels after each action. OpenShop
 * enters the village and opens a tab; Row and PackInfo fetch one list row or one package panel.
 * Store purchases grant anything only inside Paid, so several tests press the buy button once
 * without it to show that nothing changes. In-game currency buys settle only after the
 * confirmation popup's OK.
 */
using System.Linq;
using UnityEngine;
using Xunit;
using T = csCashItemInfoManager.CashStateType;

public class ShopTests : VillagePlayerTest
{
    csPopupShopController OpenShop(int _tab)
    {
        EnterVillage();
        csVillageGameController.GetVillageContrller().ButtonActionShop();
        csPopupShopController shop = Popup<csPopupShopController>();
        shop.ButtonActionTap(_tab);
        // The 0.1-second run lets the tab switch build its rows before tests read them.
        EngineLoop.Run(0.1f);
        return shop;
    }

    static csPopupShopItemList Row(csPopupShopController _shop, int _index)
    {
        return _shop.mItemPopup.mItemObjList[_index].GetComponent<csPopupShopItemList>();
    }

    [Fact]
    public void ShopTabsShowPackagesThenTheGemListWithStorePrices()
    {
        csPopupShopController shop = OpenShop((int)csShopListManager.POPUPSTATE.GOODS);
        Assert.True(shop.mPackageObj.activeSelf);
        Assert.False(shop.mItemObj.activeSelf);
        shop.ButtonActionTap((int)csShopListManager.POPUPSTATE.DIAMOND);
        EngineLoop.Run(0.1f);
        Assert.True(shop.mItemObj.activeSelf);
        Assert.Equal("Cash", shop.mItemPopup.mType);
        // Row 1 shows the store's price text for that product id; row 5 is hidden, so this tab
        // uses fewer rows than the list holds.
        Assert.Equal(StoreStandIn.PriceText("salarykeeper_inapp_33000"), Row(shop, 1).mCashPrice.text);
        Assert.False(shop.mItemPopup.mItemObjList[5].activeSelf);
        Assert.Empty(EngineLoop.Exceptions);
    }

    [Fact]
    public void AGemPackIsGrantedOnlyWhenTheStorePays()
    {
        csPopupShopController shop = OpenShop(2);
        // Without Paid the balance stays 0; inside Paid the same button grants 96 gems and opens a
        // receive popup.
        Row(shop, 0).ButtonActionCash();
        Assert.Equal(0, Count(T.CashStateType_GEM));
        Paid(Row(shop, 0).ButtonActionCash);
        Assert.Equal(96, Count(T.CashStateType_GEM));
        Assert.NotNull(Popup<csPopupItemReceive>());
        Assert.Empty(EngineLoop.Exceptions);
    }

    [Fact]
    public void GemsBuyGoldAndHonorBuysKeysAfterTheConfirm()
    {
        csPopupShopController shop = OpenShop(2);
        Cash.AddItemCountCash(T.CashStateType_GEM, 100);
        // Row 3 trades 60 gems for 8000 gold (100 - 60 = 40). Row 4 is then confirmed with no
        // honor, so it fails with Text976 and no keys arrive.
        Row(shop, 3).ButtonActionInGame();
        Popup<csPopupNoticeCash>().ButtonActionOk();
        Assert.Equal(40, Count(T.CashStateType_GEM));
        Assert.Equal(8000, Count(T.CashStateType_GOLD));
        Row(shop, 4).ButtonActionInGame();
        Popup<csPopupNoticeCash>().ButtonActionOk();
        Assert.Equal(LO.UILabelString("Text976"), SystemMessage());
        Assert.Equal(0, Count(T.CashStateType_BOXKEY));
        Assert.Empty(EngineLoop.Exceptions);
    }

    [Fact]
    public void TheEquipTabSellsAutoSpeedAndALineupItemOnce()
    {
        csPopupShopController shop = OpenShop(1);
        Cash.AddItemCountCash(T.CashStateType_GOLD, 100000);
        Cash.AddItemCountCash(T.CashStateType_HONOR, 10000);
        Cash.AddItemCountCash(T.CashStateType_GEM, 1000);
        // Row 0 raises auto speed to level 1 for 300 gold and sets the _0 buy state to Y. Buying
        // row 1 turns that same _0 flag to N, so row 1 uses the _0 keys, as the lifetime pass
        // test's price key also shows. A second buy of row 1 is refused with Text1029.
        Row(shop, 0).ButtonActionInGame();
        Popup<csPopupNotice>().ButtonActionOk();
        Assert.Equal(1, csLabManager.GetAutoSpdLv());
        Assert.Equal(100000 - 300, Count(T.CashStateType_GOLD));
        Assert.Equal("Y", Secure.GetString("Shop_Equip_Buy_State_0"));
        Row(shop, 1).ButtonActionInGame();
        Popup<csPopupNotice>().ButtonActionOk();
        Assert.Equal("N", Secure.GetString("Shop_Equip_Buy_State_0"));
        Row(shop, 1).ButtonActionInGame();
        Assert.Equal(LO.UILabelString("Text1029"), SystemMessage());
        Assert.Empty(EngineLoop.Exceptions);
    }

    [Fact]
    public void ThePvpShopSpendsPointsUpToTheRowsLimit()
    {
        csPopupShopController shop = OpenShop(4);
        Cash.AddItemCountCash(T.CashStateType_PVPPOINT, 250);
        // Row 1 trades 100 points for 1500 honor (250 - 100 = 150). Its limit is one purchase, so
        // the second press is refused and the stored count stays 1.
        Row(shop, 1).ButtonActionInGame();
        Popup<csPopupNoticeCash>().ButtonActionOk();
        Assert.Equal(150, Count(T.CashStateType_PVPPOINT));
        Assert.Equal(1500, Count(T.CashStateType_HONOR));
        Row(shop, 1).ButtonActionInGame();
        Assert.Equal(LO.UILabelString("Text1029"), SystemMessage());
        Assert.Equal("1", Secure.GetString("PvpShop_Item_Buy_Count_1"));
        Assert.Empty(EngineLoop.Exceptions);
    }

    [Fact]
    public void AWatchedAdGrantsTheRowsRewardAndCountsTheView()
    {
        csPopupShopController shop = OpenShop(3);
        // The day's lineup is rolled once: four different rewards.
        Assert.Equal("N", Secure.GetString("ShopAdRefresState"));
        Assert.Equal(4, new[] { 0, 1, 2, 3 }.Select(i => Secure.GetString("Ad_Item_" + i)).Distinct().Count());
        int keyRow = 0;
        // Forcing slot 0 to Key and refreshing the row fixes the reward: one view gives 20 keys,
        // the view count becomes 1 and the label reads 2/3.
        Secure.SetString("Ad_Item_0", "Key");
        Row(shop, keyRow).RefreshListItem("Ad", keyRow);
        Row(shop, keyRow).ButtonActionAd();
        Assert.Equal(20, Count(T.CashStateType_BOXKEY));
        Assert.Equal("1", Secure.GetString("Ad_Item_Count_" + keyRow));
        Assert.Equal("2/3", Row(shop, keyRow).mAdCount.text);
        Assert.Empty(EngineLoop.Exceptions);
    }

    [Fact]
    public void TheRerollCostsFiveGemsAndRestartsTheHour()
    {
        csPopupShopController shop = OpenShop(1);
        // With the old time 1 stored, the test can see the reroll overwrite it; the reroll costs 5
        // gems (7 - 5 = 2).
        Secure.SetString("Shop_Equip_ServerTime", "1");
        Cash.AddItemCountCash(T.CashStateType_GEM, 7);
        shop.mItemPopup.ButtonActionItemReset();
        Popup<csPopupNoticeCash>().ButtonActionOk();
        Assert.Equal(2, Count(T.CashStateType_GEM));
        Assert.NotEqual("1", Secure.GetString("Shop_Equip_ServerTime"));
        EngineLoop.Run(1.05f);
        // Replace folds an hour-padded 00:59:59 into 59:59, so either countdown format passes one
        // second after the reset.
        Assert.Equal("RESET 59:59", shop.mItemPopup.mResetTime.text.Replace("00:59:59", "59:59"));
        Assert.Empty(EngineLoop.Exceptions);
    }

    static csPopupShopPackInfo PackInfo(csPopupShopController _shop, int _index)
    {
        _shop.mPackagePopup.ButtonActionShowInfo(_index);
        return _shop.mPackagePopup.mPackageInfoObj[_index].GetComponent<csPopupShopPackInfo>();
    }

    [Fact]
    public void ThePremiumCardRunsFourteenDaysAndShowsSoldOut()
    {
        csPopupShopController shop = OpenShop(0);
        csPopupShopPackInfo info = PackInfo(shop, 0);
        info.ButtonActionBuy();
        Assert.Equal(string.Empty, Secure.GetString("PremiumCard_Buy_State"));
        info = PackInfo(shop, 0);
        Paid(info.ButtonActionBuy);
        Assert.Equal("Y", Secure.GetString("PremiumCard_Buy_State"));
        Assert.Equal(300, Count(T.CashStateType_GEM));
        Assert.Equal(1, Count(T.CashStateType_GEM_L));
        // The end date and the server time are both set 14 days ahead; the range allows up to 5
        // seconds between the purchase and the check.
        Assert.Equal(System.DateTime.Now.AddDays(14).ToString("yyyy-M-d"), Secure.GetString("PremiumCard_End_Date"));
        Assert.InRange(int.Parse(Secure.GetString("PremiumCard_ServerTime")) - csTimerCheckedUtill.GetInstance().GetTime(), 14 * 86400 - 5, 14 * 86400);
        info = PackInfo(shop, 0);
        Assert.Equal(LO.UILabelString("Text1027"), info.mPrice.text);
        Assert.Empty(EngineLoop.Exceptions);
    }

    [Fact]
    public void TheLifetimePassFromTheAutoBattlePopupUnlocksAutoAndTheDiscount()
    {
        EnterVillage();
        Popups.ShowAutoBattlePopup();
        csPopupAutoBattleController auto = Popup<csPopupAutoBattleController>();
        auto.ButtonActionPenaltyInappBuy();
        Assert.Equal(string.Empty, Secure.GetString("LifeTime_Buy_State"));
        Paid(auto.ButtonActionPenaltyInappBuy);
        Assert.Equal("Y", Secure.GetString("LifeTime_Buy_State"));
        Assert.Equal(1, Count(T.CashStateType_GEM_S));
        Secure.SetString("Shop_Equip_ServerTime", string.Empty);
        Popups.ShowShopPopup(1);
        EngineLoop.Run(0.1f);
        csPopupShopItemList row = Row(Popup<csPopupShopController>(), 1);
        int price = int.Parse(Secure.GetString("Shop_Equip_Price_0"));
        // With the pass, the equip row shows 80% of the stored price, truncated: a price of 999
        // gives (int)799.2 = 799.
        Assert.Equal(((int)(price * 0.8f)).ToString(), row.mInGamePrice.text);
        Assert.Empty(EngineLoop.Exceptions);
    }

    [Fact]
    public void APackageGrantsItsBundleAndCountsThePurchase()
    {
        csPopupShopController shop = OpenShop(0);
        Paid(PackInfo(shop, 8).ButtonActionBuy);
        Assert.Equal(100, Count(T.CashStateType_SUPERSTONE));
        Assert.Equal(10, Count(T.CashStateType_SPELL_20));
        // After package 8, the equipment list is expected to hold 2 + 1 items. Package 2 then
        // counts its purchase, and package 9 sets its state and opens csPopupTinaPackController.
        Assert.Equal(2 + 1, csEquipItemManager.GetEquipItemList().Count);
        Paid(PackInfo(shop, 2).ButtonActionBuy);
        Assert.Equal("1", Secure.GetString("ExcellentBox_Buy_Count"));
        Paid(PackInfo(shop, 9).ButtonActionBuy);
        Assert.Equal("Y", Secure.GetString("TinaPackage_Buy_State"));
        Assert.NotNull(Popup<csPopupTinaPackController>());
        Assert.Empty(EngineLoop.Exceptions);
    }

    [Fact]
    public void TheEventShopSellsEachSlotOnceForHonorOrGold()
    {
        EnterVillage();
        Popups.ShowEventShop();
        csPopupEventShopController shop = Popup<csPopupEventShopController>();
        Assert.Equal("500", shop.mPriceText[2].text);
        // Slot 2 costs 500 honor: it is refused with none, then 800 - 500 = 300 is left, and the
        // sold slot's label switches to Text1027. The Key purchase then takes the remaining 300
        // honor for 10 keys.
        shop.ButtonActionItemBuy("2");
        Assert.Equal(LO.UILabelString("Text976"), SystemMessage());
        Cash.AddItemCountCash(T.CashStateType_HONOR, 800);
        shop.ButtonActionItemBuy("2");
        Assert.Equal(300, Count(T.CashStateType_HONOR));
        Assert.Equal("Y", Secure.GetString("Event_Shop_Buy_State_2"));
        Assert.Equal(LO.UILabelString("Text1027"), shop.mPriceText[2].text);
        shop.ButtonActionShop("Key");
        Popup<csPopupNoticeCash>().ButtonActionOk();
        Assert.Equal(0, Count(T.CashStateType_HONOR));
        Assert.Equal(10, Count(T.CashStateType_BOXKEY));
        Assert.Empty(EngineLoop.Exceptions);
    }

    [Fact]
    public void WithEveryEpicHeroCappedTheEventShopGivesKeysInstead()
    {
        EnterVillage();
        // Every EPIC hero gets a copy and 55 extras; with all of them at that count, slot 2 pays 3
        // keys for its 500 honor.
        foreach (var hero in csTableManager.GetInstance().GetTableDataDic(csTableManager.TABLEKEY.TABLEKEY_Hero))
        {
            if (hero.Value["grade"] == "EPIC")
            {
                csHeroInfoManager.AddHeroCount(hero.Key, false, 1);
                Cash.SetItemCount(hero.Key + "_COUNT", 55);
            }
        }
        Cash.AddItemCountCash(T.CashStateType_HONOR, 500);
        Popups.ShowEventShop();
        csPopupEventShopController shop = Popup<csPopupEventShopController>();
        shop.ButtonActionItemBuy("2");
        Assert.Equal(3, Count(T.CashStateType_BOXKEY));
        Assert.Equal(0, Count(T.CashStateType_HONOR));
        Assert.Empty(EngineLoop.Exceptions);
    }
}
