/*
 * Each test sets a new player's stored strings, currencies or hero level, then enters the village
 * through a scene load that runs two frames. It asserts on the village controller's texts and
 * objects, on the local mails, on store values and on which popups are open. State carries over
 * when one test enters the village more than once, so later entries see what earlier ones saved.
 * Every test ends by checking that the engine loop recorded no exception.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class VillageTests : NewPlayerTest
{
    /// <summary>
    /// Marking every tutorial state done first keeps the start-up popups from waiting;
    /// FirstPopupsWaitForTheTutorial passes false to show that the attendance popup then stays
    /// closed.
    /// </summary>
    static csVillageGameController EnterVillage(bool _tutorialDone = true)
    {
        if (_tutorialDone)
        {
            foreach (csTutorialManager.EnableTutoralState state in Enum.GetValues(typeof(csTutorialManager.EnableTutoralState)))
            {
                csTutorialManager.SetTutorialDone(state);
            }
        }
        SceneManagerLoad("SceneVillage");
        return csVillageGameController.GetVillageContrller();
    }

    /// <summary>
    /// Unity applies LoadScene on the next frame, so the first step swaps the scene and the second
    /// lets the new scene's Start code run before the controller is read.
    /// </summary>
    static void SceneManagerLoad(string _scene)
    {
        UnityEngine.SceneManagement.SceneManager.LoadScene(_scene);
        EngineLoop.Step();
        EngineLoop.Step();
    }

    [Fact]
    public void VillageStartShowsTheBalancesAndUnlocksButtonsByTotalLevel()
    {
        Cash.SetItemCountCash(csCashItemInfoManager.CashStateType.CashStateType_GOLD, 1234);
        Cash.SetItemCountCash(csCashItemInfoManager.CashStateType.CashStateType_GEMFREE, 5);
        SetHero("Hero_56", "LEV", "5");
        // Set to 99 so the assertion at the end can show that entering the village resets it to 0.
        csStageController.mGetGold = 99;
        csVillageGameController village = EnterVillage();
        Assert.Equal("1234", village.mGoldText.text);
        // The free gem count is followed, in white, by the value stored under lab_item_10.
        Assert.Equal("5<color=#FFFFFFFF>/" + csLabManager.GetLabItemValue("lab_item_10") + "</color>", village.mRubyText.text);
        Assert.Equal("50G", village.mIncomeText.text);
        // At hero level 5 the first and last button locks are active and the middle two are
        // hidden.
        Assert.Equal(new[] { true, false, false, true }, village.mButtonLockList.ConvertAll(o => o.activeSelf).ToArray());
        Assert.True(village.mKingOn.activeSelf);
        Assert.Equal(0, csStageController.mGetGold);
        Assert.Empty(EngineLoop.Exceptions);
    }

    [Fact]
    public void BossDungeonRewardIsMailedOnceForTheHighestLevelCleared()
    {
        // The attendance test shows this state being set to Y after its one gold mail, so
        // presetting it leaves only the three boss mails to count.
        Store.SetString("Attend_Get_Village_State", "Y");
        Store.SetString("BossDungeon_Reward_State", "Y");
        // Level 03 yields 30 honor plus one free gem and one key, and the reward state and level
        // are then cleared to N and 00.
        Store.SetString("Boss_Dungeon_Max_Level", "03");
        EnterVillage();
        List<Dictionary<string, string>> mails = LocalMails();
        Assert.Equal(3, mails.Count);
        Assert.Contains(mails, m => m["Type"] == "Honor" && m["Count"] == "30");
        Assert.Contains(mails, m => m["Type"] == "GemFree" && m["Count"] == "1");
        Assert.Contains(mails, m => m["Type"] == "Key" && m["Count"] == "1");
        Assert.Equal("N", Store.GetString("BossDungeon_Reward_State"));
        Assert.Equal("00", Store.GetString("Boss_Dungeon_Max_Level"));
        Assert.Empty(EngineLoop.Exceptions);
    }

    [Fact]
    public void FirstAttendanceDayMailsThreeTimesTheIncomeOnce()
    {
        Cash.SetItemCountCash(csCashItemInfoManager.CashStateType.CashStateType_GOLD, 90000);
        EnterVillage();
        Dictionary<string, string> mail = Assert.Single(LocalMails());
        Assert.Equal("Gold", mail["Type"]);
        Assert.Equal("150", mail["Count"]);
        Assert.Equal("Y", Store.GetString("Attend_Get_Village_State"));
        // A second entry on the same day adds no mail, because the state is now Y.
        EnterVillage();
        Assert.Single(LocalMails());
        Assert.Empty(EngineLoop.Exceptions);
    }

    [Fact]
    public void TripledHeroAttendanceDayMailsThreeHeroes()
    {
        Store.SetString("Attend_Count", "4");
        Store.SetString("Attend_Triple_State", "Y");
        EnterVillage();
        List<Dictionary<string, string>> mails = LocalMails();
        Assert.Equal(3, mails.Count);
        Assert.All(mails, m => Assert.Equal("EPIC-EPIC", m["Grade"]));
        Assert.Empty(EngineLoop.Exceptions);
    }

    [Fact]
    public void FirstPopupsOpenAttendanceThenDailyGemsThenTheNicknamePrompt()
    {
        // Each re-entry sets the flag that the previous popup waits for, so the next popup in the
        // chain opens: attendance, then daily gems once the lifetime pack is bought, then the
        // nickname prompt.
        EnterVillage();
        Assert.NotNull(Popup<csPopupAttendController>());
        Store.SetString("GetAttendReward", "Y");
        Store.SetString("LifeTime_Buy_State", "Y");
        EnterVillage();
        Assert.NotNull(Popup<csPopupDailyGemController>());
        Store.SetString("GetLifeTime", "Y");
        EnterVillage();
        Assert.NotNull(Popup<csPopupNickNameController>());
        Assert.Empty(EngineLoop.Exceptions);
    }

    [Fact]
    public void FirstPopupsWaitForTheTutorial()
    {
        EnterVillage(false);
        Assert.Null(Popup<csPopupAttendController>());
        Assert.Empty(EngineLoop.Exceptions);
    }

    [Fact]
    public void VillageButtonsOpenTheirPlacesOnceTheTotalLevelAllows()
    {
        // Claiming the attendance reward and setting a nickname keep the start-up popups that
        // FirstPopupsOpenAttendanceThenDailyGemsThenTheNicknamePrompt shows from opening.
        Store.SetString("GetAttendReward", "Y");
        csStringUtill.SetPlayerNickName("Tester");
        csVillageGameController village = EnterVillage();
        village.VillageButtonClick("Lab");
        // At level 5 the Lab is refused with a toast whose [VALUE] placeholder holds 5, and no lab
        // popup opens.
        Assert.Equal(LO.UILabelString("Text966").Replace("[VALUE]", "5"), Toast());
        Assert.Null(Popup<csPopupLabController>());
        village.VillageButtonClick("Dungeon");
        Assert.All(village.mLeftBox, b => Assert.False(b.enabled));
        village.VillageButtonClick("VillageHome");
        // The left boxes are enabled again only after returning home and letting 0.6 seconds pass.
        EngineLoop.Run(0.6f);
        Assert.All(village.mLeftBox, b => Assert.True(b.enabled));

        SetHero("Hero_56", "LEV", "10");
        Cash.SetItemCountCash(csCashItemInfoManager.CashStateType.CashStateType_MINE, 5000);
        village = EnterVillage();
        // The cave turns the 5000 mine into gold equal to the lab_item_11 value and leaves no
        // mine.
        village.VillageButtonClick("Cave");
        Assert.Equal(long.Parse(csLabManager.GetLabItemValue("lab_item_11")), Count(csCashItemInfoManager.CashStateType.CashStateType_GOLD));
        Assert.Equal(0, Count(csCashItemInfoManager.CashStateType.CashStateType_MINE));
        village.VillageButtonClick("Lab");
        Assert.NotNull(Popup<csPopupLabController>());
        village.VillageButtonClick("Shop");
        Assert.Null(Popup<csPopupShopController>());
        village.ButtonActionPackIconInfo("LifeTime");
        Assert.Equal(LO.UILabelString("Text1344"), Toast());
        village.ButtonActionMenu();
        Assert.NotNull(Popup<csPopupSetting>());
        Assert.Empty(EngineLoop.Exceptions);
    }

    [Fact]
    public void PackIconsShowThePremiumCardDaysLeftAndTheBeginnerCountdown()
    {
        Store.SetString("GetAttendReward", "Y");
        Store.SetString("PremiumCard_Buy_State", "Y");
        Store.SetString("GetPremiumCard", "Y");
        Store.SetString("ServerDate", "2026-03-01");
        // The end date lies three and a half days after the server date, which shows as D-3.
        Store.SetString("PremiumCard_End_Date", "2026-03-04 12:00:00");
        // The beginner time is 86398 seconds before now, two seconds short of 86400, so the 2.5
        // seconds run below is enough to hide the beginner button.
        Store.SetString("Beginner_Server_Time", (csTimerCheckedUtill.GetInstance().GetTime() - 86398).ToString());
        csVillageGameController village = EnterVillage();
        Assert.True(village.mPremiumCardIcon.activeSelf);
        Assert.Equal("D-3", village.mPremiumCardDayText.text);
        Assert.False(village.mLifeTimeIcon.activeSelf);

        Assert.True(village.mBeginerrButton.activeSelf);
        EngineLoop.Run(2.5f);
        Assert.False(village.mBeginerrButton.activeSelf);
        Assert.Empty(EngineLoop.Exceptions);
    }

    [Fact]
    public void DeveloperCheatsAddCurrenciesAndATestMail()
    {
        csVillageGameController village = EnterVillage();
        village.ButtonActionCash("Gold");
        village.ButtonActionCash("Gem");
        village.ButtonActionCash("Key");
        village.ButtonActionCash("Spell_20");
        Assert.Equal(1000000, Count(csCashItemInfoManager.CashStateType.CashStateType_GOLD));
        // The gem total is read through GetItemCountCash with the flag set to true rather than
        // through Count.
        Assert.Equal(10060, long.Parse(Cash.GetItemCountCash(csCashItemInfoManager.CashStateType.CashStateType_GEM, true).ToString()));
        Assert.Equal(1000, Count(csCashItemInfoManager.CashStateType.CashStateType_BOXKEY));
        Assert.Equal(100, Count(csCashItemInfoManager.CashStateType.CashStateType_SPELL_20));
        // The mail count is taken first so the assertions can show that the test mail is added at
        // the end with a count of 100.
        int before = LocalMails().Count;
        village.ButtonActionTestLocalMail();
        Assert.Equal(before + 1, LocalMails().Count);
        Assert.Equal("100", LocalMails()[before]["Count"]);
        Assert.Empty(EngineLoop.Exceptions);
    }
}
