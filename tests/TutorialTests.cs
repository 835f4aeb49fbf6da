using UnityEngine;
using UnityEngine.UI;
using Xunit;
using State = csTutorialManager.EnableTutoralState;

public class TutorialTests : PlayerTest
{
    /// <summary>A guest past the battle tutorial at main-hero level _level, with the level tutorials before _next seen.</summary>
    void PlayerBefore(State _next, int _level)
    {
        NewPlayer();
        csPlayerSecure.GetInstance().SetString("GetStoryModeType", "DONE");
        csHeroInfoManager.AddValueHeroInfo("Hero_56", "LEV", _level - 1);
        for (State state = State.EnableTutoralState_Default; state < _next; state++)
        {
            csTutorialManager.SetTutorialDone(state);
        }
    }

    /// <summary>Reads every helper message (a tap each) until the helper popup closes.</summary>
    static void ReadHelper()
    {
        Assert.True(EngineLoop.RunUntil(() => Live<csPopupHelperMessage>() != null, 5f));
        for (int i = 0; i < 10 && Live<csPopupHelperMessage>() != null; i++)
        {
            csPopupHelperMessage helper = Live<csPopupHelperMessage>();
            InFrame(helper.MessageButtonAction);
            EngineLoop.Run(0.1f);
        }
        Assert.Null(Live<csPopupHelperMessage>());
    }

    /// <summary>A tap, handled inside a frame as the event system handles it (what it destroys goes at that frame's end).</summary>
    static void InFrame(System.Action _tap)
    {
        GameObject input = new GameObject("Input");
        input.AddComponent<Tapper>().mTap = _tap;
        EngineLoop.Step();
        Object.Destroy(input);
    }

    class Tapper : MonoBehaviour
    {
        public System.Action mTap;

        void Update()
        {
            System.Action tap = mTap;
            mTap = null;
            if (tap != null)
            {
                tap();
            }
        }
    }

    /// <summary>Taps the highlighted copy.</summary>
    static void Tap(GameObject _highlight)
    {
        InFrame(_highlight.GetComponent<Button>().onClick.Invoke);
        EngineLoop.Run(0.1f);
    }

    /// <summary>At level 10 the village gives the first miner, shows it and points at the mine; the mine's
    /// tutorial walks the slot, the miner list and the gold box, then returns to the village.</summary>
    [Fact]
    public void TheLevelTenTutorialLeadsThroughTheMineAndBack()
    {
        PlayerBefore(State.EnableTutoralState_Lev10, 10);
        LoadScene("SceneVillage");
        Assert.Equal("Y", csPlayerSecure.GetInstance().GetString("IsPlayingTuto_Mine"));
        ReadHelper();
        Assert.Equal("Y", csPlayerSecure.GetInstance().GetString("Tutorial_Item_Used_1"));
        Assert.Equal(State.EnableTutoralState_Nothing, csTutorialManager.CheckTutorialState());
        csPopupMinerInfo miner = Live<csPopupMinerInfo>();
        Tap(miner.mTutoEventObject_1);
        ReadHelper();
        csTutorialVillage village = Live<csTutorialVillage>();
        Assert.True(Program.Tap("press", "mTutoBtnMine"));
        Assert.True(Reached("SceneMine"));
        csTutorialMine mine = Live<csTutorialMine>();
        ReadHelper();
        Tap(mine.mCurrentObject);
        ReadHelper();
        Assert.NotNull(Live<csPopupMinerList>());
        Tap(mine.mCurrentObject);
        Tap(mine.mCurrentObject);
        ReadHelper();
        Tap(mine.mCurrentObject);
        ReadHelper();
        Assert.True(Reached("SceneVillage"));
        Assert.Equal("N", csPlayerSecure.GetInstance().GetString("IsPlayingTuto_Mine"));
        Assert.Empty(EngineLoop.Exceptions);
    }

    /// <summary>The first visit to the village: the tutorial points at the recruit button, whose popup gives
    /// the first recruit free, then marks the first tutorial seen and mutes the village buttons while it
    /// points at the team list.</summary>
    [Fact]
    public void TheFirstVillageVisitRecruitsAHero()
    {
        PlayerBefore(State.EnableTutoralState_Default, 1);
        LoadScene("SceneVillage");
        csTutorialVillage village = Live<csTutorialVillage>();
        ReadHelper();
        Tap(village.mCurrentObject);
        ReadHelper();
        Assert.NotNull(Live<csPopupHeroPickController>());
        Tap(village.mCurrentObject);
        Tap(village.mCurrentObject);
        Assert.Contains("Hero_21", csHeroInfoManager.GetEnableHeroKeyList(false));
        Tap(village.mCurrentObject);
        Assert.Equal(State.EnableTutoralState_Nothing, csTutorialManager.GetCurrentTutoState());
        Assert.Equal("Y", csPlayerSecure.GetInstance().GetString("MuteVillageBtn_Moment"));
        ReadHelper();
        Tap(village.mCurrentObject);
        Assert.NotNull(Live<csPopupHeroSettingController>());
        Assert.Empty(EngineLoop.Exceptions);
    }

