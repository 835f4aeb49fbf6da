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
}
