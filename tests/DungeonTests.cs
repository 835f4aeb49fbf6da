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
        wanted.Listener("RightEnd");
        Assert.True(EngineLoop.RunUntil(() => wanted.mCharObj.transform.position == wanted.mTotalList[57].mPos.position, 10f));
        EngineLoop.Step();
        Assert.Equal("Left", wanted.mCharAnim.lastTrigger);
        Assert.Empty(EngineLoop.Exceptions);
    }

    /// <summary>A strong hero enters the first wanted hunt from its info popup, kills every monster before the
    /// two-minute limit and collects the hunt's reward.</summary>
    [Fact]
    public void AWantedHuntIsClearedAndPaysItsReward()
    {
        VillagePlayer(5);
        csHeroInfoManager.AddValueHeroInfo("Hero_56", "str", 600);
        csHeroInfoManager.AddValueHeroInfo("Hero_56", "con", 600);
        csPopupController.GetPopupController().ShowDungeonSelectPopup();
        Live<csPopupDungeonSelect>().ButtonActionSelectDungeon("Wanted");
        csPopupWantedController wanted = Live<csPopupWantedController>();
        wanted.ButtonActionWantedInfoPopup(0);
        wanted.mInpoPopup.ButtonActionEnter();
        Assert.True(Reached("ScenePlayGame"));
        Assert.True(EngineLoop.RunUntil(() => Live<csPopupWantedRewardController>() != null, 130f, 0.05f));
        csPopupWantedRewardController reward = Live<csPopupWantedRewardController>();
        Assert.Equal("Y", csPlayerSecure.GetInstance().GetString("wanted_01_Clear_State"));
        Assert.Equal("1_", csPlayerSecure.GetInstance().GetString("Wanted_Clear_Index"));
        reward.ButtonActionNext();
        Assert.Equal(55, csCashItemInfoManager.GetInstance().GetItemCountCashInt(csCashItemInfoManager.CashStateType.CashStateType_INCOME));
        reward.ButtonActionNext();
        EngineLoop.Run(5f);
        reward.ButtonActionHome();
        Assert.True(Reached("SceneVillage"));
        Assert.NotEqual("0", csHeroInfoManager.GetHeroInfoValue("Hero_56", "EXP"));
        Assert.Empty(EngineLoop.Exceptions);
    }
}