    /// <summary>The end of the first visit's tutorial: from the battle button to the world map, whose parts it
    /// explains step by step, then it unmutes the village and reloads it.</summary>
    [Fact]
    public void TheFirstVisitTutorialEndsOnTheWorldMap()
    {
        PlayerBefore(State.EnableTutoralState_Lev3, 1);
        csPlayerSecure.GetInstance().SetString("MuteVillageBtn_Moment", "Y");
        LoadScene("SceneVillage");
        csTutorialVillage village = Live<csTutorialVillage>();
        village.StartTuto_WorldMap();
        ReadHelper();
        Assert.True(village.mTutoBtnBattle.activeSelf);
        village.ButtonActionBattle();
        ReadHelper();
        village.ButtonActionDungeon();
        ReadHelper();
        Assert.NotNull(Live<csPopupMapController>());
        village.ButtonTutoAction();
        ReadHelper();
        Tap(village.mCurrentObject);
        ReadHelper();
        village.ButtonTutoAction();
        ReadHelper();
        village.ButtonTutoAction();
        ReadHelper();
        village.ButtonTutoAction();
        ReadHelper();
        Tap(village.mCurrentObject);
        Assert.Equal("N", csPlayerSecure.GetInstance().GetString("MuteVillageBtn_Moment"));
        Assert.Null(Live<csPopupMapController>());
        Assert.True(EngineLoop.RunUntil(() => Live<csTutorialVillage>() != village, 3f));
        Assert.Empty(EngineLoop.Exceptions);
    }

    /// <summary>At level 5 the king's button opens the lab, where the tutorial raises the first lab item and
    /// then the income item by a level each for free.</summary>
    [Fact]
    public void TheLevelFiveTutorialRaisesTwoLabItems()
    {
        PlayerBefore(State.EnableTutoralState_Lev5, 5);
        LoadScene("SceneVillage");
        csTutorialVillage village = Live<csTutorialVillage>();
        ReadHelper();
        Assert.True(village.mTutoBtnKing.activeSelf);
        int first = csLabManager.GetLabItemLev("lab_item_01"), income = csLabManager.GetLabItemLev("lab_item_15");
        village.ButtonActionKing();
        ReadHelper();
        EngineLoop.Step();
        Tap(village.mCurrentObject.GetComponent<csPopupLabList>().mBtnObject);
        Assert.Equal(first + 1, csLabManager.GetLabItemLev("lab_item_01"));
        ReadHelper();
        Tap(village.mCurrentObject);
        ReadHelper();
        EngineLoop.Step();
        Tap(village.mCurrentObject.GetComponent<csPopupLabList>().mBtnObject);
        Assert.Equal(income + 1, csLabManager.GetLabItemLev("lab_item_15"));
        ReadHelper();
        Assert.Equal(State.EnableTutoralState_Nothing, csTutorialManager.GetCurrentTutoState());
        Assert.True(EngineLoop.RunUntil(() => Live<csTutorialVillage>() != village, 3f));
        Assert.Empty(EngineLoop.Exceptions);
    }

    /// <summary>At level 8 the battle button leads to the boss mode, whose popup the tutorial explains.</summary>
    [Fact]
    public void TheLevelEightTutorialOpensTheBossMode()
    {
        PlayerBefore(State.EnableTutoralState_Lev8, 8);
        LoadScene("SceneVillage");
        csTutorialVillage village = Live<csTutorialVillage>();
        ReadHelper();
        village.ButtonActionBattle();
        Assert.True(village.mTutoBtnBossMode.activeSelf);
        village.ButtonActionBossMode();
        ReadHelper();
        Assert.NotNull(Live<csPopupBossController>());
        village.ButtonTutoAction();
        ReadHelper();
        village.ButtonTutoAction();
        ReadHelper();
        Tap(village.mCurrentObject);
        Assert.Equal("Y", csPlayerSecure.GetInstance().GetString("EnableTutoralState_Lev8"));
        Assert.True(EngineLoop.RunUntil(() => Live<csTutorialVillage>() != village, 3f));
        Assert.Empty(EngineLoop.Exceptions);
    }

    /// <summary>At level 3 the battle button leads to the wanted dungeon, whose map the tutorial explains.</summary>
    [Fact]
    public void TheLevelThreeTutorialOpensTheWantedMap()
    {
        PlayerBefore(State.EnableTutoralState_Lev3, 3);
        LoadScene("SceneVillage");
        csTutorialVillage village = Live<csTutorialVillage>();
        Assert.False(village.mTutoBtnWannted.activeSelf);
        ReadHelper();
        Assert.True(Program.Tap("press", "mTutoBtnBattle"));
        Assert.True(Program.Tap("press", "mTutoBtnWannted"));
        ReadHelper();
        Assert.NotNull(Live<csPopupWantedController>());
        village.ButtonTutoAction();
        ReadHelper();
        village.ButtonTutoAction();
        ReadHelper();
        Tap(village.mCurrentObject);
        ReadHelper();
        village.ButtonTutoAction();
        ReadHelper();
        village.ButtonTutoAction();
        ReadHelper();
        Assert.Equal("Y", csPlayerSecure.GetInstance().GetString("EnableTutoralState_Lev3"));
        Assert.Null(Live<csPopupWantedController>());
        Assert.True(EngineLoop.RunUntil(() => Live<csTutorialVillage>() != village, 3f));
        Assert.False(Program.Tap("press", "mTutoBtnBattle"));
        Assert.Empty(EngineLoop.Exceptions);
    }

    /// <summary>The story scene marks the story seen, runs the king's conversation and goes on to the village.</summary>
    [Fact]
    public void TheStoryConversationLeadsToTheVillage()
    {
        NewPlayer();
        LoadScene("SceneStory");
        Assert.Equal("DONE", csPlayerSecure.GetInstance().GetString("GetStoryModeType"));
        Assert.True(EngineLoop.RunUntil(() => Live<csPopupStoryConversation>() != null, 3f));
        for (int i = 0; i < 12 && Live<csPopupStoryConversation>() != null; i++)
        {
            Live<csPopupStoryConversation>().MessageButtonAction();
            EngineLoop.Run(0.1f);
        }
        Assert.True(Reached("SceneVillage"));
        Assert.Empty(EngineLoop.Exceptions);
    }
}
