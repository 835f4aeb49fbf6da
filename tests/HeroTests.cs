/*
 * Exercises hero ownership, growth, ranks, stats, skills, teams, destiny and level rewards through
 * the hero info manager's static calls and the village popups' handlers. Results are read back as
 * strings from the hero record, as counts from the cash manager, or as toast text. HeroInfo enters
 * the village and shows the hero info popup for a key, flagged by whether it is a main hero. It
 * then steps once so the popup is laid out before it is fetched, and most popup tests go through
 * it. Each UI test ends by asserting that no exceptions were recorded.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class HeroTests : NewPlayerTest
{
    static csPopupHeroInfoController HeroInfo(string _key)
    {
        Village();
        csPopupController.GetPopupController().ShowHeroInfoPopup(_key, csHeroInfoManager.MainHeroCheck(_key));
        EngineLoop.Step();
        return Popup<csPopupHeroInfoController>();
    }

    [Fact]
    public void HeroCopiesBecomeARecordThenDuplicatesUpToTheCap()
    {
        // The first copy creates the hero record at level 1, and later copies accumulate in the
        // Hero_01_COUNT cash item. Adding 52 on top of 3 is refused as a whole and not clamped, so
        // the count stays at 3.
        Assert.True(csHeroInfoManager.AddHeroCount("Hero_01"));
        Assert.True(csHeroInfoManager.AddHeroCount("Hero_01", false, 3));
        Assert.Contains("Hero_01", csHeroInfoManager.GetEnableHeroKeyList(false));
        Assert.Equal("1", csHeroInfoManager.GetHeroInfoValue("Hero_01", "LEV"));
        Assert.Equal(3, Cash.GetItemCountInt("Hero_01_COUNT"));
        Assert.False(csHeroInfoManager.AddHeroCount("Hero_01", false, 52));
        Assert.Equal(3, Cash.GetItemCountInt("Hero_01_COUNT"));
        // Hero_60 lands in main slot 4, and the main heroes' summed level is then 2.
        csHeroInfoManager.AddHeroCount("Hero_60");
        Assert.Equal("Hero_60", csHeroInfoManager.GetKeyFromHeroSlot(4));
        Assert.Equal(2, csHeroInfoManager.GetTotalMainHeroLev());
    }

    [Fact]
    public void RandomHeroGrantDrawsFromTheRolledGradeAndReportsAFullGrade()
    {
        // With this rate table the roll yields the EPIC grade, and Hero_50 is granted and gets a
        // record. Once Hero_50_COUNT is 54 the grade has nothing left to grant, so the call
        // returns NULL_EPIC in place of a hero key. The Main LEGEND roll also returns its NULL_
        // marker, so callers must check for that prefix before using the result as a key.
        string[] epicOnly = { "0", "0", "100", "100", "100" };
        Assert.Equal("Hero_50", csHeroInfoManager.RandomHeroAdd("Party", "EPIC", "EPIC", epicOnly));
        Assert.NotNull(csHeroInfoManager.GetHeroInfo("Hero_50"));
        Cash.SetItemCount("Hero_50_COUNT", 54);
        Assert.Equal("NULL_EPIC", csHeroInfoManager.RandomHeroAdd("Party", "EPIC", "EPIC", epicOnly));
        Assert.Equal("NULL_LEGEND", csHeroInfoManager.RandomHeroAdd("Main", "LEGEND", "LEGEND", new[] { "0", "0", "0", "100", "100" }));
    }

    [Fact]
    public void ExperienceRaisesTheLevelAndGivesSkillPointsUpToTheCap()
    {
        // 350 exp from a fresh level 1 gives level 3 with 50 exp carried over, 300 needed for the
        // next level and 3 skill points. A huge amount stops at level 30, where NEED_EXP_LEV_UP
        // reads MAX. Further exp leaves it at MAX and does not overflow the level.
        Dictionary<string, string> result = csHeroInfoManager.AddHero_ExpValue("Hero_56", 350);
        Assert.Equal("3", result["LEV"]);
        Assert.Equal("300", result["NEED_EXP_LEV_UP"]);
        Assert.Equal("50", result["CURRENT_EXP"]);
        Assert.Equal("3", csHeroInfoManager.GetHeroInfoValue("Hero_56", "SkillPoint"));
        result = csHeroInfoManager.AddHero_ExpValue("Hero_56", 100000000);
        Assert.Equal("30", result["LEV"]);
        Assert.Equal("MAX", result["NEED_EXP_LEV_UP"]);
        Assert.Equal("MAX", csHeroInfoManager.AddHero_ExpValue("Hero_56", 5)["NEED_EXP_LEV_UP"]);
    }

    [Fact]
    public void HeroInfoPopupShowsTheHeroAndBrowsesTheOwnedHeroes()
    {
        // Both heroes added here are browsed in order, so right moves from Hero_01 to Hero_55 and
        // left moves back. The name label only has to start with the localized name, because more
        // text may follow it.
        csHeroInfoManager.AddHeroCount("Hero_01");
        csHeroInfoManager.AddHeroCount("Hero_55");
        csPopupHeroInfoController info = HeroInfo("Hero_01");
        Assert.StartsWith(LO.UILabelString("txt_hero_01"), info.mHeroName.text);
        info.ButtonActionRightHero();
        Assert.Equal("Hero_55", info.mHeroKey);
        info.ButtonActionLeftHero();
        Assert.Equal("Hero_01", info.mHeroKey);
        info.ButtonActionTapOn(1);
        Assert.True(info.mTapPopupObj[1].activeSelf);
        Assert.Empty(EngineLoop.Exceptions);
    }

    [Fact]
    public void ExpAndStatBooksPressedInTheBagLevelTheHeroUpAndAddStatPoints()
    {
        // Bag slots are found by their shown count label. The x2 stack is pressed first: one small
        // exp book lifts Hero_56 to level 2 and leaves 1 book. The x3 stack is pressed next: one
        // stat book adds 10 stat points. The points are read before that press, so the check holds
        // for any starting amount.
        Cash.SetItemCountCash(csCashItemInfoManager.CashStateType.CashStateType_EXP_S, 2);
        Cash.SetItemCountCash(csCashItemInfoManager.CashStateType.CashStateType_GEM_S, 1);
        Cash.SetItemCountCash(csCashItemInfoManager.CashStateType.CashStateType_STAT, 3);
        csPopupHeroInfoController info = HeroInfo("Hero_56");
        // The inventory info popup stays hidden until a tab is opened.
        Assert.False(info.mInventoryInfoPopup.gameObject.activeSelf);
        info.ButtonActionTapOn(1);
        List<csPopupInventoryList> slots = info.mInventoryPopup.mItemList;
        Assert.True(Program.Tap("press", slots.Find(s => s.mItemImage.gameObject.activeSelf && s.mLvText.text == "x2").name));
        Popup<csPopupNotice>().ButtonActionOk();
        Assert.Equal("2", csHeroInfoManager.GetHeroInfoValue("Hero_56", "LEV"));
        Assert.Equal(1, Count(csCashItemInfoManager.CashStateType.CashStateType_EXP_S));
        string points = csHeroInfoManager.GetHeroInfoValue("Hero_56", "StatPoint");
        Assert.True(Program.Tap("press", slots.Find(s => s.mItemImage.gameObject.activeSelf && s.mLvText.text == "x3").name));
        Popup<csPopupNotice>().ButtonActionOk();
        Assert.Equal(int.Parse(points) + 10, int.Parse(csHeroInfoManager.GetHeroInfoValue("Hero_56", "StatPoint")));
        Assert.Equal(2, Count(csCashItemInfoManager.CashStateType.CashStateType_STAT));
        Assert.Empty(EngineLoop.Exceptions);
    }

    [Fact]
    public void RankUpSpendsHeroCopiesAndHonorAndRaisesTheLevelCap()
    {
        // Two copies and 40 honor pay for rank 1: both copies are used up and 40 - 10 leaves 30
        // honor. The second level-up has no copies left, so a Text1006 toast refuses it and the
        // rank stays 1. The level-up effect object is checked only after 2.1 seconds of game time.
        csHeroInfoManager.AddHeroCount("Hero_01", false, 2);
        Cash.SetItemCountCash(csCashItemInfoManager.CashStateType.CashStateType_HONOR, 40);
        csPopupHeroInfoController info = HeroInfo("Hero_01");
        info.ButtonActionLvUp();
        Popup<csPopupNoticeCash>().ButtonActionOk();
        Assert.Equal("1", csHeroInfoManager.GetHeroInfoValue("Hero_01", "ReinforceLEV"));
        Assert.Equal(0, Cash.GetItemCountInt("Hero_01_COUNT"));
        Assert.Equal(30, Count(csCashItemInfoManager.CashStateType.CashStateType_HONOR));
        info.ButtonActionLvUp();
        Assert.Equal(LO.UILabelString("Text1006"), Toast());
        Assert.Equal("1", csHeroInfoManager.GetHeroInfoValue("Hero_01", "ReinforceLEV"));
        EngineLoop.Run(2.1f);
        Assert.True(info.mEffTeper.activeSelf);
        Assert.Empty(EngineLoop.Exceptions);
    }

    [Fact]
    public void StatPointsRaiseStatsAndAGemResetReturnsThem()
    {
        // Two presses of stat 2 move 2 points into dex, leaving 4 of the 6 points. The confirmed
        // gem reset puts dex back to 0 and the points back to 6, and it leaves 10 of the 70 gems,
        // so a reset costs 60 here.
        Cash.SetItemCountCash(csCashItemInfoManager.CashStateType.CashStateType_GEM, 70);
        csPopupHeroInfoController info = HeroInfo("Hero_56");
        info.ButtonActionStatUp(2);
        info.ButtonActionStatUp(2);
        Assert.Equal("2", csHeroInfoManager.GetHeroInfoValue("Hero_56", "dex"));
        Assert.Equal("4", csHeroInfoManager.GetHeroInfoValue("Hero_56", "StatPoint"));
        info.ButtonActionStatReset();
        Popup<csPopupNotice>().ButtonActionOk();
        Assert.Equal("0", csHeroInfoManager.GetHeroInfoValue("Hero_56", "dex"));
        Assert.Equal("6", csHeroInfoManager.GetHeroInfoValue("Hero_56", "StatPoint"));
        Assert.Equal(10, Count(csCashItemInfoManager.CashStateType.CashStateType_GEM));
        Assert.Empty(EngineLoop.Exceptions);
    }

    [Fact]
    public void StatUpWithoutPointsAndResetWithoutGemsAreRefused()
    {
        // With zero stat points the stat-up is refused with the Text987 toast, and str stays
        // unset, which reads as an empty string and not 0. The reset, without gems, opens no
        // confirmation notice.
        SetHero("Hero_56", "StatPoint", "0");
        csPopupHeroInfoController info = HeroInfo("Hero_56");
        info.ButtonActionStatUp(0);
        Assert.Equal(LO.UILabelString("Text987"), Toast());
        info.ButtonActionStatReset();
        Assert.Null(Popup<csPopupNotice>());
        Assert.Equal(string.Empty, csHeroInfoManager.GetHeroInfoValue("Hero_56", "str"));
        Assert.Empty(EngineLoop.Exceptions);
    }

    [Fact]
    public void SkillPointsRaiseASkillAndAGemResetReturnsThem()
    {
        // A skill-up takes some of the 20 points, and the test does not pin the exact cost. It
        // confirms through a plain notice, while the reset confirms through a cash notice. The
        // reset refunds back to 20 points and spends all 60 gems.
        SetHero("Hero_56", "SkillPoint", "20");
        Cash.SetItemCountCash(csCashItemInfoManager.CashStateType.CashStateType_GEM, 60);
        csPopupHeroInfoSkill skill = HeroInfo("Hero_56").mSKillPopup;
        skill.ButtonActionSkillUp(0);
        Popup<csPopupNotice>().ButtonActionOk();
        Assert.Equal("1", csHeroInfoManager.GetHeroInfoValue("Hero_56", "askill1_Info"));
        Assert.NotEqual("20", csHeroInfoManager.GetHeroInfoValue("Hero_56", "SkillPoint"));
        skill.ButtonActionSkillReset();
        Popup<csPopupNoticeCash>().ButtonActionOk();
        Assert.Equal("0", csHeroInfoManager.GetHeroInfoValue("Hero_56", "askill1_Info"));
        Assert.Equal("20", csHeroInfoManager.GetHeroInfoValue("Hero_56", "SkillPoint"));
        Assert.Equal(0, Count(csCashItemInfoManager.CashStateType.CashStateType_GEM));
        Assert.Empty(EngineLoop.Exceptions);
    }

    [Fact]
    public void SuperReinforceSpendsStonesAndPutsTheHeroBackToLevel40()
    {
        // At level 55 with 160 super stones, one super reinforce spends 150 stones and leaves 10.
        // It records 55 as SuperMaxLevel, sets the level back to 40 and the super rank to 1. A
        // second try, now at level 40 with 10 stones, is refused with the Text1624 toast and the
        // rank stays 1.
        SetHero("Hero_56", "LEV", "55");
        Cash.SetItemCountCash(csCashItemInfoManager.CashStateType.CashStateType_SUPERSTONE, 160);
        csPopupHeroInfoController info = HeroInfo("Hero_56");
        info.ButtonActionSuperReinforce();
        info.mSuperController.ButtonActionSuperUpgrade();
        Dictionary<string, string> hero = csHeroInfoManager.GetHeroInfo("Hero_56");
        Assert.Equal("1", hero["SuperReinforceLEV"]);
        Assert.Equal("40", hero["LEV"]);
        Assert.Equal("55", hero["SuperMaxLevel"]);
        Assert.Equal(10, Count(csCashItemInfoManager.CashStateType.CashStateType_SUPERSTONE));
        info.mSuperController.ButtonActionSuperUpgrade();
        Assert.Equal(LO.UILabelString("Text1624"), Toast());
        Assert.Equal("1", csHeroInfoManager.GetHeroInfoValue("Hero_56", "SuperReinforceLEV"));
        Assert.Empty(EngineLoop.Exceptions);
    }

    [Fact]
    public void SuperReinforceNeedsLevel50()
    {
        // The new player's Hero_56 is below level 50, so opening super reinforce is refused with
        // the Text1636 toast.
        csPopupHeroInfoController info = HeroInfo("Hero_56");
        info.ButtonActionSuperReinforce();
        Assert.Equal(LO.UILabelString("Text1636"), Toast());
        Assert.Empty(EngineLoop.Exceptions);
    }

    [Fact]
    public void TeamSetupPlacesAndRemovesPartyHeroesPerTeamAndSwitchesTheMainHero()
    {
        // Party slots are read as (team, position). Hero_01 goes into team 0. Team 1 is then
        // chosen and gets Hero_55 at position 0 and Hero_01 at position 1, so one hero can sit in
        // two teams. Selecting party index 0 in team 1 empties only that slot. Next main hero
        // moves the selection from Hero_56 to Hero_57.
        csHeroInfoManager.AddHeroCount("Hero_01");
        csHeroInfoManager.AddHeroCount("Hero_55");
        csHeroInfoManager.AddHeroCount("Hero_57");
        Village().ButtonActionTeamSetting();
        csPopupHeroSettingController team = Popup<csPopupHeroSettingController>();
        team.SetPartyHero("Hero_01");
        team.ButtonActionTeamSet(1);
        team.SetPartyHero("Hero_55");
        team.SetPartyHero("Hero_01");
        Assert.Equal(1, csHeroInfoManager.GetCurrentSelectTeam());
        Assert.Equal("Hero_01", csHeroInfoManager.GetKeyFromPartyHeroSlot(0, 0));
        Assert.Equal("Hero_55", csHeroInfoManager.GetKeyFromPartyHeroSlot(1, 0));
        Assert.Equal("Hero_01", csHeroInfoManager.GetKeyFromPartyHeroSlot(1, 1));
        team.ButtonActionSelectPartyIndex(0);
        Assert.Equal(string.Empty, csHeroInfoManager.GetKeyFromPartyHeroSlot(1, 0));
        Assert.True(team.mPartyListObj[1].activeSelf);
        team.ButtonActionNextMainHero();
        Assert.Equal("Hero_57", csHeroInfoManager.GetSelectedMainHeroKey());
        Assert.Empty(EngineLoop.Exceptions);
    }

    [Fact]
    public void DictionaryListsEveryHeroByPageAndTypeAndMarksTheOwnedOnes()
    {
        // The unfiltered dictionary spans two pages, with slot 0 marked as owned and slot 1 not.
        // Filtering to Bow fits on one page. Showing a hero's info swaps to the info object, and
        // closing it returns to the list.
        Village().ButtonActionTeamSetting();
        Popup<csPopupHeroSettingController>().ButtonActionDictionary();
        csPopupHeroDictionary dic = Popup<csPopupHeroDictionary>();
        Assert.Equal("1 / 2", dic.mPageText.text);
        Assert.True(dic.mSlotCom[0].mOnObj.activeSelf);
        Assert.False(dic.mSlotCom[1].mOnObj.activeSelf);
        dic.ButtonActionNextPage();
        Assert.Equal("2 / 2", dic.mPageText.text);
        dic.ButtonActionTap("Bow");
        Assert.Equal("1 / 1", dic.mPageText.text);
        dic.ShowHeroInfo("Hero_56");
        Assert.True(dic.mInfoObj.activeSelf);
        dic.ButtonActionInfoClose();
        Assert.True(dic.mListObj.activeSelf);
        Assert.Empty(EngineLoop.Exceptions);
    }

    [Fact]
    public void DestinyLevelsRiseWithTheSummedHeroLevelsAndSetTheirBonus()
    {
        // After the all-level-up, destiny_01 is at level 2 and stores a sword str bonus of 4. The
        // toast shows Text1436 with [VALUE] replaced by 2. A further level-up is refused until
        // Hero_55 reaches level 60; after that destiny_01 rises and the bonus becomes 6.
        // destiny_03 is still refused.
        Destiny("28").ButtonActionAllLvUp();
        Assert.Equal(2, csDestinyManager.GetDestinyLev("destiny_01"));
        Assert.Equal("4", Store.GetString("destiny_sword_str_up"));
        Assert.Equal(LO.UILabelString("Text1436").Replace("[VALUE]", "2"), Toast());
        Assert.False(csDestinyManager.SetDestinyLev("destiny_01"));
        SetHero("Hero_55", "LEV", "60");
        Assert.True(csDestinyManager.SetDestinyLev("destiny_01"));
        Assert.Equal("6", Store.GetString("destiny_sword_str_up"));
        Assert.False(csDestinyManager.SetDestinyLev("destiny_03"));
        Assert.Empty(EngineLoop.Exceptions);
    }

    [Fact]
    public void TotalLevelRewardsPayInMilestoneOrderOnce()
    {
        // At level 30 both milestones qualify, but milestone 1 is refused with the Text1105 toast
        // until milestone 0 is claimed. Milestone 0 pays 100 gems and stores Y under
        // TotalLv_Get_State_0. Claiming it again pays nothing, so the later 300 total means
        // milestone 1 added 200 gems and 2 stat books.
        SetHero("Hero_56", "LEV", "30");
        Village();
        csPopupController.GetPopupController().ShowTotalLvPopup();
        csPopupHeroLvReward reward = Popup<csPopupHeroLvReward>();
        reward.ButtonActionGetItem(1);
        Assert.Equal(LO.UILabelString("Text1105"), Toast());
        reward.ButtonActionGetItem(0);
        Assert.Equal(100, Count(csCashItemInfoManager.CashStateType.CashStateType_GEM));
        Assert.Equal("Y", Store.GetString("TotalLv_Get_State_0"));
        reward.ButtonActionGetItem(0);
        reward.ButtonActionGetItem(1);
        Assert.Equal(300, Count(csCashItemInfoManager.CashStateType.CashStateType_GEM));
        Assert.Equal(2, Count(csCashItemInfoManager.CashStateType.CashStateType_STAT));
        Assert.Empty(EngineLoop.Exceptions);
    }

    [Fact]
    public void TripleLevelRewardPurchaseRunsToTheStoreRefusal()
    {
        // The triple reward purchase runs until the store refuses it, so LeveUp_Triple_State is
        // never written and reads as an empty string.
        Village();
        csPopupController.GetPopupController().ShowTotalLvPopup();
        Popup<csPopupHeroLvReward>().ButtonActionTirpleBuy();
        Assert.Equal(string.Empty, Store.GetString("LeveUp_Triple_State"));
        Assert.Empty(EngineLoop.Exceptions);
    }
}
