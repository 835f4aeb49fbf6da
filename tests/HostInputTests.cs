using System;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>The host's typed lines: pressing a shown button, taps on shown objects only, animation events.</summary>
public class HostInputTests : PlayerTest
{
    /// <summary>Plays host/newplayer.txt as the host reads it, its waits in game time.</summary>
    static void PlayNewPlayerScript()
    {
        string dir = AppContext.BaseDirectory;
        while (!File.Exists(Path.Combine(dir, "host", "newplayer.txt")))
        {
            dir = Path.GetDirectoryName(dir);
        }
        foreach (string line in File.ReadAllLines(Path.Combine(dir, "host", "newplayer.txt")))
        {
            string[] words = line.Trim().Split(new[] { ' ' }, 2);
            if (words[0] == "quit")
            {
                break;
            }
            if (words[0] == "wait")
            {
                EngineLoop.Run(float.Parse(words[1], CultureInfo.InvariantCulture));
            }
            else
            {
                Program.Tap(words[0], words.Length > 1 ? words[1] : null);
                EngineLoop.Step();
            }
        }
    }

    /// <summary>The new player's script presses the tutorial's highlighted copies through the first village
    /// visit to its end; a second start with the same save goes from the main screen to the village.</summary>
    [Fact]
    public void TheNewPlayerScriptEndsTheFirstVillageTutorialAndAReturningStartReachesTheVillage()
    {
        StartServer();
        LoadScene(SceneLayout.FirstScene);
        PlayNewPlayerScript();
        Assert.Equal("Hero_21", csHeroInfoManager.GetKeyFromPartyHeroSlot(0, 0));
        Assert.NotEqual(csTutorialManager.EnableTutoralState.EnableTutoralState_Default, csTutorialManager.CheckTutorialState());
        Assert.Equal("N", csPlayerSecure.GetInstance().GetString("MuteVillageBtn_Moment"));
        Assert.Empty(EngineLoop.Exceptions);

        EngineLoop.Reset();
        LoadScene(SceneLayout.FirstScene);
        EngineLoop.Run(3f);
        Assert.True(Program.Tap("ButtonActionStart", null));
        Assert.True(Reached("SceneMain", 10f));
        Assert.True(Program.Tap("ButtonActionSelectChar", null));
        Assert.True(Reached("SceneVillage"));
        Assert.Empty(EngineLoop.Exceptions);
    }

    /// <summary>The hero info's item-change window starts hidden, so a stray confirm does not reach it; nor does the window hold a popup controller of its own.</summary>
    [Fact]
    public void ATapDoesNotReachAHiddenWindow()
    {
        VillagePlayer();
        csPopupController.GetPopupController().ShowHeroInfoPopup("Hero_56", true, false);
        EngineLoop.Run(0.5f);
        Assert.False(EngineLoop.ActiveBehaviours().Exists(m => m is csPopupHeroItemChange));
        Program.Tap("ButtonActionOk", null);
        // A popup controller's handler typed over an open window reaches the scene's controller.
        Assert.True(Program.Tap("ShowEventPopup", null));
        Assert.NotNull(csPopupController.GetPopupController().mCurrentPopup.GetComponent<csPopupEventController>());
        Assert.Empty(EngineLoop.Exceptions);
    }

    /// <summary>The lab's tutorial row is its list's first row, so a level-up tap reaches no row without an item.</summary>
    [Fact]
    public void TheLabShowsOnlyItsListsRows()
    {
        VillagePlayer();
        Assert.True(Program.Tap("ShowLabPopup", null));
        EngineLoop.Run(0.5f);
        csPopupLabController lab = csPopupController.GetPopupController().mCurrentPopup.GetComponent<csPopupLabController>();
        Assert.All(EngineLoop.ActiveBehaviours().OfType<csPopupLabList>(), row => Assert.Contains(row, lab.mListCom));
        Assert.Empty(EngineLoop.Exceptions);
    }

    /// <summary>The reward popup's village button sets the "Return" trigger, whose clip ends in GoToVillage.</summary>
    [Fact]
    public void TheRewardPopupsVillageButtonLeavesTheStage()
    {
        VillagePlayer();
        csVillageGameController.GetVillageContrller().ButtonActionBattle();
        EngineLoop.Run(0.5f);
        Live<csPopupMapController>().ButtonActionSelectMap(0);
        EngineLoop.Run(0.5f);
        Live<csPopupMapInfo>().ButtonActionEnterDungeon();
        Assert.True(Reached("ScenePlayGame"));
        csPlayGameController.GetGameController().ButtonAction_Main();
        EngineLoop.Run(0.2f);
        Assert.True(Program.Tap("ButtonActionGoToVillage", null));
        Assert.True(Reached("SceneVillage"));
        Assert.Empty(EngineLoop.Exceptions);
    }
}
