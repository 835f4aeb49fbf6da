/*
 * Drives the game's startup through a simulated engine loop. LoginFlowTest opens the intro's login
 * screen, taps one of its buttons and waits for the scene change; it can also restart the app with
 * Relaunch and read back the server's copy after forcing an upload. StartupTests uses these to
 * check the permission gate, each login route, the stored-account start, account linking, the
 * version check and the daily reset. A typical test starts the server, logs in, changes local
 * keys, calls ServerData so the server matches, relaunches, logs in with Start and asserts on the
 * restored keys. Every test ends by requiring that the loop recorded no exceptions.
 */
using System;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using Valvivel.JSON;
using Xunit;

/// <summary>Logins, relaunches and server reads shared by the startup, save and table tests.</summary>
public abstract class LoginFlowTest : GameTest
{
    protected static csPlayerSecure Secure { get { return csPlayerSecure.GetInstance(); } }

    protected static string Scene { get { return SceneManager.GetActiveScene().name; } }

    /// <summary>
    /// Local date in the same yyyy-MM-dd form the tests expect in the ServerDate key, so comparing
    /// with it checks that the day was set to today.
    /// </summary>
    protected static string Today { get { return DateTime.Now.ToString("yyyy-MM-dd"); } }

    /// <summary>Opens the login screen and waits until its sprite and popup preload is done.</summary>
    protected csLoginGameController OpenLogin()
    {
        LoadScene("SceneIntro");
        csLoginGameController login = csLoginGameController.GetLoginController();
        // The end of the preload is read from the loading text going inactive; the wait fails the
        // test if that takes more than 5 s.
        Assert.True(EngineLoop.RunUntil(() => !login.mLoadingText.gameObject.activeSelf, 5f));
        return login;
    }

    /// <summary>Runs a tap on the login screen and waits for the scene the login leads to.</summary>
    protected void Login(Action<csLoginGameController> _tap)
    {
        _tap(OpenLogin());
        // Any scene other than the intro counts as the login's result, so callers assert which one
        // it was; a login that never leaves the intro fails here after 10 s.
        Assert.True(EngineLoop.RunUntil(() => Scene != "SceneIntro", 10f));
    }

    protected void GuestLogin()
    {
        Login(login => login.ButtonActoinLoginGuest());
    }

    /// <summary>Quits and starts the app again: every object goes, the save folder and the server stay.</summary>
    protected void Relaunch()
    {
        // Relies on EngineLoop.Reset to drop every live object, so state after this comes only
        // from what was saved or uploaded before.
        EngineLoop.Reset();
    }

    /// <summary>Writes a value to the local file only, starts again and answers what the save then holds.</summary>
    protected string RestartWithLocalOnly(string _key, string _value)
    {
        Secure.SetString(_key, _value);
        // SaveData writes the save file without the FlushData upload that ServerData uses, so
        // after the relaunch the Start login shows whether the local value or the server's copy is
        // kept.
        csDataReadWriteManager.GetInstance().SaveData();
        Relaunch();
        Login(login => login.ButtonActionStart());
        return Secure.GetString(_key);
    }

    /// <summary>Sends the pending changes, then reads the player's data as the server holds it.</summary>
    protected JSONObject ServerData()
    {
        bool sent = false;
        // The upload completes through a callback; its flag is polled for up to 5 s so the read
        // below sees the flushed changes rather than an older copy.
        csDataReadWriteManager.GetInstance().FlushData(() => sent = true);
        Assert.True(EngineLoop.RunUntil(() => sent, 5f));
        JSONObject result = null;
        // Only the reply's result field is kept; while result is still null the poll below keeps
        // running, until it arrives or 5 s pass.
        csSolrofenHttpManager.GetInstance().GetUserDataAll((json, status) => result = json.GetField("result"));
        Assert.True(EngineLoop.RunUntil(() => result != null, 5f));
        return result;
    }

