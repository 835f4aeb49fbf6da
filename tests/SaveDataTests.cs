/*
 * Exercises the save system end to end. Each test starts a server and logs in as a guest, changes
 * values through Secure or the data manager, then drives EngineLoop, relaunches or logs in again.
 * It then checks local values, the stored data version, and the server copy that ServerData()
 * returns with its VERSION and DATA fields. The cases cover version choice at login, batched and
 * pause-time uploads, a failed upload, the timed autosave, the settings save, first-launch grants
 * and migration of old keys.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

/// <summary>
/// Every test ends by asserting that EngineLoop recorded no exceptions, so a hidden error in the
/// save code fails the test even when the values match.
/// </summary>
public class SaveDataTests : LoginFlowTest
{
    [Fact]
    public void ALocalSaveNotOlderThanTheServersIsKeptAtLogin()
    {
        StartServer();
        GuestLogin();
        ServerData();
        // The local version is raised to "1000" so that it is not older than the server's, and the
        // local value must win.
        csDataReadWriteManager.SetCurrentUserDataVersion("1000");
        Assert.Equal("kept", RestartWithLocalOnly("LocalOnly", "kept"));
        Assert.Equal("1000", csDataReadWriteManager.GetCurrentUserDataVersion());
        Assert.Empty(EngineLoop.Exceptions);
    }

    [Fact]
    public void AFlushedValueComesBackFromTheServerOnTheNextLogin()
    {
        StartServer();
        GuestLogin();
        Secure.SetString("Saved", "on-server");
        // The server's version is captured before the relaunch; after login the local version must
        // match it, which shows the server save was taken.
        string version = ServerData().GetField("VERSION").str;
        Relaunch();
        Login(login => login.ButtonActionStart());
        Assert.Equal("on-server", Secure.GetString("Saved"));
        Assert.Equal(version, csDataReadWriteManager.GetCurrentUserDataVersion());
        Assert.Equal("Hero_56", csHeroInfoManager.GetKeyFromHeroSlot(0));
        Assert.Empty(EngineLoop.Exceptions);
    }

    [Fact]
    public void ChangedKeysReachTheServerAtTheBatchSizeAndOnPause()
    {
        StartServer();
        GuestLogin();
        // Flushing first empties the pending set, so only the loop's writes count toward the batch
        // size.
        csDataReadWriteManager.GetInstance().FlushData();
        for (int i = 0; i < csStaticGameSetting.UNITY_FLUSH_DATA_COUNT; i++)
        {
            Secure.SetString("Batch_" + i, i.ToString());
        }
        // The test expects that writing exactly UNITY_FLUSH_DATA_COUNT keys triggers an upload
        // that clears mChangedDataJson.
        Assert.Equal(0, csDataReadWriteManager.GetInstance().mChangedDataJson.Count);
        Secure.SetString("Paused", "Y");
        EngineLoop.ApplicationPause(true);
        // A single key left after the batch must be sent when the app pauses, not held until the
        // next batch.
        Assert.Equal(0, csDataReadWriteManager.GetInstance().mChangedDataJson.Count);
        EngineLoop.Run(0.5f);
        Valvivel.JSON.JSONObject data = ServerData().GetField("DATA");
        // Batch_19 is the write with i = 19, so this check needs UNITY_FLUSH_DATA_COUNT to be at
        // least 20.
        Assert.Equal("19", data.GetField("Batch_19").str);
        Assert.Equal("Y", data.GetField("Paused").str);
        Assert.Empty(EngineLoop.Exceptions);
    }

    /// <summary>An upload that gets no proper answer keeps its keys for the next flush, and a quit waiting on it
    /// goes on.</summary>
    [Fact]
    public void AFailedUploadKeepsItsKeysForTheNextFlush()
    {
        StartServer();
        GuestLogin();
        csDataReadWriteManager.GetInstance().FlushData();
        string server = csStaticGameSetting.Valvivel_API_Server;
        // Appending "/down" points uploads at an address that gives no proper answer.
        csStaticGameSetting.Valvivel_API_Server = server + "/down";
        Secure.SetString("Unsent", "Y");
        bool quit = false;
        csDataReadWriteManager.GetInstance().WaitForQuit(() => quit = true);
        // RunUntil waits at most 5 seconds; it returns true only if the quit callback fired
        // despite the failed upload.
        Assert.True(EngineLoop.RunUntil(() => quit, 5f));
        // The address is restored before ServerData(), so the final read reaches the working
        // server.
        csStaticGameSetting.Valvivel_API_Server = server;
        Assert.Equal("Y", ServerData().GetField("DATA").GetField("Unsent").str);
        Assert.Empty(EngineLoop.Exceptions);
    }

    [Fact]
    public void TheAutosaveWritesTheLocalFileThatTheNextStartReads()
    {
        StartServer();
        GuestLogin();
        Secure.SetString("Autosaved", "Y");
        // Running just past the save cycle offset gives the autosave time to write the local file.
        EngineLoop.Run(csStaticGameSetting.UNITY_LOCAL_SAVE_CYCLE_OFFSET + 0.5f);
        Relaunch();
        // No login happens after the relaunch, so the values checked below can only come from the
        // local file.
        csDataReadWriteManager.GetInstance().TryToStartSaveManager();
        Assert.Equal("Y", Secure.GetString("Autosaved"));
        Assert.Equal("Hero_56", csHeroInfoManager.GetKeyFromHeroSlot(0));
        Assert.Empty(EngineLoop.Exceptions);
    }

    [Fact]
    public void SaveInTheSettingsUploadsTheWholeSave()
    {
        StartServer();
        GuestLogin();
        Secure.SetString("Gone", "Y");
        ServerData();
        // Gone is set before ServerData() and removed only locally, so the null check below shows
        // that the settings save carried the removal.
        csDataReadWriteManager.GetInstance().RemoveString("Gone");
        OpenSettingsInVillage().ButtonActionSave();
        EngineLoop.Run(0.5f);
        Assert.Null(ServerData().GetField("DATA").GetField("Gone"));
        Assert.Empty(EngineLoop.Exceptions);
    }

    [Fact]
    public void FirstLaunchGrantsTheStarterHeroWeaponAndIncome()
    {
        StartServer();
        GuestLogin();
        Assert.Equal("Hero_56", csHeroInfoManager.GetKeyFromHeroSlot(0));
        Assert.Equal("6", csHeroInfoManager.GetHeroInfoValue("Hero_56", "StatPoint"));
        List<Dictionary<string, string>> items = csEquipItemManager.GetEquipItemList();
        Assert.Single(items);
        Assert.Equal("Item_Type_01", items[0]["KEY"]);
        // The count is compared as text, so 50 must render as "50".
        Assert.Equal("50", csCashItemInfoManager.GetInstance().GetItemCountCash(csCashItemInfoManager.CashStateType.CashStateType_INCOME).ToString());
        Assert.Equal(csStringUtill.GetGameVersion(), Secure.GetString("User_Start_Version"));
        Assert.Equal("Y", Secure.GetString("Update_05_22_1"));
        Assert.Equal("Y", ServerData().GetField("DATA").GetField("FirstSetting_Launch").str);
        Assert.Empty(EngineLoop.Exceptions);
    }

    [Fact]
    public void AnOldSaveIsMigratedAtTheNextLogin()
    {
        StartServer();
        GuestLogin();
        Secure.SetString("Update_05_06", "N");
        Secure.SetString("3_MAX_STAGE_LEVEL", "5");
        Secure.SetString("Update_05_15", "N");
        Secure.SetString("wanted_07_Clear_State", "Y");
        Secure.SetString("Update_05_22_1", "N");
        Secure.SetString("Update_05_08", "N");
        Secure.SetString("TotalLv_Get_State_3", "Y");
        Secure.SetString("Update_06_18_Equip_Pid", "N");
        SetHeroValue("Hero_56", "LEV", "5");
        SetHeroValue("Hero_56", "HeroEXP", "0");
        ServerData();
        Relaunch();
        Login(login => login.ButtonActionStart());
        Assert.Equal("5", Secure.GetString("MAX_STAGE_LEVEL_3"));
        Assert.Equal("1", Secure.GetString("MAX_STAGE_LEVEL_101"));
        Assert.Equal("7_", Secure.GetString("Wanted_Clear_Index"));
        string grade = csHeroInfoManager.GetHeroInfo_Table("Hero_56")["grade"].ToLower();
        // The expected EXP is the table's accure_exp for the hero's lowercased grade plus
        // "_lv_04"; for example, grade "A" reads row "a_lv_04".
        string floor = csTableManager.GetInstance().GetTableDataValue(csTableManager.TABLEKEY.TABLEKEY_CharEXP, grade + "_lv_04", "accure_exp");
        Assert.Equal(floor, csHeroInfoManager.GetHeroInfoValue("Hero_56", "HeroEXP"));
        Assert.Equal("Y", Secure.GetString("Update_05_22_1"));
        Assert.Equal("Y", Secure.GetString("Update_05_08_Get_State"));
        Assert.Equal("Y", Secure.GetString("Update_06_18_Equip_Pid"));
        // Either outcome of the migration passes: an enabled hero exists, or at least 3 box keys
        // were given.
        Assert.True(csHeroInfoManager.GetEnableHeroKeyList(false).Count > 0
            || csCashItemInfoManager.GetInstance().GetItemCountCashInt(csCashItemInfoManager.CashStateType.CashStateType_BOXKEY) >= 3);
        Assert.Empty(EngineLoop.Exceptions);
    }

    [Fact]
    public void AnOldSaveGetsTheMayTenthCompensationInTheVillage()
    {
        StartServer();
        GuestLogin();
        Secure.SetString("PremiumCard_Buy_State", "Y");
        Secure.SetString("PremiumCard_End_Date", Today);
        Secure.SetString("Salary_Get_Index", "8");
        // The gem count is parsed from its text form so that the 300-gem grant can be checked as a
        // long sum.
        long gems = long.Parse(csCashItemInfoManager.GetInstance().GetItemCountCash(csCashItemInfoManager.CashStateType.CashStateType_GEM).ToString());
        LoadScene("SceneVillage");
        Assert.Equal(gems + 300, long.Parse(csCashItemInfoManager.GetInstance().GetItemCountCash(csCashItemInfoManager.CashStateType.CashStateType_GEM).ToString()));
        List<string> titles = new List<string>();
        // Mail entries are found by scanning mInfoJson for keys that start with Local_Mail_ and
        // hold a Title field.
        foreach (string key in csDataReadWriteManager.GetInstance().mInfoJson.keys)
        {
            if (key.StartsWith("Local_Mail_") && Secure.GetJsonObject(key).HasField("Title"))
            {
                titles.Add(Secure.GetJsonObject(key).GetField("Title").str);
            }
        }
        Assert.Contains("Text1368", titles);
        Assert.Contains("Text1367", titles);
        Assert.Equal("Y", Secure.GetString("Update_05_10"));
        Assert.Empty(EngineLoop.Exceptions);
    }
}
