/*
 * Tests for the village event popups: attendance, achievements, daily quests, beginner missions,
 * gem-use tiers, the event hub, paid packs, the salary box, the nickname prompt and the level
 * reward. Each test enters the village, opens a popup directly or through the event hub, and
 * presses its buttons. It then checks the secure-store flags, cash counts and system messages. The
 * "triple" purchases are pressed once bare and once wrapped in Paid, and only the wrapped press
 * sets their state flag.
 */
using UnityEngine;
using Xunit;
using T = csCashItemInfoManager.CashStateType;

public class EventTests : VillagePlayerTest
{
    /// <summary>
    /// Opens the event hub and returns it, so a test can pick one event through
    /// ButtonActionEventPopup.
    /// </summary>
    csPopupEventController OpenEventHub()
    {
        Popups.ShowEventPopup();
        return Popup<csPopupEventController>();
    }

    [Fact]
    public void TheAttendancePopupMarksTodaysClaimAndTheTripleNeedsAPaidPurchase()
    {
        EnterVillage();
        OpenEventHub().ButtonActionEventPopup("Attend");
        csPopupAttendController attend = Popup<csPopupAttendController>();
        Assert.Equal("150", attend.mGoldText.text);
        // Slot 2 is not today's slot, so pressing it leaves Attend_Get_State empty. Slot 1 claims
        // the day.
        attend.ButtonActionGetItem(2);
        Assert.Equal(string.Empty, Secure.GetString("Attend_Get_State"));
        attend.ButtonActionGetItem(1);
        Assert.Equal("Y", Secure.GetString("Attend_Get_State"));
        Assert.True(attend.mGetCheck[0].activeSelf);
        // The receive popup prefixes the count with "x", which is trimmed before comparing it with
        // the 150 gold shown.
        Assert.Equal("150", Popup<csPopupItemReceive>().mItemCountText.text.TrimStart('x'));
        attend.ButtonActionTripleBuy();
        Assert.Equal(string.Empty, Secure.GetString("Attend_Triple_State"));
        // The same button pressed through Paid sets the triple flag that the bare press above left
        // empty.
        Paid(attend.ButtonActionTripleBuy);
        Assert.Equal("Y", Secure.GetString("Attend_Triple_State"));
        Assert.Empty(EngineLoop.Exceptions);
    }

    [Fact]
    public void AFinishedAchievementPaysFreeGemsTripledAfterThePurchase()
    {
        EnterVillage();
        csAchieveManager.AddAchieveValue("achievement_2_02", 10);
        csAchieveManager.AddAchieveValue("achievement_2_03", 20);
        OpenEventHub().ButtonActionEventPopup("Achieve");
        csPopupAchieveController achieve = Popup<csPopupAchieveController>();
        Assert.Equal("10 / 10", achieve.mCount[1].text);
        // A value of 10 fills achievement 02. Claiming it pays 5 free gems and resets its value to
        // 0, so a second claim is refused with Text1102.
        achieve.ButtonActionGetItem("02");
        Assert.Equal(5, Count(T.CashStateType_GEMFREE));
        Assert.Equal(0, csAchieveManager.GetAchieveValue("achievement_2_02"));
        achieve.ButtonActionGetItem("02");
        Assert.Equal(LO.UILabelString("Text1102"), SystemMessage());
        Paid(achieve.ButtonActionTirpleBuy);
        achieve.ButtonActionGetItem("03");
        // After the paid purchase, claiming 03 adds 15 on top of the first 5 free gems.
        Assert.Equal(5 + 15, Count(T.CashStateType_GEMFREE));
        Assert.Empty(EngineLoop.Exceptions);
    }