    protected static void SetHeroValue(string _heroKey, string _field, string _value)
    {
        // Read, change one field, write back: the whole info dictionary goes to SetHeroInfo, so
        // the hero's other fields keep the values just read.
        System.Collections.Generic.Dictionary<string, string> info = csHeroInfoManager.GetHeroInfo(_heroKey);
        info[_field] = _value;
        csHeroInfoManager.SetHeroInfo(_heroKey, info);
    }

    protected csPopupSetting OpenSettingsInVillage()
    {
        LoadScene("SceneVillage");
        csVillageGameController.GetVillageContrller().ButtonActionMenu();
        // The menu button is expected to open the settings popup at once; GetComponent gives null
        // if the current popup is some other kind.
        return csPopupController.GetPopupController().mCurrentPopup.GetComponent<csPopupSetting>();
    }
}

public class StartupTests : LoginFlowTest
{
    [Fact]
    public void PermissionGateRecordsTheGrantsAndEntersTheIntro()
    {
        // A fresh start from the first scene should pass the gate on its own within 3 s, storing Y
        // for each of the three grants and kr as the language.
        LoadScene(SceneLayout.FirstScene);
        Assert.True(EngineLoop.RunUntil(() => Scene == "SceneIntro", 3f));
        Assert.Equal("Y", Secure.GetString("GetAccountState"));
        Assert.Equal("Y", Secure.GetString("ReadWriteState"));
        Assert.Equal("Y", Secure.GetString("ReadPhoneState"));
        Assert.Equal("kr", Secure.GetString("CURRENT_PLAYER_LANGUAGE"));
        Assert.Empty(EngineLoop.Exceptions);
    }

    [Fact]
    public void AMissingPermissionHoldsThePlayerOnTheGateUntilAsked()
    {
        LoadScene(SceneLayout.FirstScene);
        csIntroLanguage gate = GameObject.Find("IntroLanguage").GetComponent<csIntroLanguage>();
        // With one grant set to N and the popup hidden, 1.5 s of running must be enough for the
        // gate to show the popup again.
        Secure.SetString("ReadPhoneState", "N");
        gate.mFirstPopup.SetActive(false);
        EngineLoop.Run(1.5f);
        Assert.True(gate.mFirstPopup.activeSelf);
        // While the grant is still N, the intro button must leave the player in the first scene.
        gate.ButtonActionGoToIntro();
        EngineLoop.Run(0.1f);
        Assert.Equal(SceneLayout.FirstScene, Scene);
        // Opening the check popup and giving the phone grant turns on check mark index 2; only
        // after that does the intro button move on.
        gate.ButtonActionCheckPopupOn();
        gate.ButtonActionReadPhone();
        Assert.True(gate.mCheckObj[2].activeSelf);
        gate.ButtonActionGoToIntro();
        Assert.True(EngineLoop.RunUntil(() => Scene == "SceneIntro", 1f));
        Assert.Empty(EngineLoop.Exceptions);
    }

    [Fact]
    public void LoginScreenShowsTheLastLoginType()
    {
        StartServer();
        GuestLogin();
        Relaunch();
        csLoginGameController login = OpenLogin();
        // After a guest login and a relaunch, icon slot 3 must be the only one shown among slots 1
        // to 3, Game Center login hidden and Start offered.
        Assert.True(login.mLoginIconContainer[3].activeSelf);
        Assert.False(login.mLoginIconContainer[1].activeSelf || login.mLoginIconContainer[2].activeSelf);
        Assert.False(login.mLoginObject_GameCenter.activeSelf);
        Assert.True(login.mStartBtnObject.activeSelf);
        Assert.Empty(EngineLoop.Exceptions);
    }

    [Fact]
    public void StartLogsAReturningPlayerInWithTheStoredAccount()
    {
        StartServer();
        GuestLogin();
        string uid = csSolrofenHttpManager.GetInstance().GetPlayerUID();
        // The Default tutorial is marked done and uploaded before the relaunch; Start is then
        // expected to land on SceneMain with the same player id.
        csTutorialManager.SetTutorialDone(csTutorialManager.EnableTutoralState.EnableTutoralState_Default);
        ServerData();
        Relaunch();
        Login(login => login.ButtonActionStart());
        Assert.Equal("SceneMain", Scene);
        Assert.Equal(uid, csSolrofenHttpManager.GetInstance().GetPlayerUID());
        Assert.Empty(EngineLoop.Exceptions);
    }

