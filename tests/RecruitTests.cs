/*
 * Drives the village hero recruit popup through its paid and free picks and checks gems, pick
 * counters, stored timers and hero copy totals. Each test opens the popup with Recruit and takes
 * an OwnedCopies total before acting, so the change can be compared: a normal pick adds one copy
 * and a premium pick adds two. Paid picks settle only once the csPopupNotice that follows is
 * confirmed, so the paid-pick assertions come after ButtonActionOk.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class RecruitTests : NewPlayerTest
{
    static csPopupHeroPickController Recruit()
    {
        Village().mUIBottomController.ButtonActionHeroPickPopup();
        return Popup<csPopupHeroPickController>();
    }

    /// <summary>
    /// Each enabled hero counts as one copy plus its stored "_COUNT" extras, summed over both the
    /// false and the true key lists; two heroes with counts 0 and 3 give 1 + 0 + 1 + 3 = 5.
    /// </summary>
    static int OwnedCopies()
    {
        int copies = 0;
        foreach (string key in csHeroInfoManager.GetEnableHeroKeyList(false))
        {
            copies += 1 + Cash.GetItemCountInt(key + "_COUNT");
        }
        foreach (string key in csHeroInfoManager.GetEnableHeroKeyList(true))
        {
            copies += 1 + Cash.GetItemCountInt(key + "_COUNT");
        }
        return copies;
    }

    [Fact]
    public void PaidPicksTakeGemsAndGrantHeroes()
    {
        // 130 gems covers exactly one normal pick (130 - 10 = 120) and one premium pick (120 - 120
        // = 0).
        Cash.SetItemCountCash(csCashItemInfoManager.CashStateType.CashStateType_GEM, 130);
        csPopupHeroPickController pick = Recruit();
        int before = OwnedCopies();
        pick.ButtonActionHeroPickNormal();
        Popup<csPopupNotice>().ButtonActionOk();
        Assert.Equal(120, Count(csCashItemInfoManager.CashStateType.CashStateType_GEM));
        Assert.Equal(1, Cash.GetItemCountInt("NormalHeroPickCount"));
        Assert.Equal(before + 1, OwnedCopies());
        pick.ButtonActionHeroPickPremium();
        Popup<csPopupNotice>().ButtonActionOk();
        Assert.Equal(0, Count(csCashItemInfoManager.CashStateType.CashStateType_GEM));
        Assert.Equal(1, Cash.GetItemCountInt("PremiumHeroPickCount"));
        Assert.Equal(before + 3, OwnedCopies());
        Assert.Equal("1/30", pick.mPreCountText.text);
        Assert.Empty(EngineLoop.Exceptions);
    }

    [Fact]
    public void PaidPickWithoutEnoughGemsIsRefused()
    {
        // 9 gems is one short of the 10 a normal pick takes, so the pick is refused before any
        // confirmation popup opens, and no counter or balance moves.
        Cash.SetItemCountCash(csCashItemInfoManager.CashStateType.CashStateType_GEM, 9);
        csPopupHeroPickController pick = Recruit();
        pick.ButtonActionHeroPickNormal();
        Assert.Null(Popup<csPopupNotice>());
        Assert.Equal(LO.UILabelString("Text715"), Toast());
        Assert.Equal(0, Cash.GetItemCountInt("NormalHeroPickCount"));
        Assert.Equal(9, Count(csCashItemInfoManager.CashStateType.CashStateType_GEM));
        Assert.Empty(EngineLoop.Exceptions);
    }

    [Fact]
    public void FreePicksRestartTheirTimersAndTheNormalOneStopsAfterFourUses()
    {
        csPopupHeroPickController pick = Recruit();
        // Both free timers are stored as strings of this time plus an offset: 43200 for the
        // premium pick and 1800 for the normal one.
        int now = csTimerCheckedUtill.GetInstance().GetTime();
        int before = OwnedCopies();
        pick.ButtonActionPreFreePick();
        Assert.Equal((now + 43200).ToString(), Store.GetString("Free_PremiumPick_ServerTIme"));
        Assert.Equal(before + 2, OwnedCopies());
        Assert.False(pick.mPreTimeFreeButton.activeSelf);
        for (int i = 0; i < 4; i++)
        {
            pick.ButtonActionNorFreePick();
        }
        Assert.Equal("4", Store.GetString("Free_Normal_Pick_Count"));
        Assert.Equal((now + 1800).ToString(), Store.GetString("Free_NormalPick_ServerTIme"));
        Assert.Equal(4, Cash.GetItemCountInt("NormalHeroPickCount"));
        Assert.False(pick.mNorTimeText.gameObject.activeSelf);
        Assert.Equal(0, Count(csCashItemInfoManager.CashStateType.CashStateType_GEM));

        // A freshly opened popup, after 1.5 seconds of updates, must still hide both free buttons,
        // so the used-up state is read back from storage and not only from the first popup.
        csPopupController.GetPopupController().CloseObject(csPopupController.GetPopupController().mCurrentPopup, false, false);
        pick = Recruit();
        EngineLoop.Run(1.5f);
        Assert.False(pick.mNorTimeFreeButton.activeSelf);
        Assert.False(pick.mPreTimeFreeButton.activeSelf);
        Assert.Empty(EngineLoop.Exceptions);
    }

    [Fact]
    public void FirstEpicPullAsksForAReviewOnce()
    {
        // A seed whose first roll lands in the premium pick's epic band (60 to 90).
        int seed = 0;
        // The loop continues while the roll is below 0.6 or at least 0.9, so seed ends as the
        // lowest non-negative seed whose first roll falls in [0.6, 0.9).
        while (new System.Random(seed).NextDouble() is < 0.6 or >= 0.9)
        {
            seed++;
        }
        csPopupHeroPickController pick = Recruit();
        Random.InitState(seed);
        pick.ButtonActionPreFreePick();
        // The review prompt shows when the result screen closes; pressing review stores "END" and
        // the prompt is gone.
        pick.ButtonActionResultClose();
        csPopupReview review = Popup<csPopupReview>();
        Assert.NotNull(review);
        Assert.Equal("Y", Store.GetString("HeroGetEpic_Review"));
        review.ButtonActionReview();
        Assert.Equal("END", Store.GetString("Review_State"));
        Assert.Null(Popup<csPopupReview>());
        Assert.Empty(EngineLoop.Exceptions);
    }
}