    [Fact]
    public void ADailyQuestPaysOnlyWhenClaimableAndOnce()
    {
        EnterVillage();
        OpenEventHub().ButtonActionEventPopup("Quest");
        csPopupDayQuestController quest = Popup<csPopupDayQuestController>();
        // An unfilled quest is refused with Text995.
        quest.ButtonActionGet(0);
        Assert.Equal(LO.UILabelString("Text995"), SystemMessage());
        csQuestManager.SetQuestCount("dayquest_01", csQuestManager.GetGaugeCount("dayquest_01"));
        // Filling the quest to its gauge count does not change the list on its own. The refresh
        // makes slot 0 claimable.
        quest.RefreshList();
        quest.ButtonActionGet(0);
        // The claim pays 10 superstones, marks the quest "End" and counts one success.
        Assert.Equal(10, Count(T.CashStateType_SUPERSTONE));
        Assert.Equal("End", csQuestManager.CheckQuestState("dayquest_01"));
        Assert.Equal(1, csQuestManager.GetTotalSuccessCount());
        Assert.Empty(EngineLoop.Exceptions);
    }

    [Fact]
    public void ABeginnerMissionPaysAHeroOrKeysOnce()
    {
        EnterVillage();
        Popups.ShowBeginerr();
        csPopupBeginerrControlller beginner = Popup<csPopupBeginerrControlller>();
        Assert.Equal("24:00:00", beginner.mTimeText.text);
        // Running 1.1 s ticks the 24-hour countdown down by one second.
        EngineLoop.Run(1.1f);
        Assert.Equal("23:59:59", beginner.mTimeText.text);
        beginner.ButtonActionGet(0);
        Assert.Equal(LO.UILabelString("Text995"), SystemMessage());
        csBeginerrManager.SetBeginerrCount("nebquest_01", 1);
        // After the count is set, the list must be refreshed before the get button shows.
        beginner.RefrehsList();
        Assert.True(beginner.mGetButtonList[0].activeSelf);
        beginner.ButtonActionGet(0);
        Assert.Equal("End", csBeginerrManager.CheckBeginerrState("nebquest_01"));
        Assert.True(beginner.mSuccessList[0].activeSelf);
        // The mission pays either a hero or box keys. The test accepts two owned heroes or three
        // box keys.
        Assert.True(csHeroInfoManager.GetEnableHeroKeyList(true).Count + csHeroInfoManager.GetEnableHeroKeyList(false).Count == 2 || Count(T.CashStateType_BOXKEY) == 3);
        Assert.Empty(EngineLoop.Exceptions);
    }

    [Fact]
    public void SpentGemsUnlockTheGemUseTiersInOrder()
    {
        EnterVillage();
        Cash.AddItemCountCash(T.CashStateType_GEM, 400);
        // Spending with the flag true is counted toward the gem-use event: 150 spent is recorded
        // as "150".
        Cash.SubItemCountCash(T.CashStateType_GEM, 150, true);
        Assert.Equal("150", Secure.GetString("GemUseEventCount"));
        OpenEventHub().ButtonActionEventPopup("GemUse");
        csPopupGemUseController gemUse = Popup<csPopupGemUseController>();
        Assert.True(gemUse.mGetButton[0].activeSelf);
        Assert.False(gemUse.mGetButton[1].activeSelf);
        Assert.False(gemUse.mGaugePoint[1].activeSelf);
        Assert.Equal(0f, gemUse.mGauge[1].fillAmount);
        // Tier 1 is still locked at 150 spent, so pressing it pays no honor. Tier 0 pays one EXP_S
        // and marks Gem_Use_Get_State_0.
        gemUse.ButtonActionGetItem(1);
        Assert.Equal(0, Count(T.CashStateType_HONOR));
        gemUse.ButtonActionGetItem(0);
        Assert.Equal(1, Count(T.CashStateType_EXP_S));
        Assert.Equal("Y", Secure.GetString("Gem_Use_Get_State_0"));
        Cash.SubItemCountCash(T.CashStateType_GEM, 200, true);
        gemUse.RefresehList();
        // Another 200 gems brings the total spent to 350. After a refresh, tier 1 pays 1200 honor.
        gemUse.ButtonActionGetItem(1);
        Assert.Equal(1200, Count(T.CashStateType_HONOR));
        Assert.Empty(EngineLoop.Exceptions);
    }

