/*
 * Drives scenes through Program.Tap, which takes a handler name and an argument as the host types
 * them and returns whether any handler was reached. Guest login runs against the started server,
 * and in the village a typed tab press reaches the open shop popup.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class HostTests : PlayerTest
{
    [Fact]
    public void TheStartLaysOutTheGateAndATypedHandlerLogsAGuestIn()
    {
        StartServer();
        LoadScene(SceneLayout.FirstScene);
        Assert.True(Reached("SceneIntro"));
        Assert.True(Program.Tap("ButtonActoinLoginGuest", null));
        Assert.True(Reached("ScenePrologue", 10f));
        // An unknown handler name reaches nothing, so Tap returns false without throwing.
        Assert.False(Program.Tap("NoSuchHandler", null));
        Assert.Empty(EngineLoop.Exceptions);
    }

    [Fact]
    public void ATapInTheVillageOpensTheShopAndReachesTheOpenPopupFirst()
    {
        VillagePlayer();
        Assert.True(Program.Tap("ButtonActionShop", null));
        EngineLoop.Run(0.5f);
        csPopupShopController shop = csPopupController.GetPopupController().mCurrentPopup.GetComponent<csPopupShopController>();
        Assert.True(Program.Tap("ButtonActionTap", "2"));
        EngineLoop.Run(0.5f);
        Assert.True(shop.mTapOnObj[2].activeSelf);
        Assert.Empty(EngineLoop.Exceptions);
    }
}
