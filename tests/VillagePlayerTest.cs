using UnityEngine;
using Xunit;

/// <summary>
/// A new player's state (csDataReadWriteManager.CheckFirstItemSetting, as after a first login) in
/// the village, where the shop, mail, event and lab popups open from.
/// </summary>
public abstract class VillagePlayerTest : GameTest
{
    protected static csPlayerSecure Secure => csPlayerSecure.GetInstance();
    protected static csPopupController Popups => csPopupController.GetPopupController();

    /// <summary>A guest login against the server stand-in (which also starts the server clock), then the village.</summary>
    protected void LoginToVillage()
    {
        StartServer();
        LoadScene("SceneIntro");
        csLoginGameController.GetLoginController().ButtonActoinLoginGuest();
        Assert.True(EngineLoop.RunUntil(() => UnityEngine.SceneManagement.SceneManager.GetActiveScene().name == "ScenePrologue", 10f));
        EnterVillage();
    }

    protected void EnterVillage(string _scene = "SceneVillage")
    {
        NewPlayer();
        LoadScene(_scene);
        EngineLoop.Run(0.1f);
    }

    protected void NewPlayer()
    {
        csDataReadWriteManager.GetInstance().CheckFirstItemSetting();
        // The day the login's server-time check records.
        Secure.SetString("ServerDate", System.DateTime.Now.ToString("yyyy-MM-dd"));
        // The sprite sheets, which the login scene loads before the village.
        bool loaded = false;
        csSpriteRESManager.GetInstance().LoadDefaultResource((count, total) => loaded = count == total);
        EngineLoop.RunUntil(() => loaded, 5f);
    }

    /// <summary>Buys the product with the store paying, as a completed purchase.</summary>
    protected static void Paid(System.Action _buy)
    {
        StoreStandIn.pays = true;
        try
        {
            _buy();
        }
        finally
        {
            StoreStandIn.pays = false;
        }
    }

    /// <summary>The newest open popup carrying T, after a frame has removed the closed ones.</summary>
    protected static T Popup<T>() where T : Component
    {
        EngineLoop.Step();
        T[] found = Popups.GetComponentsInChildren<T>();
        return found.Length == 0 ? null : found[found.Length - 1];
    }

    protected static string SystemMessage()
    {
        csPopupSystem system = Popup<csPopupSystem>();
        return system == null ? null : system.mText.text;
    }
}