    [Fact]
    public void TheEventHubShowsTodaysAttendanceAndClaimableRewards()
    {
        EnterVillage();
        csAchieveManager.AddAchieveValue("achievement_2_05", 5);
        Secure.SetString("AchieveNewIconState", "Y");
        Secure.SetString("GemUseEventCount", "100");
        csPopupEventController hub = OpenEventHub();
        // Text1096 has its [VALUE] replaced by 1 for the first attendance day. New icons 0 to 2
        // are expected lit and icon 3 dark.
        Assert.Equal(LO.UILabelString("Text1096").Replace("[VALUE]", "1"), hub.mAttendCount.text);
        Assert.True(hub.mNewIcon[0].activeSelf);
        Assert.True(hub.mNewIcon[1].activeSelf);
        Assert.True(hub.mNewIcon[2].activeSelf);
        Assert.False(hub.mNewIcon[3].activeSelf);
        Assert.Equal("x1", hub.mGemRewardCount.text);
        Assert.StartsWith("RESET :", hub.mGemTimer.text);
        hub.ButtonActionEventPopup("Achieve");
        Assert.NotNull(Popup<csPopupAchieveController>());
        Assert.Empty(EngineLoop.Exceptions);
    }

    [Fact]
    public void ClosingAttendanceHandsOutThePassesDailyGems()
    {
        EnterVillage();
        Paid(() => csSolrofenInAppManager.GetInstance().PurchaseItem("salarykeeper_inapp_premium_card"));
        Paid(() => csSolrofenInAppManager.GetInstance().PurchaseItem("salarykeeper_inapp_lifetime"));
        // Resetting the flag makes the premium card pay again when attendance is closed.
        Secure.SetString("GetPremiumCard", "N");
        Popups.ShowAttendPopup();
        csPopupAttendController attend = Popup<csPopupAttendController>();
        attend.ButtonActionGetItem(1);
        // The first close opens the daily gem popup and pays 2 GEM_L for the card. Closing that
        // popup then pays 2 GEM_S for the lifetime pass.
        attend.ButtonActionClose();
        csPopupDailyGemController daily = Popup<csPopupDailyGemController>();
        Assert.Equal("Y", Secure.GetString("GetPremiumCard"));
        Assert.Equal(2, Count(T.CashStateType_GEM_L));
        daily.ButtonActionClose();
        Assert.Equal("Y", Secure.GetString("GetLifeTime"));
        Assert.Equal(2, Count(T.CashStateType_GEM_S));
        Assert.Empty(EngineLoop.Exceptions);
    }

    [Fact]
    public void TheTinaPackPaysOneSlotADay()
    {
        EnterVillage();
        Paid(() => csSolrofenInAppManager.GetInstance().PurchaseItem("salarykeeper_inapp_tina_package"));
        csPopupTinaPackController tina = Popup<csPopupTinaPackController>();
        Assert.True(tina.mGetButton[0].activeSelf);
        tina.ButtonActionGetItem(0);
        Assert.Equal("1", Secure.GetString("TinaPackGetIndex"));
        Assert.False(tina.mGetButton[1].activeSelf);
        // The server date moves to tomorrow. Deactivating and reactivating the popup runs its
        // enable step again, so it re-reads the date and opens slot 1.
        Secure.SetString("ServerDate", System.DateTime.Now.AddDays(1).ToString("yyyy-MM-dd"));
        tina.gameObject.SetActive(false);
        tina.gameObject.SetActive(true);
        Assert.True(tina.mGetButton[1].activeSelf);
        tina.ButtonActionGetItem(1);
        // 600 is the gem total after both daily slots have been claimed.
        Assert.Equal(600, Count(T.CashStateType_GEM));
        Assert.Empty(EngineLoop.Exceptions);
    }

