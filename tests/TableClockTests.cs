/*
 * Checks the data tables, localised text, the preload and the server clock through running scenes.
 * Table tests read rows directly through the managers; the clock tests log a guest in, change
 * stored times and keys, run the loop for long stretches and assert what the clock's ticks did to
 * them. ServerData from the shared login base both uploads and reads back the server copy, which
 * is also how a test sees when the village's own upload has happened.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class TableClockTests : LoginFlowTest
{
    [Fact]
    public void EveryTableLoadsFromResources()
    {
        // Every value of the TABLEKEY enum must have a non-empty table, so a key whose resource
        // does not load fails here.
        foreach (csTableManager.TABLEKEY table in Enum.GetValues(typeof(csTableManager.TABLEKEY)))
        {
            Assert.NotEmpty(csTableManager.GetInstance().GetTableDataDic(table));
        }
        Assert.NotEmpty(csTableManager.GetInstance().GetTableInfo(csTableManager.TABLEKEY_ListType.TableKey_ListType_EquipStateType));
        Assert.Empty(EngineLoop.Exceptions);
    }

    [Fact]
    public void HeroStatsReadThroughTheHeroManager()
    {
        Dictionary<string, string> hero = csHeroInfoManager.GetHeroInfo_Table("Hero_01");
        Assert.Equal("14", hero["str"]);
        Assert.Equal("Sword", hero["equip_type"]);
        // A key that is not in the hero table gives null rather than a row.
        Assert.Null(csHeroInfoManager.GetHeroInfo_Table("Hero_00"));
        // A random key drawn for Ex must point at a row whose grade is EX.
        string exHero = csTableManager.GetInstance().RandomHeroKey("Ex");
        Assert.Equal("EX", csHeroInfoManager.GetHeroInfo_Table(exHero)["grade"]);
        Assert.Empty(EngineLoop.Exceptions);
    }

    [Fact]
    public void MapRowReadThroughTheStageController()
    {
        Dictionary<string, string> stage = new Dictionary<string, string> { { "STAGE", "27" }, { "MODE", "HARD" }, { "TYPE", "1" } };
        // Stage 27 in HARD mode with type 1 maps to map_101_2 and stage 1 in NORMAL to map_001_1,
        // so mode and stage together select the row.
        Dictionary<string, string> map = csStageController.GetCurrentRefTableInfo(stage);
        Assert.Equal("map_101_2", map["key"]);
        Assert.NotEqual(string.Empty, map["map_prefab"]);
        stage["MODE"] = "NORMAL";
        stage["STAGE"] = "1";
        Assert.Equal("map_001_1", csStageController.GetCurrentRefTableInfo(stage)["key"]);
        Assert.Empty(EngineLoop.Exceptions);
    }

    [Fact]
    public void LocalisedTextReadsInTheStoredLanguage()
    {
        Assert.Equal("업데이트 필요", LO.UILabelString("Text1327"));
        Assert.Equal("更新が必要", LO.GlobalString("Text1327", "jp"));
        // A key missing from the text table comes back as the key itself.
        Assert.Equal("No_Such_Key", LO.UILabelString("No_Such_Key"));
        Assert.Empty(EngineLoop.Exceptions);
    }

    [Fact]
    public void TheLanguagePopupSwitchesTheTextsAndRestartsAtTheIntro()
    {
        StartServer();
        GuestLogin();
        Assert.Equal("로딩 중", LO.UILabelString("Text1727"));
        OpenSettingsInVillage().ButtonActionLanguage();
        // Selecting index 1 switches UILabelString to English at once; the game then restarts at
        // the intro within 2 s.
        csPopupController.GetPopupController().mCurrentPopup.GetComponent<csPopupLanguage>().ButtonActionSelect(1);
        Assert.Equal("Loading", LO.UILabelString("Text1727"));
        Assert.True(EngineLoop.RunUntil(() => Scene == "SceneIntro", 2f));
        // A label created after the switch converts its key on its first frame, so new labels read
        // the stored language.
        GameObject label = new GameObject("Label");
        label.AddComponent<Text>();
        label.AddComponent<csUILabelLanguageConvert>().mCurrentKey = "Text1727";
        EngineLoop.Step();
        Assert.Equal("Loading", label.GetComponent<Text>().text);
        // The new language is also uploaded, as en, in the server copy of the player's data.
        Assert.Equal("en", ServerData().GetField("DATA").GetField("CURRENT_PLAYER_LANGUAGE").str);
        Assert.Empty(EngineLoop.Exceptions);
    }

    [Fact]
    public void TheLoginScreenPreloadsEverySpriteAndPopupBeforeStart()
    {
        LoadScene("SceneIntro");
        csLoginGameController login = csLoginGameController.GetLoginController();
        // The start button is hidden first so that seeing it active again marks the end of this
        // preload.
        login.mStartBtnObject.SetActive(false);
        Assert.True(EngineLoop.RunUntil(() => login.mStartBtnObject.activeSelf, 5f));
        Assert.False(login.mLoadingText.gameObject.activeSelf);
        Assert.Contains("74/74", login.mLoadingText.text);
        Assert.Equal(43, csSpriteRESManager.GetInstance().mPreloadContainer.Count);
        int reported = 0;
        // The test expects a second LoadDefaultResource call to report through the callback before
        // it returns; reported keeps the last count, 74.
        csSpriteRESManager.GetInstance().LoadDefaultResource((count, total) => reported = count);
        Assert.Equal(74, reported);
        Assert.Empty(EngineLoop.Exceptions);
    }

    [Fact]
    public void TheServerClockTicksEachSecondAndRereadsTheDateEveryTenMinutes()
    {
        StartServer();
        GuestLogin();
        csTimerCheckedUtill clock = csTimerCheckedUtill.GetInstance();
        // The clock should sit on Unix seconds, at most 30 s behind or 1 s ahead of the wall
        // clock.
        long unix = DateTimeOffset.UtcNow.ToUnixTimeSeconds();
        int start = clock.GetTime();
        Assert.InRange(start, unix - 30, unix + 1);
        // Backdating ServerDate shows the ten-minute reread: after the 610 s run the clock has
        // moved 600 to 610 s and ServerDate is today again.
        Secure.SetString("ServerDate", "2000-01-01");
        EngineLoop.Run(610f, 1f);
        Assert.InRange(clock.GetTime(), start + 600, start + 610);
        // achievement_2_01_Value is expected between 600 and 620 after the 610 s run.
        Assert.InRange(csCashItemInfoManager.GetInstance().GetItemCountInt("achievement_2_01_Value"), 600, 620);
        Assert.True(EngineLoop.RunUntil(() => Secure.GetString("ServerDate") == Today, 2f));
        Assert.Equal("2000-01-01", Secure.GetString("Yesterday"));
        int expected = (int)(DateTime.Today.AddDays(1) - DateTime.Now).TotalSeconds;
        // The difference is folded into -43200 to 43199 so a wrap at midnight still passes: 86395
        // against an expected 5 gives 86390, and (86390 + 129600) % 86400 - 43200 = -10, inside
        // ±15.
        Assert.InRange((clock.MidnightRemainingTime() - expected + 86400 + 43200) % 86400 - 43200, -15, 15);
        Assert.Empty(EngineLoop.Exceptions);
    }

    [Fact]
    public void TheTimeAwayIsAddedWhenTheGameComesBack()
    {
        StartServer();
        GuestLogin();
        csTimerCheckedUtill clock = csTimerCheckedUtill.GetInstance();
        int before = clock.GetTime();
        EngineLoop.ApplicationPause(true);
        // The clock object is inactive during the 100 s run, so any gain must come from the pause
        // and resume handling; 99 to 101 s allow a second either way.
        clock.gameObject.SetActive(false);
        EngineLoop.Run(100f, 1f);
        clock.gameObject.SetActive(true);
        EngineLoop.ApplicationPause(false);
        EngineLoop.Step();
        Assert.InRange(clock.GetTime(), before + 99, before + 101);
        Assert.Empty(EngineLoop.Exceptions);
    }

    [Fact]
    public void TimedStatesExpireOnTheTickAndTheVillageUploadsEveryHalfHour()
    {
        StartServer();
        GuestLogin();
        csTimerCheckedUtill clock = csTimerCheckedUtill.GetInstance();
        int now = clock.GetTime();
        Secure.SetString("PremiumCard_Buy_State", "Y");
        // The premium card ends 5 s from now, inside the 10 s village run.
        Secure.SetString("PremiumCard_ServerTime", (now + 5).ToString());
        Secure.SetString("PremiumCard_End_Date", Today);
        // Gem use time is set 150 hours back; within the run the test expects its state key to
        // turn N and the event count to reset to 0.
        Secure.SetString("GemUseServerTime", (now - 150 * 3600).ToString());
        Secure.SetString("Gem_Use_Get_State_0", "Y");
        clock.GemUseTimeSetting();
        // The beginner start is set one day (86400 s) back; the test expects Beginerr_State to
        // read End.
        Secure.SetString("Beginner_Server_Time", (now - 86400).ToString());
        // The clock keeps the start the first launch stored; it reads the moved one again.
        typeof(csTimerCheckedUtill).GetField("mBeginerrTime", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).SetValue(clock, 0);
        // Set 1795 s back, the 1800 s mark falls inside the 10 s run, after which
        // Wanted_Special_Index takes 3 from the clear index 3_.
        Secure.SetString("Wanted_Special_Dugeon_Time", (now - 1795).ToString());
        Secure.SetString("Wanted_Clear_Index", "3_");
        Secure.SetString("Gone", "Y");
        ServerData();
        // Gone is removed only locally after the upload, so the server keeps it until the
        // village's half-hour upload; 1800 s plus 0.5 s more must carry that removal to the
        // server.
        csDataReadWriteManager.GetInstance().RemoveString("Gone");
        LoadScene("SceneVillage");
        EngineLoop.Run(10f, 1f);
        Assert.Equal("N", Secure.GetString("PremiumCard_Buy_State"));
        Assert.Equal("N", Secure.GetString("Gem_Use_Get_State_0"));
        Assert.Equal("0", Secure.GetString("GemUseEventCount"));
        Assert.Equal("End", Secure.GetString("Beginerr_State"));
        Assert.Equal("3", Secure.GetString("Wanted_Special_Index"));
        Assert.Equal("Y", ServerData().GetField("DATA").GetField("Gone").str);
        EngineLoop.Run(1800f, 1f);
        EngineLoop.Run(0.5f);
        Assert.Null(ServerData().GetField("DATA").GetField("Gone"));
        Assert.Empty(EngineLoop.Exceptions);
    }

    [Fact]
    public void SoundSwitchesAreSavedAndAppliedAgainAtTheNextLaunch()
    {
        StartServer();
        GuestLogin();
        csPopupSetting settings = OpenSettingsInVillage();
        settings.ButtonActionBgm();
        settings.ButtonACtionEff();
        Assert.Equal("N", Secure.GetString("BGM_STATE"));
        Assert.Equal(0f, AudioController.GetCategoryVolume("EFFECT"));
        ServerData();
        Relaunch();
        Login(login => login.ButtonActionStart());
        // After the relaunch both volumes come back as 0 from the saved switches; turning BGM on
        // again sets its volume to 1 and starts BGM_00_Main.
        Assert.Equal(0f, AudioController.GetCategoryVolume("BGM"));
        Assert.Equal(0f, AudioController.GetCategoryVolume("EFFECT"));
        settings = OpenSettingsInVillage();
        Assert.True(settings.mBgmButtonOff.activeSelf);
        settings.ButtonActionBgm();
        Assert.Equal(1f, AudioController.GetCategoryVolume("BGM"));
        Assert.True(AudioController.IsPlaying("BGM_00_Main"));
        Assert.Empty(EngineLoop.Exceptions);
    }
}
