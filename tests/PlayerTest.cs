using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

/// <summary>Tests that start from a guest account made through the login scene.</summary>
public abstract class PlayerTest : GameTest
{
    protected static T Live<T>() where T : MonoBehaviour
    {
        return (T)EngineLoop.ActiveBehaviours().Find(m => m is T);
    }

    protected static bool Reached(string _scene, float _seconds = 5f)
    {
        return EngineLoop.RunUntil(() => SceneManager.GetActiveScene().name == _scene, _seconds);
    }

    /// <summary>A fresh guest login, left standing at the prologue.</summary>
    protected void NewPlayer()
    {
        UnityEngine.Random.InitState(7);
        StartServer();
        LoadScene("SceneIntro");
        csLoginGameController.GetLoginController().ButtonActoinLoginGuest();
        Assert.True(Reached("ScenePrologue", 10f));
    }

    /// <summary>A guest past the first tutorial (and, when _level is given, at that main-hero level with
    /// every level tutorial seen), standing in the village.</summary>
    protected void VillagePlayer(int _level = 1)
    {
        NewPlayer();
        csPlayerSecure.GetInstance().SetString("GetStoryModeType", "DONE");
        csTutorialManager.SetTutorialDone(csTutorialManager.EnableTutoralState.EnableTutoralState_Default);
        if (_level > 1)
        {
            csHeroInfoManager.AddValueHeroInfo("Hero_56", "LEV", _level - 1);
            csTutorialManager.SetTutorialDone(csTutorialManager.EnableTutoralState.EnableTutoralState_Lev3);
            csTutorialManager.SetTutorialDone(csTutorialManager.EnableTutoralState.EnableTutoralState_Lev5);
            csTutorialManager.SetTutorialDone(csTutorialManager.EnableTutoralState.EnableTutoralState_Lev8);
            csTutorialManager.SetTutorialDone(csTutorialManager.EnableTutoralState.EnableTutoralState_Lev10);
        }
        LoadScene("SceneVillage");
        EngineLoop.Run(0.5f);
    }

    /// <summary>Plays the main hero by hand through the joystick buttons: walk to the nearest monster and
    /// swing at it, until _done or _seconds of game time.</summary>
    protected static bool Fight(System.Func<bool> _done, float _seconds)
    {
        csUIJoystickController joystick = csPlayerController.GetInstance().mJoystickController;
        for (float t = 0f; t < _seconds && !_done(); t += 0.25f)
        {
            csNewCharacterController hero = csPlayerController.GetInstance().mMainMemeberController;
            GameObject near = null;
            if (hero == null)
            {
                EngineLoop.Run(0.25f, 0.05f);
                continue;
            }
            foreach (GameObject monster in csMonsterFactoryController.GetMonsterFactoryController().mActiveMonsterContainer)
            {
                if (near == null || Mathf.Abs(monster.transform.position.x - hero.transform.position.x) < Mathf.Abs(near.transform.position.x - hero.transform.position.x))
                {
                    near = monster;
                }
            }
            float dx = near == null ? 0f : near.transform.position.x - hero.transform.position.x;
            if (Mathf.Abs(dx) > 1f)
            {
                if (dx > 0f) { joystick.ButtonActionRightDown(); } else { joystick.ButtonActionLeftDown(); }
                EngineLoop.Run(0.25f, 0.05f);
                if (dx > 0f) { joystick.ButtonActionRightUp(); } else { joystick.ButtonActionLeftUp(); }
            }
            else
            {
                joystick.ButtonActionAttackDown();
                joystick.ButtonActionAttackUp();
                EngineLoop.Run(0.25f, 0.05f);
            }
        }
        return _done();
    }
}
