using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class MiscTests : PlayerTest
{
    /// <summary>Settings → copy puts the player's server UID on the clipboard.</summary>
    [Fact]
    public void CopyPutsTheUserIdOnTheClipboard()
    {
        VillagePlayer();
        csPopupController.GetPopupController().ShowSettingPopup();
        Live<csPopupSetting>().ButtonActionCopy();
        Assert.NotEqual(string.Empty, UniClipboard.GetText());
        Assert.Equal(csSolrofenHttpManager.GetInstance().GetPlayerUID(), UniClipboard.GetText());
        Assert.Empty(EngineLoop.Exceptions);
    }

    /// <summary>Settings → language → English: saved, the texts reload in English and the game restarts at the
    /// intro scene.</summary>
    [Fact]
    public void ChoosingALanguageSavesItAndRestartsAtTheIntro()
    {
        VillagePlayer();
        string korean = LO.UILabelString("Text1088");
        csPopupController.GetPopupController().ShowSettingPopup();
        Live<csPopupSetting>().ButtonActionLanguage();
        Live<csPopupLanguage>().ButtonActionSelect(1);
        Assert.Equal("en", csPlayerSecure.GetInstance().GetString("CURRENT_PLAYER_LANGUAGE"));
        Assert.NotEqual(korean, LO.UILabelString("Text1088"));
        Assert.True(Reached("SceneIntro"));
        Assert.Empty(EngineLoop.Exceptions);
    }

    /// <summary>The settings' community button opens the Naver Cafe widget's home.</summary>
    [Fact]
    public void TheCafeButtonsOpenTheCommunityHome()
    {
        VillagePlayer();
        int opened = GLink.sharedInstance().HomeOpenCount;
        csPopupController.GetPopupController().ShowSettingPopup();
        Live<csPopupSetting>().ButtonActionCafe();
        Assert.Equal(opened + 1, GLink.sharedInstance().HomeOpenCount);
        Assert.Equal(60, GLink.sharedInstance().WidgetStartHeight);
        Assert.Empty(EngineLoop.Exceptions);
    }
}
