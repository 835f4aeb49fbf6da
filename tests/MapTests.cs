/*
 * Drives the world map popup for a guest standing in the village: resets of stage progress for
 * honor, the timed event box, the choice of stage and mode before a battle, and the treasure box
 * odds. Progress, wait times and unlock flags are written straight into csPlayerSecure. The map is
 * then refreshed or reopened so it reads them, and popups are found among the active behaviours
 * through Live.
 */
using UnityEngine;
using Xunit;

public class MapTests : PlayerTest
{
    /// <summary>
    /// FindLast takes the system message listed last among the active behaviours; the result is
    /// null when none is up.
    /// </summary>
    static string NewestSystemMessage()
    {
        csPopupSystem newest = (csPopupSystem)EngineLoop.ActiveBehaviours().FindLast(m => m is csPopupSystem);
        return newest == null ? null : newest.mText.text;
    }

    /// <summary>The map reset trades stage progress for honor: 11 stages past the start give 11 + a 50 bonus;
    /// with no progress the reset is refused. The gem reset pays double for 60 gems.</summary>
    [Fact]
    public void AMapResetTradesStagesForHonor()
    {
        VillagePlayer();
        csPopupController.GetPopupController().ShowMapPopup();
        csPopupMapController map = Live<csPopupMapController>();
        // MAX_STAGE_LEVEL_1 is still at its start, so there is nothing to trade and the reset is
        // refused with Text960.
        map.ButtonActionMapReset();
        Assert.Equal(LO.UILabelString("Text960"), NewestSystemMessage());
        // Stage 12 on the first map puts 11 stages past the start. RefreshWorldMap makes the popup
        // read the new value.
        csPlayerSecure.GetInstance().SetString("MAX_STAGE_LEVEL_1", "12");
        map.RefreshWorldMap();
        long honor = Count(csCashItemInfoManager.CashStateType.CashStateType_HONOR);
        map.ButtonActionMapReset();
        // 11 stages plus the 50 bonus give 61 honor, and progress goes back to stage 1.
        Assert.Equal(honor + 61, Count(csCashItemInfoManager.CashStateType.CashStateType_HONOR));
        Assert.Equal("1", csPlayerSecure.GetInstance().GetString("MAX_STAGE_LEVEL_1"));
        // Progress is restored, so the gem reset has the same 11 stages to pay for.
        csPlayerSecure.GetInstance().SetString("MAX_STAGE_LEVEL_1", "12");
        map.RefreshWorldMap();
        // Exactly 60 paid gems and no free gems, so the reset can only be paid from the paid gems
        // and must use all of them.
        csCashItemInfoManager.GetInstance().SetItemCountCash(csCashItemInfoManager.CashStateType.CashStateType_GEM, 60L);
        csCashItemInfoManager.GetInstance().SetItemCountCash(csCashItemInfoManager.CashStateType.CashStateType_GEMFREE, 0L);
        map.ButtonActionGemReset();
        // The gem reset asks for confirmation in csPopupNoticeCash before it pays.
        Live<csPopupNoticeCash>().ButtonActionOk();
        // The gem reset pays double: 2 × 61 = 122 honor on top of the first reset.
        Assert.Equal(honor + 61 + 122, Count(csCashItemInfoManager.CashStateType.CashStateType_HONOR));
        Assert.Equal(0, Count(csCashItemInfoManager.CashStateType.CashStateType_GEM));
        Assert.Empty(EngineLoop.Exceptions);
    }

    /// <summary>The world-map event box opens 10 minutes after the last one; taking it pays one of free gems,
    /// honor, gold or a stat item, counts it and closes the box until the next wait.</summary>
    [Fact]
    public void TheWorldMapEventBoxPaysOnceItsWaitIsOver()
    {
        VillagePlayer();
        // Setting the last box time to now leaves the full wait ahead, so the button is hidden
        // when the map opens.
        int now = csTimerCheckedUtill.GetInstance().GetTime();
        csPlayerSecure.GetInstance().SetString("WorldMap_Event_Box_ServerTime", now.ToString());
        csPlayerSecure.GetInstance().SetString("WorldMap_Event_Get_Index", "0");
        csPopupController.GetPopupController().ShowMapPopup();
        csPopupMapController map = Live<csPopupMapController>();
        Assert.False(map.mEventBoxButton.activeSelf);
        // Moving the last box time back 600 seconds, ten minutes, ends the wait;
        // RefreshEventBoxTimeSetting reads it again.
        csPlayerSecure.GetInstance().SetString("WorldMap_Event_Box_ServerTime", (now - 600).ToString());
        map.RefreshEventBoxTimeSetting();
        Assert.True(map.mEventBoxButton.activeSelf);
        // The reward is one of four currencies, so their sum is compared: a payout in any of them
        // raises it.
        long before = Count(csCashItemInfoManager.CashStateType.CashStateType_GEMFREE) + Count(csCashItemInfoManager.CashStateType.CashStateType_HONOR)
            + Count(csCashItemInfoManager.CashStateType.CashStateType_GOLD) + Count(csCashItemInfoManager.CashStateType.CashStateType_STAT_S);
        map.ButtonActionEventGetItem();
        long after = Count(csCashItemInfoManager.CashStateType.CashStateType_GEMFREE) + Count(csCashItemInfoManager.CashStateType.CashStateType_HONOR)
            + Count(csCashItemInfoManager.CashStateType.CashStateType_GOLD) + Count(csCashItemInfoManager.CashStateType.CashStateType_STAT_S);
        Assert.True(after > before);
        // The get index counts the boxes taken, here from 0 to 1.
        Assert.Equal("1", csPlayerSecure.GetInstance().GetString("WorldMap_Event_Get_Index"));
        Assert.False(map.mEventBoxButton.activeSelf);
        Assert.NotNull(Live<csPopupItemReceive>());
        Assert.Empty(EngineLoop.Exceptions);
    }

