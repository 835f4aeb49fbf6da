/*
 * Checks the currencies kept by csCashItemInfoManager: the order gems are spent in, the zero floor
 * on counts, gold past the long range, and what the cash notice and gem-use popups show. Several
 * tests read both the reported count and the string stored under the player's key.
 */
using UnityEngine;
using Xunit;

public class CurrencyTests : NewPlayerTest
{
    [Fact]
    public void SpendingGemsDrawsFreeGemsFirstAndFeedsTheGemUseEvent()
    {
        Cash.AddItemCountCash(csCashItemInfoManager.CashStateType.CashStateType_GEM, 100);
        Cash.AddItemCountCash(csCashItemInfoManager.CashStateType.CashStateType_GEMFREE, 30);
        // With 100 paid and 30 free gems, spending 50 takes the 30 free first, then 20 paid,
        // leaving 80; the event count gets all 50.
        Cash.SubItemCountCash(csCashItemInfoManager.CashStateType.CashStateType_GEM, 50);
        Assert.Equal(80, Count(csCashItemInfoManager.CashStateType.CashStateType_GEM));
        Assert.Equal(0, Count(csCashItemInfoManager.CashStateType.CashStateType_GEMFREE));
        Assert.Equal("50", Store.GetString("GemUseEventCount"));
        // 81 exceeds the 80 left, so the spend is expected to be refused.
        Cash.SubItemCountCash(csCashItemInfoManager.CashStateType.CashStateType_GEM, 81);
        Assert.Equal(80, Count(csCashItemInfoManager.CashStateType.CashStateType_GEM));
        // With false as the third argument, spending 90 of 80 is expected to floor at 0, and the
        // event count stays at 50.
        Cash.SubItemCountCash(csCashItemInfoManager.CashStateType.CashStateType_GEM, 90, false);
        Assert.Equal(0, Count(csCashItemInfoManager.CashStateType.CashStateType_GEM));
        Assert.Equal("50", Store.GetString("GemUseEventCount"));
    }

    [Fact]
    public void CountsStayAtZeroOrAboveAndItemCountsShareTheStore()
    {
        Cash.AddItemCountCash(csCashItemInfoManager.CashStateType.CashStateType_HONOR, 20);
        // 20 plus -50 floors at 0 instead of going negative.
        Cash.AddItemCountCash(csCashItemInfoManager.CashStateType.CashStateType_HONOR, -50);
        Assert.Equal(0, Count(csCashItemInfoManager.CashStateType.CashStateType_HONOR));
        Cash.SubItemCountCash(csCashItemInfoManager.CashStateType.CashStateType_SUPERSTONE, 5);
        Assert.Equal(string.Empty, Store.GetString("CURRENT_PLAYER_SUPERSTONE"));
        // A negative stored value reads as 0, and reading it writes "0" back.
        Store.SetString("CURRENT_PLAYER_BOXKEY", "-3");
        Assert.Equal(0, Count(csCashItemInfoManager.CashStateType.CashStateType_BOXKEY));
        Assert.Equal("0", Store.GetString("CURRENT_PLAYER_BOXKEY"));
        Cash.AddItemCount("LAB_lab_item_10", 2);
        Assert.Equal(2, Cash.GetItemCountInt("LAB_lab_item_10"));
    }

    [Fact]
    public void GoldSumsPastTheLongRangeAsABigInteger()
    {
        // long.MaxValue, 2^63 - 1.
        BigInteger large = new BigInteger("9223372036854775807", 10);
        Cash.SetItemCountCash(csCashItemInfoManager.CashStateType.CashStateType_GOLD, large);
        Cash.AddItemCountCash(csCashItemInfoManager.CashStateType.CashStateType_GOLD, large);
        // 2 * (2^63 - 1) + 2 = 2^64 = 18446744073709551616.
        Cash.AddItemCountCash(csCashItemInfoManager.CashStateType.CashStateType_GOLD, 2);
        Assert.Equal("18446744073709551616", Cash.GetItemCountCash(csCashItemInfoManager.CashStateType.CashStateType_GOLD).ToString());
        // 2^64 - (2^63 - 1) = 9223372036854775809, stored as a decimal string.
        Cash.SubItemCountCash(csCashItemInfoManager.CashStateType.CashStateType_GOLD, large);
        Assert.Equal("9223372036854775809", Store.GetString("CURRENT_PLAYER_GOLD"));
        Assert.True(Cash.GetItemCountCash(csCashItemInfoManager.CashStateType.CashStateType_GOLD) > large);
    }

    [Fact]
    public void NoticeCashShowsTheBalancesAndItsCancelSpendsNothing()
    {
        Cash.SetItemCountCash(csCashItemInfoManager.CashStateType.CashStateType_HONOR, 1200);
        Cash.SetItemCountCash(csCashItemInfoManager.CashStateType.CashStateType_GEMFREE, 7);
        csIntroController intro = Lay<csIntroController>();
        // Buying the slot-1 hero opens the notice at 1000 honor; the ruby line shows the 7 free
        // gems, then a slash and the lab_item_10 value.
        intro.ButtonActionSelectHero(1);
        intro.ButtonActionBuyHero();
        csPopupNoticeCash notice = Popup<csPopupNoticeCash>();
        Assert.Equal("1000", notice.mPrice.text);
        Assert.Equal("1200", notice.mHonorText.text);
        Assert.Equal("7<color=#FFFFFFFF>/" + csLabManager.GetLabItemValue("lab_item_10") + "</color>", notice.mRubyText.text);
        Assert.True(notice.mHonorObj.activeSelf);
        // Cancelling closes the popup with the honor unspent and slot 1 still empty.
        notice.ButtonActionNo();
        Assert.Null(Popup<csPopupNoticeCash>());
        Assert.Equal(1200, Count(csCashItemInfoManager.CashStateType.CashStateType_HONOR));
        Assert.Equal(string.Empty, csHeroInfoManager.GetKeyFromHeroSlot(1));
        Assert.Empty(EngineLoop.Exceptions);
    }

    [Fact]
    public void GemUsePopupShowsTheGemsSpentSoFar()
    {
        Cash.SetItemCountCash(csCashItemInfoManager.CashStateType.CashStateType_GEM, 200);
        // The popup shows the 120 gems spent, not the 80 left.
        Cash.SubItemCountCash(csCashItemInfoManager.CashStateType.CashStateType_GEM, 120);
        Village();
        csPopupController.GetPopupController().ShowGemUsePopup();
        Assert.Equal("120", Popup<csPopupGemUseController>().mTotalGemCount.text);
        Assert.Empty(EngineLoop.Exceptions);
    }
}
