using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

/// <summary>Jobs that run on what the host's scene and prefab layout puts in place.</summary>
public class LayoutTests : NewPlayerTest
{
    /// <summary>A returning player's main screen holds the hero select; the host's taps start it, buy a hero and enter the village.</summary>
    [Fact]
    public void TheMainScreenHeroSelectRunsByTap()
    {
        csTutorialManager.SetTutorialDone(csTutorialManager.EnableTutoralState.EnableTutoralState_Default);
        Cash.SetItemCountCash(csCashItemInfoManager.CashStateType.CashStateType_HONOR, 1000);
        LoadScene("SceneMain");
        csIntroController intro = GameObject.Find("IntroController").GetComponent<csIntroController>();
        Assert.False(intro.mSelectCharObj.activeSelf);
        Assert.True(Program.Tap("ButtonActionTapToStart", null));
        Assert.True(intro.mSelectCharObj.activeSelf);
        Program.Tap("ButtonActionSelectHero", "1");
        Program.Tap("ButtonActionBuyHero", null);
        Program.Tap("ButtonActionOk", null);
        Assert.Equal("Hero_57", csHeroInfoManager.GetKeyFromHeroSlot(1));
        Program.Tap("ButtonActionStart", null);
        Assert.True(EngineLoop.RunUntil(() => SceneManager.GetActiveScene().name == "SceneVillage", 5f));
        Assert.Equal("Hero_57", csHeroInfoManager.GetSelectedMainHeroKey());
        Assert.Empty(EngineLoop.Exceptions);
    }

    /// <summary>In party mode a tap on a hero of the list puts that hero in the current team.</summary>
    [Fact]
    public void AHeroListTapFillsTheParty()
    {
        csHeroInfoManager.AddHeroCount("Hero_01");
        Village().ButtonActionTeamSetting();
        csPopupHeroSettingController team = Popup<csPopupHeroSettingController>();
        csPopupHeroSettingListItem cell = team.mScrollView.PumbaGetItemList()[0].GetComponent<csPopupHeroSettingList>().mItemList.Find(c => c.mOnObj.activeSelf);
        cell.ButtonActionShowHeroInfoPopup();
        Assert.Equal("Hero_01", csHeroInfoManager.GetKeyFromPartyHeroSlot(0, 0));
        Assert.True(cell.mBattleTextObj.activeSelf);
        Assert.Empty(EngineLoop.Exceptions);
    }

    /// <summary>The destiny grid lays out its rows on open; a row's own button raises its destiny once the heroes' levels reach it.</summary>
    [Fact]
    public void ADestinyRowLevelsItsDestinyUp()
    {
        csPopupDestinyList row = Destiny("13").mScrollView.PumbaGetItemList()[0].GetComponent<csPopupDestinyList>();
        Assert.Equal(LO.UILabelString("txt_destiny_01"), row.mTitle.text);
        row.ButtonActionLvUp();
        Assert.Equal(1, csDestinyManager.GetDestinyLev("destiny_01"));
        Assert.True(row.mLvUpEff.activeSelf);
        Assert.Empty(EngineLoop.Exceptions);
    }
}
