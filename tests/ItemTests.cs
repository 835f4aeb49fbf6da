/*
 * Tests for equipment items: free item ids, repairing the saved bag list, random rolls, equipping,
 * enhancing, selling, bag pages and keys, consumables, EX crafting, collections, reward boxes and
 * the box shop. Each test starts from a new player, whose bag already holds one item. Helpers
 * build state the way the game does. NewItem writes an item of a table key at a chosen level.
 * ItemInfo opens the village hero popup on its bag tab and returns the item info popup, which
 * tests reuse for other pids. Seed picks a value for Random.InitState just before a call whose
 * random roll decides the result.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class ItemTests : NewPlayerTest
{
    /// <summary>
    /// The first id in the saved bag list. The first test shows it comes before any item added
    /// later.
    /// </summary>
    static string Starter { get { return csEquipItemManager.GetEquipItemPidList()[0]; } }

    /// <summary>The hero popup's bag tab, and the item info the bag opens for a tapped item.</summary>
    static csPopupInventoryInfo ItemInfo(string _pid, out csPopupHeroInfoController _hero)
    {
        // Each call loads the village again, so call it once per test and use the returned popups
        // after that.
        Village();
        csPopupController.GetPopupController().ShowHeroInfoPopup("Hero_56", true);
        EngineLoop.Step();
        _hero = Popup<csPopupHeroInfoController>();
        // Index 1 is the bag tab. The first list cell then opens info for any pid passed to it,
        // even one that is not shown in the cell.
        _hero.ButtonActionTapOn(1);
        _hero.mInventoryPopup.mItemList[0].ShowActionInfo(_pid);
        return _hero.mInventoryPopup.mItemList[0].mInfoPopup;
    }

    static string NewItem(string _key, int _level = 0)
    {
        // The grade comes from the item's own row in the equip table, so the new item matches its
        // key.
        Dictionary<string, string> item = csEquipItemManager.SelectItemAdd(_key, csTableManager.GetInstance().GetTableDataValue(csTableManager.TABLEKEY.TABLEKEY_Equip, _key, "grade"));
        // LEV is set after the item is created and then saved with SetItemInfo. Without that save
        // the level would be lost. It defaults to 0.
        item["LEV"] = _level.ToString();
        csEquipItemManager.SetItemInfo(item["PID"], item);
        return item["PID"];
    }

    /// <summary>A seed whose first rolls of Random.Range(0, 100) pass the given checks.</summary>
    static int Seed(params System.Func<int, bool>[] _rolls)
    {
        // The search has no upper limit. It ends only when some seed passes every check. Each seed
        // gets a new generator, so the checks see rolls 1, 2 and so on in order. TrueForAll stops
        // at the first check that fails.
        for (int seed = 0; ; seed++)
        {
            System.Random rng = new System.Random(seed);
            if (System.Array.TrueForAll(_rolls, r => r(rng.Next(0, 100))))
            {
                return seed;
            }
        }
    }

    /// <summary>
    /// Adding three items lists their ids in the order they were added. Once the second id is
    /// removed, the next new item gets that same id back.
    /// </summary>
    [Fact]
    public void ItemsGetFreePidsAndLeaveTheBagWhenEquippedOrRemoved()
    {
        string first = Starter;
        string second = NewItem("Item_Type_04");
        string third = NewItem("Item_Type_05");
        Assert.Equal(new[] { first, second, third }, csEquipItemManager.GetEquipItemPidList().ToArray());
        csEquipItemManager.EquipItemToHero("Hero_56", second, "2");
        Assert.Equal("Hero_56", csEquipItemManager.GetItemInfo(second)["EQ_HERO"]);
        // GetEquipItemList(true) counts 2 of the 3 items while one is on the hero, and 3 again
        // after it is released.
        Assert.Equal(2, csEquipItemManager.GetEquipItemList(true).Count);
        Assert.Equal(second, csEquipItemManager.GetEquipedItemPid("Hero_56", "2"));
        csEquipItemManager.ReleaseItemFromHero("Hero_56", "2");
        Assert.Equal(3, csEquipItemManager.GetEquipItemList(true).Count);
        csEquipItemManager.RemoveItem(second);
        Assert.Null(csEquipItemManager.GetItemInfo(second));
        Assert.Equal(second, NewItem("Item_Type_03"));
        csEquipItemManager.ListRemoveItem(new List<string> { first, third });
        Assert.Single(csEquipItemManager.GetEquipItemList());
    }

    /// <summary>
    /// Two kinds of damage are made on purpose. The hero's slot 4 is cleared while the item still
    /// names the hero in EQ_HERO. The saved id list is cut down to only "0".
    /// </summary>
    [Fact]
    public void ItemListRepairRestoresLostPidsAndFreesItemsNoSlotHolds()
    {
        string lost = NewItem("Item_Type_04");
        string worn = NewItem("Item_Type_05");
        csEquipItemManager.EquipItemToHero("Hero_56", worn, "4");
        Store.SetString("Hero_56_ITEM_SLOT_4", string.Empty);
        Store.SetJsonObject("EquipItem_NEW_PidList", new Valvivel.JSON.JSONObject("[\"0\"]"));
        Assert.Single(csEquipItemManager.GetEquipItemPidList());
        // The repair puts both missing ids back in order after "0". It also clears EQ_HERO on the
        // worn item, because no slot holds it now.
        csEquipItemManager.RefreshAndFixItemList();
        Assert.Equal(new[] { "0", lost, worn }, csEquipItemManager.GetEquipItemPidList().ToArray());
        Assert.Equal(string.Empty, csEquipItemManager.GetItemInfo(worn)["EQ_HERO"]);
        Assert.Equal(3, csEquipItemManager.GetEquipItemList(true).Count);
    }

    [Fact]
    public void RandomEquipmentComesFromTheAskedGradesAndTypes()
    {
        // One weight string per entry. With these weights the roll must come out EPIC, even though
        // the grade range passed reaches up to LEGEND.
        string[] epicOnly = { "0", "0", "100", "100", "100" };
        // The call with false adds the item to the bag and returns its pid, so the bag grows to 2.
        // "Accesary" is the category it must not pick.
        string key = csEquipItemManager.GetItemInfo(csEquipItemManager.GetRandomEquipItem(string.Empty, "EPIC", "LEGEND", epicOnly, false, "Accesary"))["KEY"];
        Assert.Equal("EPIC", csTableManager.GetInstance().GetTableDataValue(csTableManager.TABLEKEY.TABLEKEY_Equip, key, "grade"));
        Assert.NotEqual("Accesary", csTableManager.GetInstance().GetTableDataValue(csTableManager.TABLEKEY.TABLEKEY_Equip, key, "category"));
        Assert.Equal(2, csEquipItemManager.GetEquipItemList().Count);
        // The call with true returns a table key and adds nothing, so the bag stays at 2 items.
        // Asking for "Weapon" gives a Sword, Bow or Staff.
        string mailed = csEquipItemManager.GetRandomEquipItem("Weapon", "NORMAL", "NORMAL", new[] { "100", "100", "100", "100" }, true);
        Assert.Contains(csTableManager.GetInstance().GetTableDataValue(csTableManager.TABLEKEY.TABLEKEY_Equip, mailed, "category"), new[] { "Sword", "Bow", "Staff" });
        Assert.Equal(2, csEquipItemManager.GetEquipItemList().Count);
        Assert.Equal("Item_Type_05", csEquipItemManager.GetRandomEquipItem("NORMAL", "Accesary"));
        // With 2 items the check returns false. After 30 more items, 32 in all, it returns true.
        Assert.False(csEquipItemManager.IsEnableReceiveItem(1));
        for (int i = 0; i < 30; i++)
        {
            NewItem("Item_Type_02");
        }
        Assert.True(csEquipItemManager.IsEnableReceiveItem(1));
    }

    [Fact]
    public void ItemInfoEquipsChangesAndUnequipsForGold()
    {
        // 100 gold in, 50 left. So 50 gold is spent across the two equips and the unequip.
        Cash.SetItemCountCash(csCashItemInfoManager.CashStateType.CashStateType_GOLD, 100);
        string starter = Starter;
        csPopupHeroInfoController hero;
        csPopupInventoryInfo info = ItemInfo(starter, out hero);
        info.ButtonActionEquip();
        Assert.Equal(starter, csEquipItemManager.GetEquipedItemPid("Hero_56", "0"));
        string sword = NewItem("Item_Type_01");
        hero.mInventoryPopup.mItemList[0].ShowActionInfo(sword);
        // The same info popup is reused. ShowActionInfo on the first cell points it at the sword.
        info.ButtonActionEquip();
        Assert.Equal(sword, csEquipItemManager.GetEquipedItemPid("Hero_56", "0"));
        // Equipping the sword into slot 0 frees the starter, whose EQ_HERO goes back to empty.
        Assert.Equal(string.Empty, csEquipItemManager.GetItemInfo(starter)["EQ_HERO"]);
        hero.ButtonActionLeftItemSelect(0);
        hero.mInventoryInfoPopup.ButtonActionUnEquip();
        Assert.Equal(string.Empty, csEquipItemManager.GetEquipedItemPid("Hero_56", "0"));
        Assert.Equal(50, Count(csCashItemInfoManager.CashStateType.CashStateType_GOLD));
        Assert.Empty(EngineLoop.Exceptions);
    }

    [Fact]
    public void EnhancementSucceedsForGoldAndAFailureKeepsTheLevel()
    {
        Cash.SetItemCountCash(csCashItemInfoManager.CashStateType.CashStateType_GOLD, 1000);
        Cash.SetItemCountCash(csCashItemInfoManager.CashStateType.CashStateType_SPELL_20, 1);
        csPopupHeroInfoController hero;
        string pid = Starter;
        csPopupInventoryInfo info = ItemInfo(pid, out hero);
        // Enhancing the starter from +0 to +1 costs 100 gold (1000 down to 900). Running 2.1 s
        // lets the result play out before the level is checked.
        info.ButtonActionUpgrade();
        EngineLoop.Run(2.1f);
        Assert.Equal("1", csEquipItemManager.GetItemInfo(pid)["LEV"]);
        Assert.Equal(900, Count(csCashItemInfoManager.CashStateType.CashStateType_GOLD));
        Assert.True(info.mUpgradPopup.gameObject.activeSelf);

        // A +14 item paired with the SPELL_20 chosen through the spell select.
        string worn = NewItem("Item_Type_04", 14);
        hero.mInventoryPopup.mItemList[0].ShowActionInfo(worn);
        info.ButtonActionSpellSelect();
        info.SelectSpell(0);
        // The seed makes the first roll 22 or more. Here that roll ends in a failure, because the
        // level stays at 14.
        Random.InitState(Seed(r => r >= 22));
        info.ButtonActionUpgrade();
        EngineLoop.Run(2.1f);
        Assert.Equal("14", csEquipItemManager.GetItemInfo(worn)["LEV"]);
        // The spell is used up even on failure. Gold goes from 900 to 520, so the +14 attempt
        // costs 380.
        Assert.Equal(0, Count(csCashItemInfoManager.CashStateType.CashStateType_SPELL_20));
        Assert.Equal(520, Count(csCashItemInfoManager.CashStateType.CashStateType_GOLD));
        Assert.Empty(EngineLoop.Exceptions);
    }

    [Fact]
    public void HighEnhancementFailureCanDestroyTheItemAndTheCapStopsUpgrades()
    {
        Cash.SetItemCountCash(csCashItemInfoManager.CashStateType.CashStateType_GOLD, 100000);
        csPopupHeroInfoController hero;
        string capped = NewItem("Item_Type_04", 15);
        csPopupInventoryInfo info = ItemInfo(capped, out hero);
        // A +15 Item_Type_04 is refused with the Text1335 toast, so the enhancement does not go
        // past that level.
        info.ButtonActionUpgrade();
        Assert.Equal(LO.UILabelString("Text1335"), Toast());

        string ex = NewItem("Item_Type_114", 20);
        hero.mInventoryPopup.mItemList[0].ShowActionInfo(ex);
        // For the +20 EX item, enhancement first asks for confirmation in a notice popup.
        info.ButtonActionUpgrade();
        // The seed is set after the notice opens but before OK is pressed, because the rolls
        // happen on confirm. A first roll of 2 or more and a second roll under 30 lead to the item
        // being removed.
        Random.InitState(Seed(r => r >= 2, r => r < 30));
        Popup<csPopupNotice>().ButtonActionOk();
        EngineLoop.Run(2.1f);
        Assert.Null(csEquipItemManager.GetItemInfo(ex));
        Assert.Empty(EngineLoop.Exceptions);
    }

    [Fact]
    public void SellingAnItemPaysItsPriceAndLockingMarksIt()
    {
        csPopupHeroInfoController hero;
        string pid = Starter;
        csPopupInventoryInfo info = ItemInfo(pid, out hero);
        // Lock switches LOCKSTATE from "N" to "Y" and back, and shows the Text1369 toast when it
        // locks. The item is unlocked again before selling it.
        info.ButtonActionLock();
        Assert.Equal("Y", csEquipItemManager.GetItemInfo(pid)["LOCKSTATE"]);
        Assert.Equal(LO.UILabelString("Text1369"), Toast());
        EngineLoop.Run(1f);
        info.ButtonActionLock();
        Assert.Equal("N", csEquipItemManager.GetItemInfo(pid)["LOCKSTATE"]);
        info.ButtonActionSell();
        Popup<csPopupNotice>().ButtonActionOk();
        Assert.Null(csEquipItemManager.GetItemInfo(pid));
        // Gold ends at 50 after the starter is sold.
        Assert.Equal(50, Count(csCashItemInfoManager.CashStateType.CashStateType_GOLD));
        Assert.Empty(EngineLoop.Exceptions);
    }

    [Fact]
    public void BulkSaleSellsTheUnlockedItemsOfTheChosenGradesAndTypes()
    {
        string rareMail = NewItem("Item_Type_09");
        string rareBow = NewItem("Item_Type_07", 3);
        string legend = NewItem("Item_Type_16");
        csPopupHeroInfoController hero;
        // Locking the starter keeps it out of the bulk sale, along with the legend item, which is
        // not of the chosen grade.
        ItemInfo(Starter, out hero).ButtonActionLock();
        hero.mInventoryPopup.ButtonActionTypeSale();
        csPopupItemTypeSale sale = hero.mInventoryPopup.mItemTypeSale;
        sale.ButtonActionGrade("RARE");
        // After RARE is picked and Mail is tapped, only one item is counted. The sale then removes
        // the bow and keeps the mail, so this tap leaves mail out.
        sale.ButtonActionType("Mail");
        Assert.Equal(LO.UILabelString("Text1373").Replace("[VALUE]", "1"), sale.mTotalCountText.text);
        sale.ButtonActionSaleItem();
        Popup<csPopupNotice>().ButtonActionOk();
        Assert.Null(csEquipItemManager.GetItemInfo(rareBow));
        Assert.NotNull(csEquipItemManager.GetItemInfo(rareMail));
        Assert.NotNull(csEquipItemManager.GetItemInfo(legend));
        Assert.NotNull(csEquipItemManager.GetItemInfo(Starter));
        // Gold comes to exactly the table's sell_price for Item_Type_07. The bow's +3 level does
        // not change that price.
        Assert.Equal(long.Parse(csTableManager.GetInstance().GetTableDataValue(csTableManager.TABLEKEY.TABLEKEY_Equip, "Item_Type_07", "sell_price")),
            Count(csCashItemInfoManager.CashStateType.CashStateType_GOLD));
        Assert.Empty(EngineLoop.Exceptions);
    }

    [Fact]
    public void BagPagesAreBoughtWithGemsAndKeysWithHonor()
    {
        Cash.SetItemCountCash(csCashItemInfoManager.CashStateType.CashStateType_GEM, 60);
        Cash.SetItemCountCash(csCashItemInfoManager.CashStateType.CashStateType_HONOR, 300);
        csPopupHeroInfoController hero;
        ItemInfo(Starter, out hero);
        csPopupHeroInventory bag = hero.mInventoryPopup;
        // Two page turns reach a locked page. Its price text reads 50 gems.
        bag.ButtonActionNextPage();
        bag.ButtonActionNextPage();
        Assert.True(bag.mLockObj.activeSelf);
        Assert.Equal("50", bag.mLockPrice.text);
        // Opening the page takes 50 of the 60 gems and saves InventoryAddPage as "1". A second try
        // with only 10 gems gives the Text715 toast and no cost popup.
        bag.ButtonActionSlotOpen();
        Popup<csPopupNoticeCash>().ButtonActionOk();
        Assert.Equal("1", Store.GetString("InventoryAddPage"));
        Assert.Equal(10, Count(csCashItemInfoManager.CashStateType.CashStateType_GEM));
        Assert.False(bag.mLockObj.activeSelf);
        bag.ButtonActionSlotOpen();
        Assert.Equal(LO.UILabelString("Text715"), Toast());
        // 300 honor buys 10 keys and uses all the honor. The second buy still shows its cost
        // popup, then refuses with the Text976 toast and adds no keys.
        bag.ButtonActionKeyBuy();
        Popup<csPopupNoticeCash>().ButtonActionOk();
        Assert.Equal(10, Count(csCashItemInfoManager.CashStateType.CashStateType_BOXKEY));
        Assert.Equal(0, Count(csCashItemInfoManager.CashStateType.CashStateType_HONOR));
        bag.ButtonActionKeyBuy();
        Popup<csPopupNoticeCash>().ButtonActionOk();
        Assert.Equal(LO.UILabelString("Text976"), Toast());
        Assert.Equal(10, Count(csCashItemInfoManager.CashStateType.CashStateType_BOXKEY));
        Assert.Empty(EngineLoop.Exceptions);
    }

    [Fact]
    public void BagConsumablesTurnIntoGemsSkillAndStatPoints()
    {
        Cash.SetItemCountCash(csCashItemInfoManager.CashStateType.CashStateType_GEM_M, 1);
        Cash.SetItemCountCash(csCashItemInfoManager.CashStateType.CashStateType_SKILL_M, 1);
        Cash.SetItemCountCash(csCashItemInfoManager.CashStateType.CashStateType_STAT, 1);
        csPopupHeroInfoController hero;
        ItemInfo(Starter, out hero);
        csPopupInventoryList slot = hero.mInventoryPopup.mItemList[0];
        // Each consumable is shown in the same cell, opened and confirmed. The final counts show
        // all three are used up and turned into gems, skill points and stat points.
        foreach (string item in new[] { "Gem_M", "Skill_M", "Stat" })
        {
            slot.ShowItem(item, item);
            slot.ButtonActionInfo();
            Popup<csPopupNotice>().ButtonActionOk();
        }
        Assert.Equal(15, Count(csCashItemInfoManager.CashStateType.CashStateType_GEM));
        Assert.Equal("4", csHeroInfoManager.GetHeroInfoValue("Hero_56", "SkillPoint"));
        Assert.Equal("16", csHeroInfoManager.GetHeroInfoValue("Hero_56", "StatPoint"));
        Assert.Equal(0, Count(csCashItemInfoManager.CashStateType.CashStateType_GEM_M) + Count(csCashItemInfoManager.CashStateType.CashStateType_SKILL_M)
            + Count(csCashItemInfoManager.CashStateType.CashStateType_STAT));
        Assert.Empty(EngineLoop.Exceptions);
    }

    [Fact]
    public void CraftingConsumesAPlusFifteenLegendThenYieldsAnExItem()
    {
        string legend = NewItem("Item_Type_16", 15);
        Cash.SetItemCountCash(csCashItemInfoManager.CashStateType.CashStateType_GOLD, 20000);
        Cash.SetItemCountCash(csCashItemInfoManager.CashStateType.CashStateType_SUPERSTONE, 20);
        Cash.SetItemCountCash(csCashItemInfoManager.CashStateType.CashStateType_GEM, 720);
        Village();
        csPopupController.GetPopupController().ShowLabPopup();
        csPopupLabController lab = Popup<csPopupLabController>();
        lab.ButtonActionTap(2);
        csPopupItemMakeController make = lab.mItemMakeController;
        // With no item chosen, making is refused with the Text1631 toast.
        make.ButtonActionMakeItem();
        Assert.Equal(LO.UILabelString("Text1631"), Toast());
        make.ButtonActionLeftItem();
        make.mItemSettingPopup.ButtonActionSetItem();
        Popup<csPopupNotice>().ButtonActionOk();
        // Making uses up the +15 legend and all 20000 gold and 20 superstones. Ex_Item_Make_State
        // becomes "Y" until the result is collected.
        make.ButtonActionMakeItem();
        Popup<csPopupNoticeCash>().ButtonActionOk();
        Assert.Null(csEquipItemManager.GetItemInfo(legend));
        Assert.Equal(0, Count(csCashItemInfoManager.CashStateType.CashStateType_GOLD) + Count(csCashItemInfoManager.CashStateType.CashStateType_SUPERSTONE));
        Assert.Equal("Y", Store.GetString("Ex_Item_Make_State"));
        // Finishing at once spends all 720 gems. Done then places the EX item at bag index 1,
        // after the starter, and sets the state to "N".
        make.ButtonActionImmediatelyCompletion();
        Popup<csPopupNoticeCash>().ButtonActionOk();
        Assert.Equal(0, Count(csCashItemInfoManager.CashStateType.CashStateType_GEM));
        make.ButtonActionDone();
        Dictionary<string, string> made = csEquipItemManager.GetEquipItemList()[1];
        Assert.Equal("EX", csTableManager.GetInstance().GetTableDataValue(csTableManager.TABLEKEY.TABLEKEY_Equip, made["KEY"], "grade"));
        Assert.Equal("N", Store.GetString("Ex_Item_Make_State"));
        Assert.Empty(EngineLoop.Exceptions);
    }

    /// <summary>An EX item with a special option rolls its three bonus stats from the top tier row, as a
    /// legend item's four are, and carries the special option as the fourth.</summary>
    [Fact]
    public void AnExItemWithASpecialOptionRollsItsStatsFromTheTopTier()
    {
        // For each stat key, the table holds a list of tier rows. Row 3 is the one whose "value"
        // range, written "low~high", each rolled value must fall in.
        Dictionary<string, List<Dictionary<string, string>>> tiers = csTableManager.GetInstance().GetTableInfo(csTableManager.TABLEKEY_ListType.TableKey_ListType_EquipStateType);
        // The roll is random, so 30 fresh items are checked instead of one.
        for (int n = 0; n < 30; n++)
        {
            Dictionary<string, string> item = csEquipItemManager.GetItemInfo(NewItem("Item_Type_108"));
            for (int i = 1; i <= 3; i++)
            {
                string[] range = tiers[item["SubOP_Key" + i]][3]["value"].Split('~');
                Assert.InRange(double.Parse(item["SubOP_Value" + i]), double.Parse(range[0]), double.Parse(range[1]));
            }
            Assert.Equal("equip_stat_double_att", item["SubOP_Key4"]);
        }
    }

    [Fact]
    public void CollectionSetsConsumeAnEnhancedItemAndRaiseTheirBonus()
    {
        string sword = NewItem("Item_Type_01", 5);
        string weak = NewItem("Item_Type_19", 1);
        Village();
        csPopupController.GetPopupController().ShowItemCollection();
        csPopupItemCollection collection = Popup<csPopupItemCollection>();
        // The first row of the collection scroll view is the one that takes the +5 Item_Type_01
        // sword.
        csPopupItemCollectionList row = collection.mScrollView.PumbaGetItemList()[0].GetComponent<csPopupItemCollectionList>();
        // Slot 1 with only the +1 Item_Type_19 is refused with the Text1543 toast.
        row.ButtonActionSetItem(1);
        Assert.Equal(LO.UILabelString("Text1543"), Toast());
        row.ButtonActionSetItem(0);
        collection.mSetPopup.ButtonActionSetItem();
        Popup<csPopupNotice>().ButtonActionOk();
        Assert.Null(csEquipItemManager.GetItemInfo(sword));
        Assert.NotNull(csEquipItemManager.GetItemInfo(weak));
        Assert.NotNull(csEquipItemManager.GetItemInfo(Starter));
        // Setting the sword uses it up, raises colloection_01 to level 1 and saves
        // collection_sword_str_up as "2". Setting Item_Type_01 again afterwards returns false.
        Assert.Equal(1, csCollectionManager.GetCollectionLev("colloection_01"));
        Assert.Equal("2", Store.GetString("collection_sword_str_up"));
        Assert.False(csCollectionManager.SetCollectionLev("colloection_01", "Item_Type_01"));
        Assert.Empty(EngineLoop.Exceptions);
    }

    [Fact]
    public void RewardBoxesDrawFromTheirTableGrades()
    {
        // box_A_1 gives a non-accessory of NORMAL, RARE or EPIC grade. box_B_1 gives an accessory.
        // Both go into the bag, which then holds 3 items with the starter.
        string key = csRewardBoxManager.BoxItemSetting("box_A_1");
        Assert.NotEqual("Accesary", csTableManager.GetInstance().GetTableDataValue(csTableManager.TABLEKEY.TABLEKEY_Equip, key, "category"));
        Assert.Contains(csTableManager.GetInstance().GetTableDataValue(csTableManager.TABLEKEY.TABLEKEY_Equip, key, "grade"), new[] { "NORMAL", "RARE", "EPIC" });
        key = csRewardBoxManager.BoxItemSetting("box_B_1");
        Assert.Equal("Accesary", csTableManager.GetInstance().GetTableDataValue(csTableManager.TABLEKEY.TABLEKEY_Equip, key, "category"));
        Assert.Equal(3, csEquipItemManager.GetEquipItemList().Count);
        string hero = csRewardBoxManager.BoxItemSetting("hero");
        Assert.NotNull(csHeroInfoManager.GetHeroInfo(hero));
        // The key "hero" adds a hero instead of an item. Opening the premium inventory box returns
        // a GRADE from NORMAL up to LEGEND.
        Assert.Contains(csBoxInfoManager.OpenItemBox_Inventory_Premium()["GRADE"], new[] { "NORMAL", "RARE", "EPIC", "LEGEND" });
        Assert.Equal("RARE", csRewardBoxManager.GradeCoverterInt(1));
    }

    [Fact]
    public void EquipmentBoxShopSpendsKeysForARandomItem()
    {
        Cash.SetItemCountCash(csCashItemInfoManager.CashStateType.CashStateType_BOXKEY, 7);
        Village();
        csPopupController.GetPopupController().ShowEquipBoxPopup();
        csPopupEquipShopController shop = Popup<csPopupEquipShopController>();
        // Box 0 costs 5 of the 7 keys and puts an accessory at bag index 1.
        shop.ButtonActionBuyBox(0);
        Popup<csPopupNotice>().ButtonActionOk();
        Assert.Equal(2, Count(csCashItemInfoManager.CashStateType.CashStateType_BOXKEY));
        Dictionary<string, string> got = csEquipItemManager.GetEquipItemList()[1];
        Assert.Equal("Accesary", csTableManager.GetInstance().GetTableDataValue(csTableManager.TABLEKEY.TABLEKEY_Equip, got["KEY"], "category"));
        shop.ButtonActionBoxOpen();
        // One step is needed before the result panel is active.
        EngineLoop.Step();
        Assert.True(shop.mReslutObj.activeSelf);
        shop.ButtonActionResultClose();
        // With 2 keys left, box 1 shows no notice and gives the Text1108 toast, and the bag stays
        // at 2 items.
        shop.ButtonActionBuyBox(1);
        Assert.Null(Popup<csPopupNotice>());
        Assert.Equal(LO.UILabelString("Text1108"), Toast());
        Assert.Equal(2, csEquipItemManager.GetEquipItemList().Count);
        Assert.Empty(EngineLoop.Exceptions);
    }
}
