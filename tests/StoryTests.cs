/*
 * Plays the first-session story through the engine loop: a new guest taps through the prologue,
 * clears the tutorial battle with the on-screen joystick, reads the king's conversation and
 * arrives in the village; the order of the level tutorials is checked too. ReadHelper and Hold are
 * the shared steps, each driving the loop until a popup closes or a condition holds and each
 * failing the test on timeout. Each step of the battle is checked against the tutorial's
 * mWaitTutoState, so the taps must come in the order the tutorial expects.
 */
using System;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class StoryTests : PlayerTest
{
    /// <summary>Reads every helper message (a tap each) until the helper popup closes.</summary>
    static void ReadHelper()
    {
        // Waits up to 5 s for a helper message, then taps it with 0.1 s of play between taps; more
        // than 10 messages, or one that never closes, fails the final assertion.
        Assert.True(EngineLoop.RunUntil(() => Live<csPopupHelperMessage>() != null, 5f));
        for (int i = 0; i < 10 && Live<csPopupHelperMessage>() != null; i++)
        {
            Live<csPopupHelperMessage>().MessageButtonAction();
            EngineLoop.Run(0.1f);
        }
        Assert.Null(Live<csPopupHelperMessage>());
    }

    static void Hold(Action _down, Action _up, Func<bool> _until)
    {
        // The release runs only if the condition holds within 10 s; on timeout the assertion
        // throws and the button stays pressed.
        _down();
        Assert.True(EngineLoop.RunUntil(_until, 10f));
        _up();
    }

    /// <summary>Fresh guest login, the prologue's four taps, the tutorial battle (move right and left, jump, the
    /// monster at the box, a hit, a charged sword throw that kills it), the king's conversation, the village.</summary>
    [Fact]
    public void ANewPlayerGoesFromThePrologueThroughTheTutorialBattleToTheVillage()
    {
        NewPlayer();
        EngineLoop.Run(0.1f);
        // Four prologue taps 1.6 s apart, giving the prologue time to move on before the next tap.
        for (int i = 0; i < 4; i++)
        {
            ((csPrologueController)csGameController.GetGameController()).ButtonActionTuto();
            EngineLoop.Run(1.6f);
        }
        Assert.True(EngineLoop.RunUntil(() => SceneManager.GetActiveScene().name == "ScenePlayGame", 5f));
        ReadHelper();
        csTutorialPlayGame tuto = Live<csTutorialPlayGame>();
        csUIJoystickController joystick = csPlayerController.GetInstance().mJoystickController;
        Assert.Equal(csTutorialPlayGame.PlayGameTuto.PlayGameTuto_MoveRightDone, tuto.mWaitTutoState);
        // Holds right until the wait state leaves MoveRightDone, then holds left until the next
        // helper message appears.
        Hold(joystick.ButtonActionRightDown, joystick.ButtonActionRightUp, () => tuto.mWaitTutoState != csTutorialPlayGame.PlayGameTuto.PlayGameTuto_MoveRightDone);
        Hold(joystick.ButtonActionLeftDown, joystick.ButtonActionLeftUp, () => Live<csPopupHelperMessage>() != null);
        ReadHelper();
        Assert.Equal(csTutorialPlayGame.PlayGameTuto.PlayGameTuto_MoveJump, tuto.mWaitTutoState);
        // Two right taps one frame apart; the helper messages after them must leave the tutorial
        // at the monster-at-box step.
        joystick.ButtonActionRightDown(); joystick.ButtonActionRightUp(); EngineLoop.Step(); joystick.ButtonActionRightDown(); joystick.ButtonActionRightUp();
        ReadHelper();
        Assert.Equal(csTutorialPlayGame.PlayGameTuto.PlayGameTuto_MonsterCreateMoveBox, tuto.mWaitTutoState);
        // The monster's step can take up to 20 s before its helper message shows.
        Assert.True(EngineLoop.RunUntil(() => Live<csPopupHelperMessage>() != null, 20f));
        ReadHelper();
        Assert.Equal(csTutorialPlayGame.PlayGameTuto.PlayGameTuto_Attack, tuto.mWaitTutoState);
        GameObject hero = csPlayerController.GetInstance().mMainMemeberController.gameObject;
        GameObject monster = csMonsterFactoryController.GetMonsterFactoryController().mActiveMonsterContainer[0];
        // Walking right stops once the first active monster is less than 1 unit right of the hero,
        // so the single attack that follows lands.
        Hold(joystick.ButtonActionRightDown, joystick.ButtonActionRightUp, () => monster.transform.position.x - hero.transform.position.x < 1f);
        joystick.ButtonActionAttackDown(); joystick.ButtonActionAttackUp();
        ReadHelper();
        Assert.Equal(csTutorialPlayGame.PlayGameTuto.PlayGameTuto_AttackChageKill, tuto.mWaitTutoState);
        // The attack button is held 2.2 s before release to make the charged throw that ends the
        // battle.
        joystick.ButtonActionAttackDown();
        EngineLoop.Run(2.2f);
        joystick.ButtonActionAttackUp();
        ReadHelper();
        Assert.True(EngineLoop.RunUntil(() => SceneManager.GetActiveScene().name == "SceneStory", 5f));
        Assert.True(EngineLoop.RunUntil(() => Live<csPopupStoryConversation>() != null, 3f));
        // Up to 12 taps on the king's conversation, 0.1 s apart; the village scene must then
        // follow within 5 s.
        for (int i = 0; i < 12 && Live<csPopupStoryConversation>() != null; i++)
        {
            Live<csPopupStoryConversation>().MessageButtonAction();
            EngineLoop.Run(0.1f);
        }
        Assert.True(EngineLoop.RunUntil(() => SceneManager.GetActiveScene().name == "SceneVillage", 5f));
        // Three seconds in the village pass before checking that the story is DONE and that
        // Default is the pending tutorial.
        EngineLoop.Run(3f);
        Assert.Equal("DONE", csPlayerSecure.GetInstance().GetString("GetStoryModeType"));
        Assert.Equal(csTutorialManager.EnableTutoralState.EnableTutoralState_Default, csTutorialManager.CheckTutorialState());
        Assert.Empty(EngineLoop.Exceptions);
    }

    /// <summary>The tutorial steps come in order Default, Lev3, Lev5, Lev8, Lev10, each once its total
    /// main-hero level is reached and until it is marked done.</summary>
    [Fact]
    public void TutorialStepsFollowTheHeroLevelInOrder()
    {
        NewPlayer();
        Assert.Equal(csTutorialManager.EnableTutoralState.EnableTutoralState_Default, csTutorialManager.CheckTutorialState());
        csTutorialManager.SetTutorialDone(csTutorialManager.EnableTutoralState.EnableTutoralState_Default);
        Assert.Equal(csTutorialManager.EnableTutoralState.EnableTutoralState_Nothing, csTutorialManager.CheckTutorialState());
        // Adding 8 levels to Hero_56 reaches the Lev3, Lev5 and Lev8 steps but not Lev10, so once
        // Lev8 is marked done nothing is pending.
        csHeroInfoManager.AddValueHeroInfo("Hero_56", "LEV", 8);
        Assert.Equal(csTutorialManager.EnableTutoralState.EnableTutoralState_Lev3, csTutorialManager.CheckTutorialState());
        csTutorialManager.SetTutorialDone(csTutorialManager.EnableTutoralState.EnableTutoralState_Lev3);
        Assert.Equal(csTutorialManager.EnableTutoralState.EnableTutoralState_Lev5, csTutorialManager.CheckTutorialState());
        csTutorialManager.SetTutorialDone(csTutorialManager.EnableTutoralState.EnableTutoralState_Lev5);
        Assert.Equal(csTutorialManager.EnableTutoralState.EnableTutoralState_Lev8, csTutorialManager.CheckTutorialState());
        csTutorialManager.SetTutorialDone(csTutorialManager.EnableTutoralState.EnableTutoralState_Lev8);
        Assert.Equal(csTutorialManager.EnableTutoralState.EnableTutoralState_Nothing, csTutorialManager.CheckTutorialState());
        Assert.Empty(EngineLoop.Exceptions);
    }

    /// <summary>A player still in the first tutorial on the main screen: three taps through the introduction
    /// lead to the story scene while the story is unseen.</summary>
    [Fact]
    public void TheMainScreenTutorialLeadsToTheStory()
    {
        NewPlayer();
        LoadScene("SceneMain");
        // Half a second lets the main scene create its tutorial before it is looked up.
        EngineLoop.Run(0.5f);
        csTutorialMainGame tuto = Live<csTutorialMainGame>();
        tuto.ButtonActionDefault();
        ReadHelper();
        // Each tap moves the wait state on by one introduction step, checked after its helper
        // messages close.
        Assert.Equal(csTutorialMainGame.MainGameTuto.MainGameTuto_Introuduce_1, tuto.mWaitTutoState);
        tuto.ButtonActionDefault();
        ReadHelper();
        Assert.Equal(csTutorialMainGame.MainGameTuto.MainGameTuto_Introuduce_2, tuto.mWaitTutoState);
        tuto.ButtonActionDefault();
        Assert.True(Reached("SceneStory"));
        Assert.Empty(EngineLoop.Exceptions);
    }

}