    [Fact]
    public void StartWithoutAStoredAccountShowsTheLoginChoices()
    {
        // No server is started and nothing is stored, so Start has no account to use; the login
        // choices are hidden first so that seeing them active proves Start turned them on.
        csLoginGameController login = OpenLogin();
        login.mLoginObject.SetActive(false);
        login.ButtonActionStart();
        Assert.True(login.mLoginObject.activeSelf);
        Assert.Equal("SceneIntro", Scene);
        Assert.Empty(EngineLoop.Exceptions);
    }

    [Fact]
    public void GoogleSignInLogsInAndStoresTheGoogleAccount()
    {
        StartServer();
        Login(login => login.ButtonActionGooglePlus());
        // A new Google account goes to the prologue, and the stored login info records type G with
        // the UID the Google bridge reports.
        Assert.Equal("ScenePrologue", Scene);
        Assert.Equal("G", csSolrofenAccountManager.GetInstance().GetLoginInfo()["TYPE"]);
        Assert.Equal(LCGoogleLoginBridge.StandInUserId, csSolrofenAccountManager.GetInstance().GetLoginInfo()["UID"]);
        Assert.NotEqual(string.Empty, csSolrofenHttpManager.GetInstance().GetPlayerAccessToken());
        Assert.Empty(EngineLoop.Exceptions);
    }

