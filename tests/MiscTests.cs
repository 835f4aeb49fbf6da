using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MiscTests : PlayerTest
{
    static csPopupSetting OpenSettings()
    {
        csVillageGameController.GetVillageContrller().ButtonActionMenu();
        return Live<csPopupSetting>();
    }

    /// <summary>The settings' copy button puts the server's user id on the clipboard; the version label shows it.</summary>
    [Fact]
    public void TheUserIdIsCopiedAndShown()
    {
        VillagePlayer();
        UniClipboard.SetText(string.Empty);
        OpenSettings().ButtonActionCopy();
        Assert.Equal("1", UniClipboard.GetText());
        Assert.Equal("Copied.", Live<csPopupSystem>().mText.text);
        LoadScene("SceneMain");
        Assert.Equal("Ver." + Application.version + "    1", GameObject.Find("UserId").GetComponent<Text>().text);
        Assert.Empty(EngineLoop.Exceptions);
    }

    /// <summary>The community widget opens from the settings and from a stage, and the main screen opens it on
    /// the channel of the player's language.</summary>
    [Fact]
    public void TheCommunityWidgetOpensOnTheLanguagesChannel()
    {
        VillagePlayer();
        int opened = GLink.sharedInstance().HomeOpenCount;
        OpenSettings().ButtonActionCafe();
        Assert.Equal(opened + 1, GLink.sharedInstance().HomeOpenCount);
        Assert.False(GLink.sharedInstance().WidgetStartLeft);
        Assert.Equal(60, GLink.sharedInstance().WidgetStartHeight);
        csPlayerSecure.GetInstance().SetString("CURRENT_PLAYER_LANGUAGE", "jp");
        LoadScene("SceneMain");
        Assert.Equal("YOUR_CHANNEL_CODE_JP", GLink.sharedInstance().ChannelCode);
        Assert.Equal(opened + 2, GLink.sharedInstance().HomeOpenCount);
        csStageController.SetSelectMap("1", "1", "NORMAL");
        LoadScene("ScenePlayGame");
        csStageController.GetInstance().ButtonAcitonNaver();
        Assert.Equal(opened + 3, GLink.sharedInstance().HomeOpenCount);
        Assert.Empty(EngineLoop.Exceptions);
    }
}
