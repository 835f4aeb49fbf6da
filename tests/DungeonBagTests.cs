/*
 * Tests for the dungeon bag popup, opened over a stage controller with no battle running. Each
 * test seeds static fields on csStageController and cash counts, then opens the bag through
 * DungeonBag(). It drives the bag's buttons and follow-up popups and checks the item marks,
 * inventory pages, sales and gold collection that result. Every test ends by asserting that the
 * engine loop logged no exceptions.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

/// <summary>
/// The dungeon's bag window, opened over the battle scene's stage controller (the battle itself is
/// not run here).
/// </summary>
public class DungeonBagTests : NewPlayerTest
{
    /// <summary>
    /// Lays a stage controller, caps its automatic gold collection at 3 and opens the bag through
    /// the popup controller, so any statics set before the call are already in place when the bag
    /// is built.
    /// </summary>
    static csPopupDungeonInventory DungeonBag()
    {
        csStageController stage = Lay<csStageController>();
        // The third test depends on this cap: it raises mAutoGetGoldCount to 3 to reach the limit.
        stage.mAutoGetGoldMaxCount = 3;
        csPopupController.GetPopupController().ShowDungeonInventory();
        return Popup<csPopupDungeonInventory>();
    }

    [Fact]
    public void DungeonBagMarksTheRunsFindsAndSellsAndBuysPages()
    {
        string found = csEquipItemManager.SelectItemAdd("Item_Type_07", "RARE")["PID"];
        // Listing the item in both the found list and the new list makes the bag mark it
        // "NewIcon". Any other owned item reads "Old".
        csStageController.mGetItemKey = new List<string> { found };
        csStageController.mGetNewItemKey = new List<string> { found };
        csStageController.mGetGold = 40;
        Cash.SetItemCountCash(csCashItemInfoManager.CashStateType.CashStateType_GEM, 50);
        csPopupDungeonInventory bag = DungeonBag();
        Assert.True(bag.mGoldNewIcon.activeSelf);
        Assert.Equal("NewIcon", bag.CheckDungeonGetItem(found));
        Assert.Equal("Old", bag.CheckDungeonGetItem(csEquipItemManager.GetEquipItemPidList()[0]));
        // After a refresh the same found item reads "New" instead of "NewIcon".
        bag.RefreshList();
        Assert.Equal("New", bag.CheckDungeonGetItem(found));
        bag.ButtonActionSlotOpen();
        Popup<csPopupNoticeCash>().ButtonActionOk();
        // Confirming the page purchase records one extra inventory page and uses up all 50 gems
        // set above.
        Assert.Equal("1", Store.GetString("InventoryAddPage"));
        Assert.Equal(0, Count(csCashItemInfoManager.CashStateType.CashStateType_GEM));
        bag.ShowItemInfo(found);
        bag.mInfoPopup.ButtonActionSell();
        Popup<csPopupNotice>().ButtonActionOk();
        Assert.Null(csEquipItemManager.GetItemInfo(found));
        // Selling also removes the item from the run's found list, as well as from the equipment
        // store.
        Assert.Empty(csStageController.mGetItemKey);
        bag.ButtonActionLock();
        // Lock is pressed after the sale, and the test expects toast Text913.
        Assert.Equal(LO.UILabelString("Text913"), Toast());
        Assert.Empty(EngineLoop.Exceptions);
    }

    [Fact]
    public void TheBagShowsSixteenItemsAPageAndItsTypeSaleSellsTheNormalOnes()
    {
        // Sixteen items fill one page, so slot index 15 must show an image.
        for (int i = 0; i < 16; i++)
        {
            csEquipItemManager.SelectItemAdd("Item_Type_07", "NORMAL");
        }
        long gold = Count(csCashItemInfoManager.CashStateType.CashStateType_GOLD);
        csPopupDungeonInventory bag = DungeonBag();
        Assert.True(bag.mItemList[15].mItemImage.gameObject.activeSelf);
        Assert.False(bag.mItemTypeSale.gameObject.activeInHierarchy);
        Assert.True(Program.Tap("ButtonActionTypeSale", null));
        Assert.True(bag.mItemTypeSale.gameObject.activeInHierarchy);
        Assert.True(Program.Tap("ButtonActionSaleItem", null));
        var equip = csTableManager.GetInstance().GetTableDataDic(csTableManager.TABLEKEY.TABLEKEY_Equip);
        // Every NORMAL-grade item is gone after the type sale. Grades are looked up through each
        // item's "KEY" in the equip table.
        Assert.DoesNotContain(csEquipItemManager.GetEquipItemList(true), item => equip[item["KEY"]]["grade"] == "NORMAL");
        Assert.True(Count(csCashItemInfoManager.CashStateType.CashStateType_GOLD) > gold);
        Assert.False(bag.mItemTypeSale.gameObject.activeInHierarchy);
        Assert.Empty(EngineLoop.Exceptions);
    }

    [Fact]
    public void DungeonGoldIsCollectedAtEightyPercentAndAutoCollectToggles()
    {
        Cash.SetItemCount("Dungeon_Get_Gold", 1000);
        csStageController.mGetGold = 1000;
        csStageController.mAutoGetGold = true;
        csPopupDungeonInventory bag = DungeonBag();
        bag.ButtonActionImmediatelyAddGold();
        bag.mImmdeiatelyPopup.ButtonActionGetGold();
        // An immediate collection pays 80 percent: 1000 pending gold gives 800, and both pending
        // counters drop to 0.
        Assert.Equal(800, Count(csCashItemInfoManager.CashStateType.CashStateType_GOLD));
        Assert.Equal(0, Cash.GetItemCountInt("Dungeon_Get_Gold"));
        Assert.Equal(0, csStageController.mGetGold);
        bag.ButtonACtionAutoGetGold();
        Assert.False(csStageController.mAutoGetGold);
        // The count now equals the cap of 3 set in DungeonBag(). Turning automatic collection back
        // on is refused with toast Text1431, and it stays off.
        csStageController.mAutoGetGoldCount = 3;
        bag.ButtonACtionAutoGetGold();
        Assert.Equal(LO.UILabelString("Text1431"), Toast());
        Assert.False(csStageController.mAutoGetGold);

        Cash.SetItemCount("Dungeon_Get_Gold", 500);
        csPopupController.GetPopupController().ShowDungeonReward();
        Popup<csPopupPlayGetRewardController>().ButtonActionGoToVillage();
        // Going to the village pays the 500 pending gold in full, not at 80 percent, so 800 + 500
        // = 1300.
        Assert.Equal(1300, Count(csCashItemInfoManager.CashStateType.CashStateType_GOLD));
        Assert.Empty(EngineLoop.Exceptions);
    }
}