    [Fact]
    public void FacebookSignInLogsInAndStoresTheFacebookAccount()
    {
        // Listeners left on the Facebook plugin by earlier tests' account managers would answer too.
        foreach (string name in new[] { "OnInitCompleteAction", "OnAuthCompleteAction", "OnUserDataRequestCompleteAction" })
        {
            typeof(SPFacebook).GetField(name, BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
        }
        StartServer();
        Login(login => login.ButtonActionFacebook());
        Assert.Equal("ScenePrologue", Scene);
        // Type F and the plugin's reported UID mark the stored Facebook account.
        Assert.Equal("F", csSolrofenAccountManager.GetInstance().GetLoginInfo()["TYPE"]);
        Assert.Equal(SPFacebook.StandInUserId, csSolrofenAccountManager.GetInstance().GetLoginInfo()["UID"]);
        Assert.Empty(EngineLoop.Exceptions);
    }

    [Fact]
    public void GameCenterSignInDoesNothingAndFreesTheButtonsAfterTwoSeconds()
    {
        StartServer();
        csLoginGameController login = OpenLogin();
        login.ButtonActionGameCenter();
        // This guest tap comes while the Game Center tap still holds the buttons, so after 2.1 s
        // the player is still on the intro with no access token; only the next guest tap logs in.
        login.ButtonActoinLoginGuest();
        EngineLoop.Run(2.1f);
        Assert.Equal("SceneIntro", Scene);
        Assert.Equal(string.Empty, csSolrofenHttpManager.GetInstance().GetPlayerAccessToken());
        login.ButtonActoinLoginGuest();
        Assert.True(EngineLoop.RunUntil(() => Scene == "ScenePrologue", 10f));
        Assert.Empty(EngineLoop.Exceptions);
    }

    [Fact]
    public void SettingsLinkAGuestToGoogleAndTheGoogleLoginFindsTheSamePlayer()
    {
        StartServer();
        GuestLogin();
        string uid = csSolrofenHttpManager.GetInstance().GetPlayerUID();
        csPopupSetting settings = OpenSettingsInVillage();
        Assert.True(settings.mGoogleLogin.activeSelf);
        // Linking from settings changes the stored login type to G and closes the popup.
        settings.ButtonActionGooglePlus();
        Assert.True(EngineLoop.RunUntil(() => csSolrofenAccountManager.GetInstance().GetLoginInfo()["TYPE"] == "G", 5f));
        Assert.Null(csPopupController.GetPopupController().mCurrentPopup);
        ServerData();
        Relaunch();
        // Deleting PlayerPrefs after the relaunch clears what is kept locally, so the Google login
        // must find the player through the server; the same uid shows the link was stored there.
        PlayerPrefs.DeleteAll();
        Login(login => login.ButtonActionGooglePlus());
        Assert.Equal(uid, csSolrofenHttpManager.GetInstance().GetPlayerUID());
        Assert.Empty(EngineLoop.Exceptions);
    }

    [Fact]
    public void AServerVersionAboveTheAppAsksForAnUpdateAndStaysOnTheIntro()
    {
        StartServer();
        int version = csStaticGameSetting.APPLICATION_BUILD_VERSION;
        // With the app version at -1 any server version is higher; the finally block puts the
        // static value back so later tests see the real one.
        csStaticGameSetting.APPLICATION_BUILD_VERSION = -1;
        try
        {
            csLoginGameController login = OpenLogin();
            login.ButtonActoinLoginGuest();
            csPopupController popups = csPopupController.GetPopupController();
            Assert.True(EngineLoop.RunUntil(() => popups.mCurrentPopup != null && popups.mCurrentPopup.GetComponent<csPopupNotice>() != null, 5f));
            csPopupNotice notice = popups.mCurrentPopup.GetComponent<csPopupNotice>();
            // The update prompt must carry Text1326, the loading object must be hidden, and an
            // empty ServerDate shows the daily setup never ran.
            Assert.Equal(LO.UILabelString("Text1326"), notice.mMsg.text);
            Assert.False(login.mLoadingObj.activeSelf);
            EngineLoop.Run(1f);
            Assert.Equal("SceneIntro", Scene);
            Assert.Equal(string.Empty, Secure.GetString("ServerDate"));
            notice.ButtonActionOk();
            // Pressing Ok on the notice must not request that the application quit.
            Assert.False(EngineLoop.quitRequested);
            Assert.Empty(EngineLoop.Exceptions);
        }
        finally
        {
            csStaticGameSetting.APPLICATION_BUILD_VERSION = version;
        }
    }

    [Fact]
    public void TheFirstLoginOfANewServerDayResetsTheDailyKeys()
    {
        StartServer();
        GuestLogin();
        Assert.Equal(Today, Secure.GetString("ServerDate"));
        Assert.Equal("2", Secure.GetString("BoxDungeon_Enter_Count"));
        int premiumPick = int.Parse(Secure.GetString("Free_PremiumPick_ServerTIme"));
        // The free premium pick lies 43200 s (12 hours) past the clock's time, with up to 10 s
        // allowed for time passed since it was set: set at 1000 gives 44200, read at 1005 gives
        // 43195.
        Assert.InRange(premiumPick - csTimerCheckedUtill.GetInstance().GetTime(), 43190, 43200);
        // Backdating ServerDate and changing the daily keys, including the hero's BossBattleState,
        // then uploading makes the next Start login the first of a new day.
        Secure.SetString("ServerDate", "2000-01-01");
        Secure.SetString("Attend_Get_State", "Y");
        Secure.SetString("Attend_Count", "7");
        Secure.SetString("BoxDungeon_Enter_Count", "0");
        SetHeroValue("Hero_56", "BossBattleState", "N");
        ServerData();
        Relaunch();
        Login(login => login.ButtonActionStart());
        Assert.Equal(Today, Secure.GetString("ServerDate"));
        // The reset moves the old date into Yesterday, restarts attendance at 1 with the reward
        // unclaimed, refills the box dungeon to 2 entries and sets BossBattleState back to Y.
        Assert.Equal("2000-01-01", Secure.GetString("Yesterday"));
        Assert.Equal("1", Secure.GetString("Attend_Count"));
        Assert.Equal("N", Secure.GetString("Attend_Get_State"));
        Assert.Equal("2", Secure.GetString("BoxDungeon_Enter_Count"));
        Assert.Equal("Y", csHeroInfoManager.GetHeroInfoValue("Hero_56", "BossBattleState"));
        Assert.Empty(EngineLoop.Exceptions);
    }
}
