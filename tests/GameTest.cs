using System;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Each test starts from an empty engine (no objects, a fresh save folder, the clocks at zero), with
/// the host's scene and prefab layout installed and, where asked, the game server stand-in on loopback.
/// </summary>
public abstract class GameTest : IDisposable
{
    static bool mInstalled;
    protected GameServer.GameServerStandIn mServer;

    protected GameTest()
    {
        if (!mInstalled)
        {
            mInstalled = true;
            SceneLayout.Install();
        }
        Application.persistentDataPath = Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(Application.persistentDataPath);
        EngineLoop.Reset();
    }

    protected static csCashItemInfoManager Cash { get { return csCashItemInfoManager.GetInstance(); } }

    protected static long Count(csCashItemInfoManager.CashStateType _type)
    {
        return long.Parse(Cash.GetItemCountCash(_type).ToString());
    }

    protected void StartServer()
    {
        mServer = new GameServer.GameServerStandIn();
        mServer.Start(0);
        csStaticGameSetting.Valvivel_API_Server = mServer.BaseUrl;
    }

    /// <summary>Loads the scene as the engine would and steps until it is laid out.</summary>
    protected void LoadScene(string _sceneName)
    {
        SceneManager.LoadScene(_sceneName);
        EngineLoop.Step();
        EngineLoop.Step();
    }

    public virtual void Dispose()
    {
        EngineLoop.Reset();
        if (mServer != null)
        {
            mServer.Stop();
        }
    }
}
