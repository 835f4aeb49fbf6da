/*
 * Drives the hero selection screen through its controller's button handlers and checks the results
 * against the hero, cash and account-skill managers' stored state. Each test starts from a new
 * player, sets only the values it needs, lays out or loads a scene, presses handlers, and ends by
 * asserting that the engine loop recorded no exceptions.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class HeroSelectTests : NewPlayerTest
{
    [Fact]
    public void HeroSelectShowsTheAccountSkillsTheTotalLevelUnlocksAndStoresTheChosenSlot()
    {
        // With Hero_56 at level 12 the total level label reads 12, and that total uncovers skill
        // cover 1 while cover 2 stays shown.
        SetHero("Hero_56", "LEV", "12");
        csIntroController intro = Lay<csIntroController>();
        Assert.Equal("12", intro.mTotalLevelText.text);
        Assert.False(intro.mTotalSkillCover[1].activeSelf);
        Assert.True(intro.mTotalSkillCover[2].activeSelf);
        // Selecting the unowned slot 2 is stored as the main hero slot right away, and it is this
        // unowned selection that shows the buy button with its price of 1000.
        intro.ButtonActionSelectHero(2);
        Assert.Equal(2, csHeroInfoManager.GetSeletecMainHeroSlot());
        Assert.True(intro.mBuyButton.activeSelf);
        Assert.Equal("1000", intro.mBuyPriceText.text);
        intro.ButtonActionSkillInfo(2);
        Assert.True(intro.mSkillInfo.gameObject.activeSelf);
        Assert.Empty(EngineLoop.Exceptions);
    }

    [Fact]
    public void BuyingAMainHeroWithHonorTakesThePriceAndFillsItsSlot()
    {
        // Slot 1 is bought with honor after the cash notice is confirmed: 1200 - 1000 leaves 200,
        // and the slot then holds Hero_57 with the start button shown.
        Cash.SetItemCountCash(csCashItemInfoManager.CashStateType.CashStateType_HONOR, 1200);
        csIntroController intro = Lay<csIntroController>();
        intro.ButtonActionSelectHero(1);
        intro.ButtonActionBuyHero();
        Popup<csPopupNoticeCash>().ButtonActionOk();
        Assert.Equal(200, Count(csCashItemInfoManager.CashStateType.CashStateType_HONOR));
        Assert.Equal("Hero_57", csHeroInfoManager.GetKeyFromHeroSlot(1));
        Assert.True(intro.mStartButton.activeSelf);
        Assert.Empty(EngineLoop.Exceptions);
    }

    [Fact]
    public void BuyingAMainHeroWithoutEnoughGemsIsRefused()
    {
        // 299 free gems are not enough for slot 3, so no cash confirmation opens and the refusal
        // comes as the Text999 toast; the slot stays empty and no gems are spent.
        Cash.SetItemCountCash(csCashItemInfoManager.CashStateType.CashStateType_GEMFREE, 299);
        csIntroController intro = Lay<csIntroController>();
        intro.ButtonActionSelectHero(3);
        intro.ButtonActionBuyHero();
        Assert.Null(Popup<csPopupNoticeCash>());
        Assert.Equal(LO.UILabelString("Text999"), Toast());
        Assert.Equal(string.Empty, csHeroInfoManager.GetKeyFromHeroSlot(3));
        Assert.Equal(299, Count(csCashItemInfoManager.CashStateType.CashStateType_GEMFREE));
        Assert.Empty(EngineLoop.Exceptions);
    }

    [Fact]
    public void StartFromHeroSelectEntersTheVillage()
    {
        csIntroController intro = Lay<csIntroController>();
        // Tap-to-start must reveal the character select object before the start handler switches
        // to the village.
        intro.ButtonActionTapToStart();
        Assert.True(intro.mSelectCharObj.activeSelf);
        intro.ButtonActionStart();
        // The scene switch takes game time, so the test polls for up to 5 seconds and then runs
        // half a second more before it looks for the village controller.
        Assert.True(EngineLoop.RunUntil(() => SceneManager.GetActiveScene().name == "SceneVillage", 5f));
        EngineLoop.Run(0.5f);
        Assert.NotNull(csVillageGameController.GetVillageContrller());
        Assert.Empty(EngineLoop.Exceptions);
    }

    [Fact]
    public void MainScreenSlotTapSelectsTheHeroAndEntersTheVillage()
    {
        // Marking the default tutorial done and adding Hero_58 as a main hero fills a slot on the
        // main screen; the typed tap then presses the select button named mSelectBtn 2.
        csTutorialManager.SetTutorialDone(csTutorialManager.EnableTutoralState.EnableTutoralState_Default);
        csHeroInfoManager.AddHeroCount("Hero_58", true);
        LoadScene("SceneMain");
        csMainGameController main = (csMainGameController)csMainGameController.GetGameController();
        Assert.True(main.mCharInfoContainer[0].mCharImage.gameObject.activeSelf);
        Assert.True(Program.Tap("press", "mSelectBtn 2"));
        Assert.True(EngineLoop.RunUntil(() => SceneManager.GetActiveScene().name == "SceneVillage", 5f));
        Assert.Equal("Hero_58", csHeroInfoManager.GetSelectedMainHeroKey());
        Assert.Empty(EngineLoop.Exceptions);
    }

    [Fact]
    public void AccountSkillsUnlockAtTheirTotalLevel()
    {
        // At level 4 account_skill_01 is still locked. Adding Hero_57 as a main hero raises the
        // total enough to unlock it, while account_skill_02 and an unknown key stay disabled.
        // Refresh is called after each change and before each check.
        SetHero("Hero_56", "LEV", "4");
        csAccountSkillManager.Refresh();
        Assert.False(csAccountSkillManager.IsEnableAccountSkill("account_skill_01"));
        csHeroInfoManager.AddHeroCount("Hero_57", true);
        csAccountSkillManager.Refresh();
        Assert.True(csAccountSkillManager.IsEnableAccountSkill("account_skill_01"));
        Assert.False(csAccountSkillManager.IsEnableAccountSkill("account_skill_02"));
        Assert.False(csAccountSkillManager.IsEnableAccountSkill("no_skill"));
    }
}
