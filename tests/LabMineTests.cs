/*
 * Covers lab research rows and the mine's miners, ore points and gold wagon, using popup handlers
 * or typed taps and reading levels back from the lab and miner managers. Most tests enter through
 * EnterVillage. The idle-mining tests instead write the save directly and load scenes, so payouts
 * are worked out on arrival from stored times in the secure store. The wagon cap comes from
 * lab_item_11's value.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;
using T = csCashItemInfoManager.CashStateType;

public class LabMineTests : VillagePlayerTest
{
    [Fact]
    public void LabResearchSpendsTheRowsCurrencyAndRaisesTheFreeGemCap()
    {
        EnterVillage();
        Popups.ShowLabPopup();
        csPopupLabController lab = Popup<csPopupLabController>();
        // 120 gold against the first level's cost leaves 20, so that level costs 100. The second
        // press, with 20 gold left, is refused by a system message and the level stays 1.
        Cash.AddItemCountCash(T.CashStateType_GOLD, 120);
        lab.mListCom[0].ButtonActionLevelUp();
        Assert.Equal(1, csLabManager.GetLabItemLev("lab_item_01"));
        Assert.Equal(20, Count(T.CashStateType_GOLD));
        Assert.Equal("LV 1/10", lab.mListCom[0].mItemLv.text);
        lab.mListCom[0].ButtonActionLevelUp();
        Assert.Equal(LO.UILabelString("Text977"), SystemMessage());
        Assert.Equal(1, csLabManager.GetLabItemLev("lab_item_01"));
        // After switching to tab 1, a typed tap on the button named mBtnObject 3 levels
        // lab_item_10. Its value is compared with the one read before the tap, so the check holds
        // for any starting cap.
        lab.ButtonActionTap(1);
        int cap = int.Parse(csLabManager.GetLabItemValue("lab_item_10"));
        Cash.AddItemCountCash(T.CashStateType_HONOR, 100000);
        Assert.True(Program.Tap("press", "mBtnObject 3"));
        Assert.Equal(1, csLabManager.GetLabItemLev("lab_item_10"));
        Assert.True(int.Parse(csLabManager.GetLabItemValue("lab_item_10")) > cap);
        Assert.Empty(EngineLoop.Exceptions);
    }

    [Fact]
    public void AMinerPlacedFromTheRosterMinesAndLevelsUpWithDuplicates()
    {
        EnterVillage("SceneMine");
        // With three copies, choosing the first roster miner fills miner slot 0 and spawns its
        // object in the mine. Level-up uses 2 copies, leaving 1, and sets the rank to 1. The label
        // reads Lv.2 after 2.1 seconds, and the next level-up with one copy is refused with
        // Text1006.
        csMinerInfoManager.AddMinerCount("miner_01", 3);
        Popups.ShowMinerListPopup();
        csPopupMinerList roster = Popup<csPopupMinerList>();
        roster.ButtonActionSelectMiner(0);
        Assert.Equal("miner_01", csMinerInfoManager.GetKeyFromMinerSlot(0));
        Assert.NotNull(csMineController.GetMineController().GetMinerObj("miner_01"));
        Assert.True(roster.mBottomOnList[0].activeSelf);
        roster.ButtonActionInfo(0);
        csPopupMinerInfo info = Popup<csPopupMinerInfo>();
        info.ButtonActionLvUp();
        Assert.Equal("1", csMinerInfoManager.GetMinerInfoValue("miner_01", "ReinforceLEV"));
        Assert.Equal(1, Cash.GetItemCountInt("miner_01_COUNT"));
        EngineLoop.Run(2.1f);
        Assert.Equal("Lv.2", info.mMinerLv.text);
        info.ButtonActionLvUp();
        Assert.Equal(LO.UILabelString("Text1006"), SystemMessage());
        Assert.Empty(EngineLoop.Exceptions);
    }

    /// <summary>A miner done digging frees its own ore point, though another miner still digs at an earlier one.</summary>
    [Fact]
    public void AMinerDoneDiggingFreesItsOwnOrePoint()
    {
        EnterVillage("SceneMine");
        csMineController mine = csMineController.GetMineController();
        // Each call hands out a different ore point. Once the second point's miner finishes, that
        // point is handed out again while the first stays taken.
        GameObject first = mine.GetMoveTarget();
        GameObject second = mine.GetMoveTarget();
        mine.MoveEnd(second);
        Assert.Same(second, mine.GetMoveTarget());
        Assert.NotSame(first, mine.GetMoveTarget());
        Assert.Empty(EngineLoop.Exceptions);
    }

    [Fact]
    public void IdleMinersFillTheWagonUpToTheCapAndTheMineCollectsIt()
    {
        NewPlayer();
        csMinerInfoManager.AddMinerCount("miner_01", 1);
        csMinerInfoManager.AddValueHeroInfo("miner_01", "ReinforceLEV", 1);
        csMinerInfoManager.SetKeyMinerSlot("0", "miner_01");
        int now = csTimerCheckedUtill.GetInstance().GetTime();
        // Back in the village after three payouts of a level-2 miner (12 gold every 9.5 seconds) were due.
        Secure.SetString("miner_01_Get_Server_Time", (now - 25).ToString());
        LoadScene("SceneVillage");
        Assert.Equal(3 * 12, Count(T.CashStateType_MINE));
        LoadScene("SceneMine");
        csMineController mine = csMineController.GetMineController();
        // An oversized basket amount is clamped to the wagon cap in the MINE count. Collecting
        // moves exactly the cap into gold and empties the wagon. Going home stores a payout time
        // later than the one read at the start.
        mine.mPopupMiner.SetBaketGold(1000000);
        int cap = int.Parse(csLabManager.GetLabItemValue("lab_item_11"));
        Assert.Equal(cap, Count(T.CashStateType_MINE));
        mine.mPopupMiner.ButtonActionGetGold();
        Assert.Equal(cap, Count(T.CashStateType_GOLD));
        Assert.Equal(0, Count(T.CashStateType_MINE));
        mine.ButtonActionHome();
        Assert.True(EngineLoop.RunUntil(() => SceneManager.GetActiveScene().name == "SceneVillage", 2f));
        Assert.True(double.Parse(Secure.GetString("miner_01_Get_Server_Time")) > now);
        Assert.Empty(EngineLoop.Exceptions);
    }

    [Fact]
    public void TheVillageCaveCollectsAFullWagonAndOtherwiseOpensTheMine()
    {
        NewPlayer();
        // A returning player past the tutorial, with no first popups left and a total level of 10.
        foreach (csTutorialManager.EnableTutoralState state in System.Enum.GetValues(typeof(csTutorialManager.EnableTutoralState)))
        {
            csTutorialManager.SetTutorialDone(state);
        }
        Secure.SetString("GetAttendReward", "Y");
        Secure.SetString("Attend_Get_Village_State", "Y");
        csStringUtill.SetPlayerNickName("Keeper");
        csHeroInfoManager.AddValueHeroInfo("Hero_56", "LEV", 9);
        int cap = int.Parse(csLabManager.GetLabItemValue("lab_item_11"));
        // The wagon holds 5 more than the cap. The first cave click pays out only the cap in gold
        // and zeroes the wagon, so the excess is dropped. After 1.1 seconds, a second click with
        // an empty wagon opens the mine scene.
        Cash.SetItemCountCash(T.CashStateType_MINE, cap + 5);
        LoadScene("SceneVillage");
        csVillageGameController village = csVillageGameController.GetVillageContrller();
        village.VillageButtonClick("Cave");
        Assert.Equal(cap, Count(T.CashStateType_GOLD));
        Assert.Equal(0, Count(T.CashStateType_MINE));
        EngineLoop.Run(1.1f);
        village.VillageButtonClick("Cave");
        Assert.True(EngineLoop.RunUntil(() => SceneManager.GetActiveScene().name == "SceneMine", 2f));
        Assert.Empty(EngineLoop.Exceptions);
    }
}
