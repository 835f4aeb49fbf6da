/*
 * Runs client login, save and coupon calls against a local game server and checks how the client
 * reacts to its answers. Most tests call StartServer and then GuestLogin. The last test starts
 * GameServer.dll itself as a dotnet process on a free port and points
 * csStaticGameSetting.Valvivel_API_Server at it. GetAll waits for the user-data answer, and
 * SystemText reads the newest system popup.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using UnityEngine;
using Xunit;

/// <summary>The game server stand-in's answers as the client's own calls read them.</summary>
public class ServerAnswerTests : LoginFlowTest
{
    static string SystemText()
    {
        // FindLast takes the most recently active csPopupSystem, so an older message still on
        // screen cannot mask the newest; the result is null when none is open.
        csPopupSystem newest = (csPopupSystem)EngineLoop.ActiveBehaviours().FindLast(m => m is csPopupSystem);
        return newest != null ? newest.mText.text : null;
    }

    static csSolrofenHttpManager.ResponseStatus GetAll()
    {
        // 0 means no answer yet; the wait ends once the callback stores a nonzero status and fails
        // the test after 5 seconds.
        csSolrofenHttpManager.ResponseStatus status = 0;
        csSolrofenHttpManager.GetInstance().GetUserDataAll((json, answer) => status = answer);
        Assert.True(EngineLoop.RunUntil(() => status != 0, 5f));
        return status;
    }

    [Fact]
    public void NoSavedDataAnswersErrorAndTheLoginUploadsTheLocalCopyAndGoesOn()
    {
        StartServer();
        csSolrofenHttpManager http = csSolrofenHttpManager.GetInstance();
        // Logging in with an id that has nothing saved, and taking the token straight from
        // result.ACCESSTOKEN, lets GetAll run before any upload.
        http.CheckPlayerLogin((json, status) => http.SetPlayerAccessToken(json.GetField("result").GetField("ACCESSTOKEN").str), "G", "nothing-saved");
        Assert.True(EngineLoop.RunUntil(() => http.GetPlayerAccessToken() != string.Empty, 5f));
        Assert.Equal(csSolrofenHttpManager.ResponseStatus.ResponseStatus_Error, GetAll());
        http.SetPlayerAccessToken(string.Empty);
        GuestLogin();
        Assert.Equal("ScenePrologue", Scene);
        // After GuestLogin reaches the prologue, the same call now succeeds, because that login
        // sent the local data.
        Assert.Equal(csSolrofenHttpManager.ResponseStatus.ResponseStatus_Success, GetAll());
        Assert.Empty(EngineLoop.Exceptions);
    }

    [Fact]
    public void AStaleTokenOnAWriteShowsTheSaveErrorThenQuits()
    {
        StartServer();
        GuestLogin();
        LoadScene("SceneVillage");
        // The write goes out with a token the server rejects; the failure surfaces as notice
        // Text1772, and confirming it requests quit.
        csSolrofenHttpManager.GetInstance().SetPlayerAccessToken("stale");
        Secure.SetString("Lost", "Y");
        csDataReadWriteManager.GetInstance().FlushData();
        csPopupNotice notice = null;
        Assert.True(EngineLoop.RunUntil(() => (notice = (csPopupNotice)EngineLoop.ActiveBehaviours().FindLast(m => m is csPopupNotice)) != null, 5f));
        Assert.Equal(LO.UILabelString("Text1772"), notice.mMsg.text);
        notice.ButtonActionOk();
        Assert.True(EngineLoop.quitRequested);
        Assert.Empty(EngineLoop.Exceptions);
    }

    [Fact]
    public void ARestartAfterTheClientsOwnWritesKeepsItsLocalFile()
    {
        StartServer();
        GuestLogin();
        ServerData();
        // After ServerData, the restart is expected to keep the locally written value rather than
        // replace it.
        Assert.Equal("kept", RestartWithLocalOnly("NotSent", "kept"));
        Assert.Empty(EngineLoop.Exceptions);
    }

    [Fact]
    public void AWholeUploadReplacesTheLocalFileAtTheNextStart()
    {
        StartServer();
        GuestLogin();
        Secure.SetString("Where", "uploaded");
        // The settings save button uploads the whole state with Where = uploaded, and at the next
        // start that copy wins over the local value.
        OpenSettingsInVillage().ButtonActionSave();
        ServerData();
        Assert.Equal("uploaded", RestartWithLocalOnly("Where", "local"));
        Assert.Empty(EngineLoop.Exceptions);
    }

    [Fact]
    public void LinkingAnAccountThatAlreadyHasAGameIsRefusedAndThePlayerStaysAGuest()
    {
        StartServer();
        bool answered = false;
        // A first login with the Google bridge's user id gives that account a game on the server.
        // Linking it later from a guest is therefore refused with Text1353, and the guest's login
        // type and token stay unchanged.
        csSolrofenHttpManager.GetInstance().CheckPlayerLogin((json, status) => answered = true, "G", LCGoogleLoginBridge.StandInUserId);
        Assert.True(EngineLoop.RunUntil(() => answered, 5f));
        GuestLogin();
        string type = csSolrofenAccountManager.GetInstance().GetLoginInfo()["TYPE"];
        string token = csSolrofenHttpManager.GetInstance().GetPlayerAccessToken();
        OpenSettingsInVillage().ButtonActionGooglePlus();
        Assert.True(EngineLoop.RunUntil(() => SystemText() == LO.UILabelString("Text1353"), 5f));
        Assert.Equal(type, csSolrofenAccountManager.GetInstance().GetLoginInfo()["TYPE"]);
        Assert.Equal(token, csSolrofenHttpManager.GetInstance().GetPlayerAccessToken());
        Assert.Empty(EngineLoop.Exceptions);
    }

    [Fact]
    public void TheStandInOnItsOwnOutlivesItsInputAndKeepsTheAccountAndItsCoupon()
    {
        // Binding port 0 lets the OS choose a free port; the listener is stopped at once so the
        // server process can bind that port.
        TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
        probe.Start();
        int port = ((IPEndPoint)probe.LocalEndpoint).Port;
        probe.Stop();
        ProcessStartInfo start = new ProcessStartInfo("dotnet") { RedirectStandardInput = true, RedirectStandardOutput = true, UseShellExecute = false };
        foreach (string arg in new[] { Path.Combine(AppContext.BaseDirectory, "GameServer.dll"), "--port", port.ToString(), "--coupon", "WELCOME=PRE_Evnt_01" })
        {
            start.ArgumentList.Add(arg);
        }
        using (Process server = Process.Start(start))
        {
            try
            {
                // Stdin is closed, and the process is still required to be running 300 ms after it
                // prints its listening line, so the server must not exit when its input ends.
                server.StandardInput.Close();
                Assert.StartsWith("GameServer stand-in listening", server.StandardOutput.ReadLine());
                Thread.Sleep(300);
                Assert.False(server.HasExited);
                csStaticGameSetting.Valvivel_API_Server = "http://127.0.0.1:" + port;
                GuestLogin();
                string uid = csSolrofenHttpManager.GetInstance().GetPlayerUID();
                Relaunch();
                Login(login => login.ButtonActionStart());
                Assert.Equal(uid, csSolrofenHttpManager.GetInstance().GetPlayerUID());
                long gems = Count(csCashItemInfoManager.CashStateType.CashStateType_GEM);
                Assert.True(Program.Tap("ShowSettingPopup", null));
                Assert.True(Program.Tap("ButtonActionCoupon", "true"));
                Assert.True(Program.Type("mInputText WELCOME"));
                Assert.True(Program.Tap("ButtonActionCouponEnd", null));
                // WELCOME is the coupon registered through --coupon; redeeming it through the
                // settings popup must add 50 gems.
                Assert.True(EngineLoop.RunUntil(() => Count(csCashItemInfoManager.CashStateType.CashStateType_GEM) == gems + 50, 5f));
                Assert.Empty(EngineLoop.Exceptions);
            }
            finally
            {
                // Kill in finally stops the server even when an assertion fails.
                server.Kill();
            }
        }
    }
}
