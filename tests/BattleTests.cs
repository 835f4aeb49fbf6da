using System.Collections.Generic;
using System;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class BattleTests : PlayerTest
{
    /// <summary>Opens the world map from the village and enters the first map's current stage.</summary>
    void EnterFirstStage()
    {
        csVillageGameController.GetVillageContrller().ButtonActionBattle();
        EngineLoop.Run(0.5f);
        csPopupMapController map = Live<csPopupMapController>();
        map.ButtonActionSelectMap(0);
        EngineLoop.Run(0.5f);
        Live<csPopupMapInfo>().ButtonActionEnterDungeon();
        Assert.True(Reached("ScenePlayGame"));
    }

    static BigInteger Gold()
    {
        return csCashItemInfoManager.GetInstance().GetItemCountCash(csCashItemInfoManager.CashStateType.CashStateType_GOLD);
    }

    /// <summary>A strong hero auto-battles stage 1 of the first map: waves from the map table, the boss after the
    /// countdown, the clear (next stage unlocked, EXP, box gold), then leaves with the gold to the village.</summary>
    [Fact]
    public void ANormalStageIsClearedAndPaysItsRewards()
    {
        VillagePlayer();
        csHeroInfoManager.AddValueHeroInfo("Hero_56", "str", 600);
        csHeroInfoManager.AddValueHeroInfo("Hero_56", "con", 600);
        BigInteger gold = Gold();
        EnterFirstStage();
        Assert.True(EngineLoop.RunUntil(() => csPlayerSecure.GetInstance().GetString("MAX_STAGE_LEVEL_1") == "2", 120f, 0.05f));
        Assert.Equal("2", csStageController.GetCurrentStage("1"));
        Assert.NotEqual("0", csHeroInfoManager.GetHeroInfoValue("Hero_56", "HeroEXP"));
        BigInteger earned = csCashItemInfoManager.GetInstance().GetItemCount("Dungeon_Get_Gold");
        Assert.True(earned > 0);
        gold = Gold();
        csPlayGameController.GetGameController().ButtonAction_Main();
        EngineLoop.Run(0.2f);
        csPopupPlayGetRewardController reward = Live<csPopupPlayGetRewardController>();
        reward.ButtonActionGoToVillage();
        Assert.Equal("Return", reward.mRewardAnim.lastTrigger);
        Assert.True(Reached("SceneVillage"));
        Assert.Equal(gold + earned, Gold());
        Assert.Empty(EngineLoop.Exceptions);
    }

    /// <summary>A new hero cannot hold the first stage: the monsters break the treasure box, the defeat popup
    /// pays 5 % of the income as consolation, and the player stops the auto replay and returns.</summary>
    [Fact]
    public void ABrokenBoxFailsTheStageAndPaysAConsolation()
    {
        VillagePlayer();
        BigInteger gold = Gold();
        EnterFirstStage();
        Assert.True(EngineLoop.RunUntil(() => Live<csPopupDie>() != null, 120f, 0.05f));
        csPopupDie die = Live<csPopupDie>();
        Assert.Equal("YOU DIE", die.mDieStateText.text);
        Assert.Equal(gold + 2, Gold());
        Assert.Equal("1", csStageController.GetSelectMap()["STAGE"]);
        die.ButtonActionAutoBattleEnd();
        EngineLoop.Run(8f);
        Assert.Equal("ScenePlayGame", SceneManager.GetActiveScene().name);
        die.ButtonActionReturn();
        Assert.True(Reached("SceneVillage"));
        Assert.Empty(EngineLoop.Exceptions);
    }

    /// <summary>Auto battle in a stage: without the lifetime pass turning it on goes through the auto-battle
    /// popup, off is free; the pass purchase is refused by the store, and once paid the pass toggles
    /// auto battle directly.</summary>
    [Fact]
    public void AutoBattleNeedsThePopupOrTheLifetimePass()
    {
        VillagePlayer();
        EnterFirstStage();
        csPlayGameController game = csPlayGameController.GetGameController();
        game.ButtonActionAutoBattle();
        csPopupAutoBattleController popup = Live<csPopupAutoBattleController>();
        popup.ButtonActionPenaltyInappBuy();
        Assert.Equal(string.Empty, csPlayerSecure.GetInstance().GetString("LifeTime_Buy_State"));
        popup.ButtonActionOk();
        EngineLoop.Step();
        Assert.Equal("Y", csPlayerSecure.GetInstance().GetString("Normal_Auto_Battle"));
        game.ButtonActionAutoBattle();
        Assert.Equal("N", csPlayerSecure.GetInstance().GetString("Normal_Auto_Battle"));
        StoreStandIn.pays = true;
        try
        {
            game.ButtonActionAutoBattle();
            Live<csPopupAutoBattleController>().ButtonActionPenaltyInappBuy();
        }
        finally
        {
            StoreStandIn.pays = false;
        }
        Assert.Equal("Y", csPlayerSecure.GetInstance().GetString("LifeTime_Buy_State"));
        Live<csPopupAutoBattleController>().ButtonActionClose(false);
        EngineLoop.Step();
        game.ButtonActionAutoBattle();
        Assert.Null(Live<csPopupAutoBattleController>());
        Assert.Equal("Y", csPlayerSecure.GetInstance().GetString("Normal_Auto_Battle"));
        Assert.True(game.mBuffObject2.activeSelf);
        Assert.Empty(EngineLoop.Exceptions);
    }

    /// <summary>In auto battle the main hero casts its learned skill (Skill_01: 5 s effect, 10 s cool-down); it
    /// cannot cast it again until both have run out.</summary>
    [Fact]
    public void ASkillIsCastAgainOnlyAfterItsCoolDown()
    {
        VillagePlayer();
        csHeroInfoManager.AddValueHeroInfo("Hero_56", "askill1_Info", 1);
        csHeroInfoManager.AddValueHeroInfo("Hero_56", "str", 600);
        csHeroInfoManager.AddValueHeroInfo("Hero_56", "con", 600);
        EnterFirstStage();
        Assert.True(EngineLoop.RunUntil(() => csPlayerController.GetInstance().mMainMemeberController != null, 10f));
        csSkillCoolTimeController skills = csPlayerController.GetInstance().mMainMemeberController.mSkillController;
        csSkillCoolTimeController.SkillStateInfoItem skill = skills.mEnableSkillList["Skill_01"];
        List<float> casts = new List<float>();
        bool wasActive = false;
        for (float t = 0f; t < 60f && casts.Count < 3; t += 0.05f)
        {
            EngineLoop.Step(0.05f);
            if (skill.mIsDuration && !wasActive)
            {
                casts.Add(Time.time);
                Assert.False(skills.IsEnableSkill("Skill_01"));
            }
            wasActive = skill.mIsDuration;
        }
        Assert.True(casts.Count >= 2);
        Assert.True(casts[1] - casts[0] >= 15f - 0.1f);
        Assert.Empty(EngineLoop.Exceptions);
    }

    /// <summary>The thunder skill (Skill_21) strikes every enemy on the field, not only the one it flashes on.</summary>
    [Fact]
    public void AThunderStrikeHitsEveryEnemyOnTheField()
    {
        VillagePlayer();
        EnterFirstStage();
        List<GameObject> monsters = csMonsterFactoryController.GetMonsterFactoryController().GetMonsterList();
        Assert.True(EngineLoop.RunUntil(() => monsters.Count >= 3, 60f, 0.05f));
        List<GameObject> struck = new List<GameObject>(monsters);
        List<BigInteger> before = struck.ConvertAll(m => m.GetComponent<csHPBase>().mCurrentHp);
        csPlayerController.GetInstance().mMainMemeberController.Action_Skill_21();
        for (int i = 0; i < struck.Count; i++)
        {
            Assert.True(struck[i].GetComponent<csHPBase>().mCurrentHp < before[i]);
        }
        Assert.Empty(EngineLoop.Exceptions);
    }

    /// <summary>Past stage 25 each boss of a two-boss column gets the loop bonus once: at stage 27 (row
    /// map_001_2, boss_lv 4, plus map_001_25's 27) both bosses of the wave come at level 31.</summary>
    [Fact]
    public void BothBossesOfALoopedStageComeAtTheSameLevel()
    {
        VillagePlayer();
        csPlayerSecure.GetInstance().SetString("MAX_STAGE_LEVEL_1", "27");
        EnterFirstStage();
        csStageController.GetInstance().CheckSpreadDefaultMode_Boss();
        EngineLoop.Run(1.5f);
        List<string> spawned = csMonsterFactoryController.GetMonsterFactoryController().GetMonsterList()
            .FindAll(m => m.GetComponent<csMonsterBase>().GetMonsterType() == csMonsterBase.MonsterType.MonsterType_Boss)
            .ConvertAll(m => m.GetComponent<csHPBase>().mMaxHp.ToString());
        Dictionary<string, Dictionary<string, string>> table = csTableManager.GetInstance().GetTableDataDic(csTableManager.TABLEKEY.TABLEKEY_Monster);
        List<string> expected = new List<string> { "MonsterBoss01", "MonsterBoss02" }.ConvertAll(key => (int.Parse(table[key]["hp"]) + int.Parse(table[key]["hp_inc"]) * 30).ToString());
        expected.Sort();
        spawned.Sort();
        Assert.Equal(expected, spawned);
        Assert.Empty(EngineLoop.Exceptions);
    }

    /// <summary>A party hero who falls in a normal stage is brought back from its party card for 2 gems, at
    /// full HP; without the gems the revive is refused.</summary>
    [Fact]
    public void AFallenPartyHeroIsRevivedForGems()
    {
        VillagePlayer();
        csHeroInfoManager.AddHeroCount("Hero_01");
        csHeroInfoManager.SetKeyPartyHeroSlot(csHeroInfoManager.GetCurrentSelectTeam(), 0, "Hero_01");
        csCashItemInfoManager.GetInstance().SetItemCountCash(csCashItemInfoManager.CashStateType.CashStateType_GEM, 0L);
        EnterFirstStage();
        csUIInGamePartyInfo card = csPlayGameController.GetGameController().mInGameInfo.mPartyContainer[0];
        Assert.True(EngineLoop.RunUntil(() => card.mHeroContoller != null && card.mHeroContoller.IsDIE(), 120f, 0.05f));
        Assert.True(card.mDieBaseObject.activeSelf);
        card.ButtonActionRevive();
        Assert.Equal(LO.UILabelString("Text999"), ((csPopupSystem)EngineLoop.ActiveBehaviours().FindLast(m => m is csPopupSystem)).mText.text);
        csCashItemInfoManager.GetInstance().SetItemCountCash(csCashItemInfoManager.CashStateType.CashStateType_GEM, 5L);
        card.ButtonActionRevive();
        Live<csPopupNoticeCash>().ButtonActionOk();
        Assert.False(card.mHeroContoller.IsDIE());
        Assert.Equal(card.mHeroContoller.mMaxHp, card.mHeroContoller.mCurrentHp);
        Assert.Equal(3, csCashItemInfoManager.GetInstance().GetItemCountCashInt(csCashItemInfoManager.CashStateType.CashStateType_GEM));
        Assert.Empty(EngineLoop.Exceptions);
    }

    /// <summary>The joystick's auto button hands the hero to the player and back (refused while auto battle is
    /// on); the skill button casts the learned skill, and a second tap while it runs changes nothing.</summary>
    [Fact]
    public void TheAutoAndSkillButtonsDriveTheMainHero()
    {
        VillagePlayer();
        csHeroInfoManager.AddValueHeroInfo("Hero_56", "askill1_Info", 1);
        EnterFirstStage();
        Assert.True(EngineLoop.RunUntil(() => csPlayerController.GetInstance().mMainMemeberController != null, 10f));
        csNewCharacterController hero = csPlayerController.GetInstance().mMainMemeberController;
        csUIJoystickController joystick = csPlayerController.GetInstance().mJoystickController;
        Assert.True(hero.IsCharAUTO());
        joystick.ButtonActionAuto();
        Assert.False(hero.IsCharAUTO());
        csSkillCoolTimeController.SkillStateInfoItem skill = hero.mSkillController.mEnableSkillList["Skill_01"];
        joystick.mSkillCellContaienr[0].ButtonActionSkill();
        Assert.True(skill.mIsDuration);
        EngineLoop.Run(1f);
        float left = skill.mDurationTime;
        joystick.mSkillCellContaienr[0].ButtonActionSkill();
        Assert.Equal(left, skill.mDurationTime);
        joystick.ButtonActionAuto();
        Assert.True(hero.IsCharAUTO());
        csPlayerSecure.GetInstance().SetString("Normal_Auto_Battle", "Y");
        joystick.ButtonActionAuto();
        Assert.True(hero.IsCharAUTO());
        Assert.Equal(LO.UILabelString("Text1749"), ((csPopupSystem)EngineLoop.ActiveBehaviours().FindLast(m => m is csPopupSystem)).mText.text);
        Assert.Empty(EngineLoop.Exceptions);
    }

    /// <summary>With the lifetime pass (bought, the store paying, from the stage's auto-battle popup) a cleared
    /// stage pays the income plus 50 %.</summary>
    [Fact]
    public void TheLifetimePassRaisesTheStageGold()
    {
        VillagePlayer();
        csHeroInfoManager.AddValueHeroInfo("Hero_56", "str", 600);
        csHeroInfoManager.AddValueHeroInfo("Hero_56", "con", 600);
        EnterFirstStage();
        csPlayGameController.GetGameController().ButtonActionAutoBattle();
        StoreStandIn.pays = true;
        try
        {
            Live<csPopupAutoBattleController>().ButtonActionPenaltyInappBuy();
        }
        finally
        {
            StoreStandIn.pays = false;
        }
        Live<csPopupAutoBattleController>().ButtonActionClose(false);
        Assert.True(EngineLoop.RunUntil(() => csPlayerSecure.GetInstance().GetString("MAX_STAGE_LEVEL_1") == "2", 120f, 0.05f));
        Assert.Equal(75, csCashItemInfoManager.GetInstance().GetItemCountInt("Dungeon_Get_Gold"));
        Assert.Empty(EngineLoop.Exceptions);
    }
    /// <summary>Stage 2 of the first map drops Seed monsters (Monster03) from 70 s on; a Seed's shot flies and
    /// stops on a hero, with no exception.</summary>
    [Fact]
    public void ASeedMonstersShotFliesAndHitsAHero()
    {
        VillagePlayer();
        csHeroInfoManager.AddValueHeroInfo("Hero_56", "con", 600);
        csPlayerSecure.GetInstance().SetString("MAX_STAGE_LEVEL_1", "2");
        EnterFirstStage();
        Assert.Equal("2", csStageController.GetSelectMap()["STAGE"]);
        Assert.True(EngineLoop.RunUntil(() => EngineLoop.ActiveBehaviours().Exists(m => m is csThrowBase seed && seed.name.StartsWith("Skill_SeedBase") && !seed.mIsEnableMove
            && seed.GetInsightTarget().Exists(t => t.GetComponent<csHeroBase>() != null)), 150f, 0.05f));
        Assert.Empty(EngineLoop.Exceptions);
    }
}
