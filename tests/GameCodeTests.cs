/*
 * Tests that drive game code paths no other test reaches. These cover popups opened by tapping
 * handler names, daily-quest and beginner-mission counting after a hero pick, the start of the
 * beginner period, the main-screen tutorial, the advertising ID sent to the server, and the stat
 * reset. Each test starts from a prepared player, acts through popups or Program.Tap, and checks
 * the secure store, cash counts or popup state. Each test ends with no engine exceptions logged.
 */
using UnityEngine;
using Valvivel.JSON;
using Xunit;
using T = csCashItemInfoManager.CashStateType;

/// <summary>The game's own code that nothing reached: openers, quest and mission counters, the beginner period, the main-screen tutorial's start, the advertising ID and the stat reset.</summary>
public class GameCodeTests : PlayerTest
{
    /// <summary>
    /// Shorthand for the secure store singleton, which holds the string flags these tests read and
    /// write.
    /// </summary>
    static csPlayerSecure Secure => csPlayerSecure.GetInstance();
    /// <summary>
    /// Shorthand for the popup controller, whose mCurrentPopup is the popup a tap reaches first.
    /// </summary>
    static csPopupController Popups => csPopupController.GetPopupController();

    [Fact]
    public void TypedTapsOpenTheEventHubShopSalaryBoxAndInTheDungeonTheBag()
    {
        VillagePlayer();
        // A tap reaches the open popup first: the day's attendance is put aside.
        Popups.CloseObject(Popups.mCurrentPopup, false, false);
        // Each handler name is tapped in turn. The popup it opens must carry the paired component,
        // and it is closed before the next tap.
        foreach (var (handler, popup) in new[] { ("ShowEventPopup", typeof(csPopupEventController)), ("ShowEventShop", typeof(csPopupEventShopController)), ("ShowPopupSalaryBox", typeof(csPopupSalaryBoxController)) })
        {
            Assert.True(Program.Tap(handler, null));
            Assert.NotNull(Popups.mCurrentPopup.GetComponent(popup));
            Popups.CloseObject(Popups.mCurrentPopup, false, false);
        }
        csStageController.SetSelectMap("1", "1", "NORMAL");
        LoadScene("ScenePlayGame");
        Assert.True(Program.Tap("ShowDungeonInventory", null));
        csPopupDungeonInventory bag = Popups.mCurrentPopup.GetComponent<csPopupDungeonInventory>();
        // Opened in the play scene, the bag's info popup points back to the bag as its dungeon
        // controller and has no village inventory.
        Assert.Same(bag, bag.mInfoPopup.mDungeonController);
        Assert.Null(bag.mInfoPopup.mInventory);
        Assert.Empty(EngineLoop.Exceptions);
    }

    [Fact]
    public void AHeroPickCompletesItsDailyQuestAndBeginnerMissionWhichThenPay()
    {
        VillagePlayer();
        Assert.Equal("N", csQuestManager.CheckQuestState("dayquest_08"));
        csCashItemInfoManager.GetInstance().SetItemCountCash(T.CashStateType_GEM, 10);
        csVillageGameController.GetVillageContrller().mUIBottomController.ButtonActionHeroPickPopup();
        Live<csPopupHeroPickController>().ButtonActionHeroPickNormal();
        // The notice confirms the normal pick, which spends from the 10 gems set above.
        Live<csPopupNotice>().ButtonActionOk();
        Live<csPopupHeroPickController>().ButtonActionClose();
        csNewIconController icons = csNewIconController.GetNewIconController();
        Assert.True(icons.mEventIcon.activeSelf);
        Assert.True(icons.mBeginerrIcon.activeSelf);
        Popups.ShowEventPopup();
        Live<csPopupEventController>().ButtonActionEventPopup("Quest");
        csPopupDayQuestController quest = Live<csPopupDayQuestController>();
        // Row 7 lists dayquest_08, filled to 1 / 1 by the pick.
        Assert.Equal("1 / 1", quest.mCountTextList[7].text);
        quest.ButtonActionGet(7);
        quest.ButtonActionClose();
        Live<csPopupEventController>().ButtonActionClose();
        Assert.False(icons.mEventIcon.activeSelf);
        Assert.Equal("End", csQuestManager.CheckQuestState("dayquest_08"));
        csQuestManager.AddQuestCount("dayquest_08", 1);
        // Adding to a quest that is already claimed leaves it "End".
        Assert.Equal("End", csQuestManager.CheckQuestState("dayquest_08"));
        Assert.Equal("1 / 5", quest.mCountTextList[0].text);
        Popups.ShowBeginerr();
        Live<csPopupBeginerrControlller>().ButtonActionGet(3);
        Live<csPopupBeginerrControlller>().ButtonActionClose();
        Assert.False(icons.mBeginerrIcon.activeSelf);
        // After nebquest_04 is claimed, the gem count reads 300.
        Assert.Equal(300, csCashItemInfoManager.GetInstance().GetItemCountCashInt(T.CashStateType_GEM));
        Assert.Equal("End", csBeginerrManager.CheckBeginerrState("nebquest_04"));
        Assert.Empty(EngineLoop.Exceptions);
    }

