/*
 * Checks a guest login end to end: with the test server started, the intro scene's guest button
 * must reach the prologue within ten seconds, leaving an access token and Hero_56 in the first
 * hero slot.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class LoginTests : GameTest
{
    [Fact]
    public void GuestLoginGetsATokenAndMovesANewPlayerToThePrologue()
    {
        StartServer();
        LoadScene("SceneIntro");
        csLoginGameController.GetLoginController().ButtonActoinLoginGuest();
        Assert.True(EngineLoop.RunUntil(() => SceneManager.GetActiveScene().name == "ScenePrologue", 10f));
        Assert.NotEqual(string.Empty, csSolrofenHttpManager.GetInstance().GetPlayerAccessToken());
        Assert.Equal("Hero_56", csHeroInfoManager.GetKeyFromHeroSlot(0));
        Assert.Empty(EngineLoop.Exceptions);
    }
}
