using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class DungeonTests : PlayerTest
{
    /// <summary>On the wanted map the hero walks to monster_08 by the A* route through the shortcut
    /// (5 steps instead of 8), paying one move point a step.</summary>
    [Fact]
    public void TheWantedMapMovesTheHeroAlongTheShortestPath()
    {
        VillagePlayer(5);
        csPopupController.GetPopupController().ShowDungeonSelectPopup();
        Live<csPopupDungeonSelect>().ButtonActionSelectDungeon("Wanted");
        csPopupWantedController wanted = Live<csPopupWantedController>();
        Assert.Equal("10", csPlayerSecure.GetInstance().GetString("Wanted_Move_Count"));
        wanted.ButtonActionMonsterInfoPopup(7);
        Assert.True(wanted.mMoveNoticePopup.activeSelf);
        Assert.Equal("5", wanted.mPopupCountText.text);
        wanted.ButtonActionMove();
        Assert.Equal("5", csPlayerSecure.GetInstance().GetString("Wanted_Move_Count"));
        Assert.Equal("57", csPlayerSecure.GetInstance().GetString("Wanted_Char_Pos_Index"));
        Assert.True(EngineLoop.RunUntil(() => wanted.mCharObj.transform.position == wanted.mTotalList[57].mPos.position, 10f));
        EngineLoop.Step();
        Assert.Equal("Left", wanted.mCharAnim.lastTrigger);
        Assert.Empty(EngineLoop.Exceptions);
    }

    /// <summary>A strong hero enters the first wanted hunt from its info popup with a weak party hero, who
    /// falls; the hero kills every monster before the two-minute limit and collects the hunt's reward.</summary>
    [Fact]
    public void AWantedHuntIsClearedAndPaysItsRewardThoughAPartyHeroFell()
    {
        VillagePlayer(5);
        csHeroInfoManager.AddValueHeroInfo("Hero_56", "str", 600);
        csHeroInfoManager.AddValueHeroInfo("Hero_56", "con", 600);
        csHeroInfoManager.AddHeroCount("Hero_01");
        csHeroInfoManager.SetKeyPartyHeroSlot(csHeroInfoManager.GetCurrentSelectTeam(), 0, "Hero_01");
        csPopupWantedRewardController reward = PlayFirstWantedHunt();
        Assert.Equal("DIE", csPlayerController.GetInstance().PlayerLIVE_DIE_Info()["Hero_01"]);
        Assert.Equal("Y", csPlayerSecure.GetInstance().GetString("wanted_01_Clear_State"));
        Assert.Equal("1_", csPlayerSecure.GetInstance().GetString("Wanted_Clear_Index"));
        reward.ButtonActionNext();
        Assert.Equal(55, csCashItemInfoManager.GetInstance().GetItemCountCashInt(csCashItemInfoManager.CashStateType.CashStateType_INCOME));
        reward.ButtonActionNext();
        EngineLoop.Run(5f);
        reward.ButtonActionHome();
        Assert.True(Reached("SceneVillage"));
        Assert.NotEqual("0", csHeroInfoManager.GetHeroInfoValue("Hero_56", "HeroEXP"));
        Assert.Empty(EngineLoop.Exceptions);
    }

    /// <summary>A hunt cleared before goes straight to its rewards: the first Next pays no income again.</summary>
    [Fact]
    public void ARepeatedWantedHuntPaysNoIncomeAgain()
    {
        VillagePlayer(5);
        csHeroInfoManager.AddValueHeroInfo("Hero_56", "str", 600);
        csHeroInfoManager.AddValueHeroInfo("Hero_56", "con", 600);
        csPlayerSecure.GetInstance().SetString("wanted_01_Clear_State", "Y");
        csPopupWantedRewardController reward = PlayFirstWantedHunt();
        int income = csCashItemInfoManager.GetInstance().GetItemCountCashInt(csCashItemInfoManager.CashStateType.CashStateType_INCOME);
        reward.ButtonActionNext();
        Assert.Equal(income, csCashItemInfoManager.GetInstance().GetItemCountCashInt(csCashItemInfoManager.CashStateType.CashStateType_INCOME));
        Assert.Empty(EngineLoop.Exceptions);
    }

    /// <summary>Enters the first wanted hunt from its info popup and plays it until the reward popup opens.</summary>
    csPopupWantedRewardController PlayFirstWantedHunt()
    {
        csPopupController.GetPopupController().ShowDungeonSelectPopup();
        Live<csPopupDungeonSelect>().ButtonActionSelectDungeon("Wanted");
        csPopupWantedController wanted = Live<csPopupWantedController>();
        wanted.ButtonActionWantedInfoPopup(0);
        wanted.mInpoPopup.ButtonActionEnter();
        Assert.True(Reached("ScenePlayGame"));
        Assert.True(EngineLoop.RunUntil(() => Live<csPopupWantedRewardController>() != null, 130f, 0.05f));
        return Live<csPopupWantedRewardController>();
    }

    /// <summary>The boss dungeon, played by hand: the main hero enters floor 1 alone, climbs floors until it
    /// falls, the highest floor is recorded, the result pays EXP, and the hero is left recovering.</summary>
    [Fact]
    public void TheBossDungeonClimbsFloorsUntilTheHeroFalls()
    {
        VillagePlayer(10);
        csHeroInfoManager.AddValueHeroInfo("Hero_56", "str", 600);
        csHeroInfoManager.AddValueHeroInfo("Hero_56", "con", 600);
        csPopupController.GetPopupController().ShowBossPopup();
        csPopupBossController boss = Live<csPopupBossController>();
        boss.ButtonActionDungeonEnter();
        Assert.True(Reached("ScenePlayGame"));
        Assert.Equal("N", csHeroInfoManager.GetHeroInfoValue("Hero_56", "BossBattleState"));
        Assert.True(Fight(() => Live<csPopupBossRewardController>() != null, 600f));
        Assert.True(int.Parse(csPlayerSecure.GetInstance().GetString("Boss_Dungeon_Max_Level")) >= 2);
        string exp = csHeroInfoManager.GetHeroInfoValue("Hero_56", "HeroEXP");
        EngineLoop.Run(10f);
        Assert.NotEqual(exp, csHeroInfoManager.GetHeroInfoValue("Hero_56", "HeroEXP"));
        Live<csPopupBossRewardController>().ButtonActionHome();
        Assert.True(Reached("SceneVillage"));
        Assert.Equal("N", csHeroInfoManager.GetHeroInfoValue("Hero_56", "BossBattleState"));
        Assert.Empty(EngineLoop.Exceptions);
    }

    /// <summary>With a free hero left out of the party, the boss dungeon asks first; entering anyway counts
    /// the daily boss quest as the full-party entry does.</summary>
    [Fact]
    public void EnteringTheBossDungeonWithoutAPartyAsksAndCountsTheDailyQuest()
    {
        VillagePlayer(10);
        csHeroInfoManager.AddHeroCount("Hero_01");
        csPopupController.GetPopupController().ShowBossPopup();
        Live<csPopupBossController>().ButtonActionDungeonEnter();
        Live<csPopupNotice>().ButtonActionOk();
        Assert.True(Reached("ScenePlayGame"));
        Assert.Equal(1, csQuestManager.GetQuestCount("dayquest_04"));
        Assert.Empty(EngineLoop.Exceptions);
    }

    /// <summary>The box dungeon spends one of its two daily entries, the mimic is beaten, its level is marked
    /// cleared, the box pays the row's gold and key, and the player returns to the village.</summary>
    [Fact]
    public void TheBoxDungeonSpendsAnEntryAndClearsTheMimic()
    {
        VillagePlayer(30);
        csHeroInfoManager.AddValueHeroInfo("Hero_56", "str", 3000);
        csHeroInfoManager.AddValueHeroInfo("Hero_56", "con", 600);
        csPopupController.GetPopupController().ShowDungeonSelectPopup();
        Live<csPopupDungeonSelect>().ButtonActionSelectDungeon("Box");
        int gold = csCashItemInfoManager.GetInstance().GetItemCountCashInt(csCashItemInfoManager.CashStateType.CashStateType_GOLD);
        int keys = csCashItemInfoManager.GetInstance().GetItemCountCashInt(csCashItemInfoManager.CashStateType.CashStateType_BOXKEY);
        Live<csPopupBoxDungeonController>().EnterBoxDungeon("box_boss_01");
        Assert.Equal("1", csPlayerSecure.GetInstance().GetString("BoxDungeon_Enter_Count"));
        Assert.True(Reached("ScenePlayGame"));
        Assert.True(EngineLoop.RunUntil(() => Live<csPopupBoxReward>() != null, 130f, 0.05f));
        Assert.Equal("Y", csPlayerSecure.GetInstance().GetString("BoxDungeon_Clear_1"));
        Assert.Equal(gold + 500, csCashItemInfoManager.GetInstance().GetItemCountCashInt(csCashItemInfoManager.CashStateType.CashStateType_GOLD));
        Assert.Equal(keys + 1, csCashItemInfoManager.GetInstance().GetItemCountCashInt(csCashItemInfoManager.CashStateType.CashStateType_BOXKEY));
        Live<csPopupBoxReward>().ButtonActionReturn();
        Assert.True(Reached("SceneVillage"));
        Assert.Empty(EngineLoop.Exceptions);
    }

    static string SystemMessage()
    {
        csPopupSystem newest = (csPopupSystem)EngineLoop.ActiveBehaviours().FindLast(m => m is csPopupSystem);
        return newest == null ? null : newest.mText.text;
    }

    /// <summary>The dungeon gates: wanted needs main-hero level 3; with no box entries left entry is refused, a
    /// recharge without the gems is refused, and a paid one costs its price and gives one entry back.</summary>
    [Fact]
    public void DungeonEntriesAreRefusedUntilEarnedOrPaidFor()
    {
        VillagePlayer(30);
        csPlayerSecure.GetInstance().SetString("BoxDungeon_Enter_Count", "0");
        csCashItemInfoManager.GetInstance().SetItemCountCash(csCashItemInfoManager.CashStateType.CashStateType_GEM, 0L);
        csCashItemInfoManager.GetInstance().SetItemCountCash(csCashItemInfoManager.CashStateType.CashStateType_GEMFREE, 0L);
        csPopupController.GetPopupController().ShowBoxDungeonPopup();
        csPopupBoxDungeonController box = Live<csPopupBoxDungeonController>();
        box.EnterBoxDungeon("box_boss_01");
        Assert.Equal(LO.UILabelString("Text1469"), SystemMessage());
        box.ButtonActionRecharge();
        Assert.Equal(LO.UILabelString("Text999"), SystemMessage());
        csCashItemInfoManager.GetInstance().AddItemCountCash(csCashItemInfoManager.CashStateType.CashStateType_GEM, new BigInteger(100));
        box.ButtonActionRecharge();
        Live<csPopupNoticeCash>().ButtonActionOk();
        Assert.Equal("1", csPlayerSecure.GetInstance().GetString("BoxDungeon_Enter_Count"));
        Assert.Equal(0, csCashItemInfoManager.GetInstance().GetItemCountCashInt(csCashItemInfoManager.CashStateType.CashStateType_GEM));
        csHeroInfoManager.SubValueHeroInfo("Hero_56", "LEV", 29);
        csPopupController.GetPopupController().ShowDungeonSelectPopup();
        Live<csPopupDungeonSelect>().ButtonActionSelectDungeon("Wanted");
        Assert.Null(Live<csPopupWantedController>());
        Assert.Equal(LO.UILabelString("Text966").Replace("[VALUE]", "3"), SystemMessage());
        Assert.Empty(EngineLoop.Exceptions);
    }

    /// <summary>Wanted move points come back one per ten minutes of server time (1600 s give 2, capped at 10, and
    /// the 400 s left over keep counting toward the next); a route longer than the points left is refused.</summary>
    [Fact]
    public void WantedMovePointsRegenerateAndLimitTheRoute()
    {
        VillagePlayer(5);
        csPlayerSecure.GetInstance().SetString("Wanted_Move_Count", "1");
        int now = csTimerCheckedUtill.GetInstance().GetTime();
        csPlayerSecure.GetInstance().SetString("Wanted_Move_ServerTime", (now - 1600).ToString());
        csPopupController.GetPopupController().ShowDungeonSelectPopup();
        Live<csPopupDungeonSelect>().ButtonActionSelectDungeon("Wanted");
        csPopupWantedController wanted = Live<csPopupWantedController>();
        Assert.Equal("3", csPlayerSecure.GetInstance().GetString("Wanted_Move_Count"));
        Assert.Equal((now - 400).ToString(), csPlayerSecure.GetInstance().GetString("Wanted_Move_ServerTime"));
        Assert.Equal("3/10", wanted.mMoveCountText.text);
        wanted.ButtonActionMonsterInfoPopup(7);
        Assert.False(wanted.mMoveNoticePopup.activeSelf);
        Assert.Equal(LO.UILabelString("Text1036"), SystemMessage());
        Assert.Equal("3", csPlayerSecure.GetInstance().GetString("Wanted_Move_Count"));
        Assert.Empty(EngineLoop.Exceptions);
    }

    /// <summary>A hero back from the boss dungeon is recovering and cannot enter again; the reset (after its
    /// confirmation) readies every hero and restarts from floor 1.</summary>
    [Fact]
    public void TheBossResetReadiesRecoveringHeroes()
    {
        VillagePlayer(10);
        Dictionary<string, string> hero = csHeroInfoManager.GetHeroInfo("Hero_56");
        hero["BossBattleState"] = "N";
        csHeroInfoManager.SetHeroInfo("Hero_56", hero);
        csPlayerSecure.GetInstance().SetString("Current_Boss_Stage", "boss_dun_04");
        csPopupController.GetPopupController().ShowBossPopup();
        csPopupBossController boss = Live<csPopupBossController>();
        boss.ButtonActionDungeonEnter();
        Assert.Equal(LO.UILabelString("Text972"), SystemMessage());
        boss.ButtonActionReset();
        Live<csPopupNotice>().ButtonActionOk();
        Assert.Equal("Y", csHeroInfoManager.GetHeroInfoValue("Hero_56", "BossBattleState"));
        Assert.Equal("boss_dun_01", csPlayerSecure.GetInstance().GetString("Current_Boss_Stage"));
        boss.ButtonActionDungeonEnter();
        Assert.True(Reached("ScenePlayGame"));
        Assert.Empty(EngineLoop.Exceptions);
    }
}