    [Fact]
    public void TheBeginnerPeriodStartsAtTheFirstLaunchAndTheVillageCountsItDown()
    {
        VillagePlayer();
        int start = int.Parse(Secure.GetString("Beginner_Server_Time"));
        // The beginner start time must lie within 60 s of now, and the village timer must read a
        // value starting at 23 or 24 hours.
        Assert.InRange(csTimerCheckedUtill.GetInstance().GetTime() - start, 0, 60);
        Assert.Matches(@"^2[34]:\d\d:\d\d$", csVillageGameController.GetVillageContrller().mBeginerrTimeText.text);
        Assert.Empty(EngineLoop.Exceptions);
    }

    [Fact]
    public void TheMainScreenTutorialsHighlightsArePressedThroughToTheStory()
    {
        NewPlayer();
        LoadScene("SceneMain");
        csTutorialMainGame tuto = Live<csTutorialMainGame>();
        Assert.True(tuto.mTutoBackgroud.gameObject.activeSelf);
        Assert.StartsWith(tuto.mMainEventObject_1.name, tuto.mCurrentObject.name);
        Assert.Equal(csTutorialMainGame.MainGameTuto.MainGameTuto_Introuduce_Default, tuto.mWaitTutoState);
        foreach (string highlight in new[] { "mMainEventObject_1(Clone)", "mMainEventObject_2(Clone)", "mMainEventObject_3" })
        {
            Assert.True(Program.Tap("press", highlight));
            // At most five message taps are made per highlight, each followed by 0.3 s of running.
            // This stops the loop if a helper message never closes.
            for (int i = 0; i < 5 && Live<csPopupHelperMessage>() != null; i++)
            {
                Assert.True(Program.Tap("MessageButtonAction", null));
                EngineLoop.Run(0.3f);
            }
        }
        Assert.True(Reached("SceneStory"));
        Assert.Empty(EngineLoop.Exceptions);
    }

    [Fact]
    public void TheDevicesAdvertisingIdIsKeptAndReachesTheServer()
    {
        VillagePlayer();
        string adid = Secure.GetString("User_ADID");
        Assert.NotEqual(string.Empty, adid);
        JSONObject info = null;
        // The callback stores the server reply. The loop below runs for up to 5 s until it
        // arrives.
        csSolrofenHttpManager.GetInstance().GetUserInfo((_result, _status) => info = _result);
        Assert.True(EngineLoop.RunUntil(() => info != null, 5f));
        Assert.Equal(adid, info.GetField("result").GetField("ADID").str);
        Assert.Empty(EngineLoop.Exceptions);
    }

    [Fact]
    public void AStatResetGivesBackThePointsSpent()
    {
        VillagePlayer();
        csHeroInfoManager.AddValueHeroInfo("Hero_56", "LEV", 13);
        csCashItemInfoManager.GetInstance().SetItemCountCash(T.CashStateType_GEM, 60);
        Popups.ShowHeroInfoPopup("Hero_56", true);
        csPopupHeroInfoController info = Live<csPopupHeroInfoController>();
        info.ButtonActionStatUp(0);
        info.ButtonActionStatUp(0);
        info.ButtonActionStatUp(3);
        // Three stat raises leave 3 points, so the reset should restore the 3 spent for a total of
        // 6, with str back to 0.
        Assert.Equal("3", csHeroInfoManager.GetHeroInfoValue("Hero_56", "StatPoint"));
        info.ButtonActionStatReset();
        Live<csPopupNotice>().ButtonActionOk();
        Assert.Equal("6", csHeroInfoManager.GetHeroInfoValue("Hero_56", "StatPoint"));
        Assert.Equal("0", csHeroInfoManager.GetHeroInfoValue("Hero_56", "str"));
        Assert.Empty(EngineLoop.Exceptions);
    }
}