    /// <summary>The map info steps through the unlocked stages only; hard mode stays locked until the next map
    /// is open; the chosen stage and mode are what the battle scene loads.</summary>
    [Fact]
    public void TheStageAndModeChosenOnTheMapAreEntered()
    {
        VillagePlayer();
        // Stages 1 to 3 of the first map are unlocked.
        csPlayerSecure.GetInstance().SetString("MAX_STAGE_LEVEL_1", "3");
        csPopupController.GetPopupController().ShowMapPopup();
        Live<csPopupMapController>().ButtonActionSelectMap(0);
        csPopupMapInfo info = Live<csPopupMapInfo>();
        // After Next the label reads stage 3, the highest unlocked stage.
        info.ButtonActionNextStage();
        Assert.Equal(LO.UILabelString("Text1380").Replace("[VALUE]", "3"), info.mCurrentStageText.text);
        // Three Prev taps from 3 pass through 2 and 1, and the last one stays at 1.
        info.ButtonActionPrevStage();
        info.ButtonActionPrevStage();
        info.ButtonActionPrevStage();
        Assert.Equal(LO.UILabelString("Text1380").Replace("[VALUE]", "1"), info.mCurrentStageText.text);
        // Back to stage 2, which is the stage entered below.
        info.ButtonActionNextStage();
        // Hard mode is locked while the next map is closed, so the toggle leaves Text736 on the
        // mode label.
        info.ButtonActionStageMode();
        Assert.Equal(LO.UILabelString("Text736"), info.mModeText.text);
        // Opening map 2 and setting its open-effect flag unlocks hard mode here, so the next
        // toggle shows Text737.
        csPlayerSecure.GetInstance().SetString("MAX_MAP_LEVEL", "2");
        csPlayerSecure.GetInstance().SetString("MapOpenEffectState_2", "Y");
        info.ButtonActionStageMode();
        Assert.Equal(LO.UILabelString("Text737"), info.mModeText.text);
        info.ButtonActionEnterDungeon();
        // The chosen mode and stage are stored in the select map that the battle scene reads.
        Assert.Equal("HARD", csStageController.GetSelectMap()["MODE"]);
        Assert.Equal("2", csStageController.GetSelectMap()["STAGE"]);
        Assert.True(Reached("ScenePlayGame"));
        // Lets the play scene run for three seconds before the stored dungeon state is checked.
        EngineLoop.Run(3f);
        Assert.Equal("Normal", csPlayerSecure.GetInstance().GetString("CurrentDungeonState"));
        Assert.Empty(EngineLoop.Exceptions);
    }

    /// <summary>The box odds of stage 1 of the first map: normal mode 6 % ruby, 4 % equipment, 0.5 % stat and
    /// the rest plain; hard mode 8 %, 8 %, 1 %.</summary>
    [Fact]
    public void TheMapShowsTheTreasureBoxOdds()
    {
        VillagePlayer();
        csPopupController.GetPopupController().ShowMapPopup();
        csPopupMapController map = Live<csPopupMapController>();
        map.ButtonActionSelectMap(0);
        Live<csPopupMapInfo>().ButtonActionBoxInfo();
        // mMapInfoObj is the box info panel that the popup fills.
        csPopupMapBoxInfo odds = map.mMapInfoObj;
        // The labels use the current culture's N2 format, so the expected strings are built the
        // same way instead of written out.
        Assert.Equal(6f.ToString("N2") + "%", odds.mRubyBoxNor.text);
        Assert.Equal(4f.ToString("N2") + "%", odds.mEquipBoxNor.text);
        Assert.Equal(0.5f.ToString("N2") + "%", odds.mStatBoxNor.text);
        // Plain boxes take the rest in normal mode: 100 − 6 − 4 − 0.5 = 89.5.
        Assert.Equal(89.5f.ToString("N2") + "%", odds.mNorBoxNor.text);
        Assert.Equal(8f.ToString("N2") + "%", odds.mRubyBoxHard.text);
        // Hard mode leaves 100 − 8 − 8 − 1 = 83 for plain boxes.
        Assert.Equal(83f.ToString("N2") + "%", odds.mNorBoxHard.text);
        Assert.Empty(EngineLoop.Exceptions);
    }
}