    [Fact]
    public void TheLuciferPackOpensItsFirstTierAfterFiveMinutesOfPlay()
    {
        LoginToVillage();
        Paid(() => csSolrofenInAppManager.GetInstance().PurchaseItem("salarykeeper_inapp_lucifer_package"));
        csPopupLuciferPackController lucifer = Popup<csPopupLuciferPackController>();
        Assert.Equal("0", Secure.GetString("Lucifer_Play_Time"));
        // Twenty seconds of play is too little, so the tier button does not accept the tap after
        // the popup is re-enabled.
        EngineLoop.Run(20f, 1f);
        lucifer.gameObject.SetActive(false);
        lucifer.gameObject.SetActive(true);
        Assert.False(Program.Tap("press", "mGetButton0"));
        EngineLoop.Run(285f, 1f);
        // After 285 more seconds the recorded play time reads "300", and the first tier pays 60
        // gems and advances the index to 1.
        Assert.Equal("300", Secure.GetString("Lucifer_Play_Time"));
        lucifer.gameObject.SetActive(false);
        lucifer.gameObject.SetActive(true);
        Assert.True(Program.Tap("press", "mGetButton0"));
        Assert.Equal(60, Count(T.CashStateType_GEM));
        Assert.Equal("1", Secure.GetString("LuciferPackGetIndex"));
        Assert.Empty(EngineLoop.Exceptions);
    }

    [Fact]
    public void TheSalaryBoxPaysTheMilestonesTheIncomeHasReached()
    {
        EnterVillage();
        Popups.ShowPopupSalaryBox();
        csPopupSalaryBoxController salary = Popup<csPopupSalaryBoxController>();
        salary.ButtonActionGetReward();
        Assert.Equal(500, Count(T.CashStateType_GOLD));
        Assert.Equal("1", Secure.GetString("Salary_Get_Index"));
        // A second press pays no GEM_S and leaves the claimed index at 1.
        salary.ButtonActionGetReward();
        Assert.Equal(0, Count(T.CashStateType_GEM_S));
        Assert.Equal("1", Secure.GetString("Salary_Get_Index"));
        Assert.Empty(EngineLoop.Exceptions);
    }

    [Fact]
    public void ANicknameIsSetOnTheServerAndAShortOneRefused()
    {
        LoginToVillage();
        // Closing the day's attendance (the first close claims it) leads to the nickname popup
        // while the player has none.
        Popups.ShowAttendPopup();
        csPopupAttendController attend = Popup<csPopupAttendController>();
        attend.ButtonActionClose();
        attend.ButtonActionClose();
        csPopupNickNameController nick = Popup<csPopupNickNameController>();
        // A one-letter name is rejected locally with Text1720 in the error label.
        nick.mInputText.text = "K";
        nick.ButtonActionOk();
        Assert.Equal(LO.UILabelString("Text1720"), nick.mErrorText.text);
        nick.mInputText.text = "Keeper";
        nick.ButtonActionOk();
        // The server call is asynchronous, so the loop runs for up to 5 s until the stored
        // nickname matches. Success is then reported with Text1721.
        Assert.True(EngineLoop.RunUntil(() => csStringUtill.GetPlayerNickName() == "Keeper", 5f));
        Assert.Equal(LO.UILabelString("Text1721"), SystemMessage());
        Assert.Empty(EngineLoop.Exceptions);
    }

    [Fact]
    public void TheLevelAndGemUseTriplesUnlockOnlyWhenPaidAndMailTheExtraForClaimedLevels()
    {
        EnterVillage();
        csHeroInfoManager.AddValueHeroInfo("Hero_56", "LEV", 9);
        // Level tier 0 is marked claimed, so the paid triple mails its extra: local mail 1 holds a
        // count of 200.
        Secure.SetString("TotalLv_Get_State_0", "Y");
        OpenEventHub().ButtonActionEventPopup("TotalLv");
        csPopupHeroLvReward level = Popup<csPopupHeroLvReward>();
        level.ButtonActionTirpleBuy();
        Assert.Equal(string.Empty, Secure.GetString("LeveUp_Triple_State"));
        Paid(level.ButtonActionTirpleBuy);
        Assert.Equal("Y", Secure.GetString("LeveUp_Triple_State"));
        Assert.Equal("200", Secure.GetJsonObject("Local_Mail_1").GetField("Count").str);
        Popups.ShowGemUsePopup();
        Paid(Popup<csPopupGemUseController>().ButtonActionTirpleBuy);
        Assert.Equal("Y", Secure.GetString("GemUse_Triple_State"));
        Assert.Empty(EngineLoop.Exceptions);
    }
}
