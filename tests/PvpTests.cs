using System.Collections.Generic;
using System.Net.Http;
using System.Text.Json.Nodes;
using UnityEngine;
using UnityEngine.SceneManagement;
using Valvivel.JSON;
using Xunit;

public class PvpTests : PlayerTest
{
    static readonly List<string> Party = new List<string> { "Hero_56", "Hero_01", "Hero_02", "Hero_03", "Hero_21", "Hero_51" };

    /// <summary>Another player on the server, logged in as a guest from another device, with the given party
    /// (built in the game's own format); returns that player's id.</summary>
    string Rival(List<string> _heroes)
    {
        JSONObject heroes = new JSONObject();
        foreach (Dictionary<string, string> hero in csPVPPlayerInfoManager.GetInstance().CreateHeroInfo(_heroes))
        {
            heroes.Add(new JSONObject(hero));
        }
        using (HttpClient http = new HttpClient())
        {
            JsonNode login = JsonNode.Parse(http.PostAsync(mServer.BaseUrl + "/public/auth/login",
                new FormUrlEncodedContent(new Dictionary<string, string> { { "authType", "GUEST" }, { "authId", "rival-device" } })).Result.Content.ReadAsStringAsync().Result);
            HttpRequestMessage set = new HttpRequestMessage(HttpMethod.Post, mServer.BaseUrl + "/sak/pvp/setHeros")
            {
                Content = new FormUrlEncodedContent(new Dictionary<string, string> { { "heroInfo", heroes.ToString() } })
            };
            set.Headers.Add("accesstoken", (string)login["result"]["ACCESSTOKEN"]);
            Assert.Equal("1", (string)JsonNode.Parse(http.Send(set).Content.ReadAsStringAsync().Result)["status"]);
            return (string)login["result"]["USER_ID"];
        }
    }

    /// <summary>The arena lobby matches the rival; a fight is refused without a six-hero party and a new rival
    /// without the free gems; the player's six-hero party is then stored.</summary>
    [Fact]
    public void TheLobbyMatchesARivalAndStoresThePlayersParty()
    {
        VillagePlayer(10);
        foreach (string hero in Party.GetRange(1, 5))
        {
            csHeroInfoManager.AddHeroCount(hero);
        }
        string rival = Rival(Party);
        csPopupController.GetPopupController().ShowPvp();
        csPopupPvpController pvp = Live<csPopupPvpController>();
        Assert.True(EngineLoop.RunUntil(() => csPlayerSecure.GetInstance().GetString("Pvp_Enemy_UserId") == rival
            && csCashItemInfoManager.GetInstance().GetItemCountCashInt(csCashItemInfoManager.CashStateType.CashStateType_PVPWANTED) > 0, 5f));
        pvp.ButtonActionBattleStart();
        EngineLoop.Run(1f);
        Assert.Equal(LO.UILabelString("Text1724"), ((csPopupSystem)EngineLoop.ActiveBehaviours().FindLast(m => m is csPopupSystem)).mText.text);
        csCashItemInfoManager.GetInstance().SetItemCountCash(csCashItemInfoManager.CashStateType.CashStateType_GEMFREE, 0L);
        pvp.Listener("ChangeEnemy");
        Assert.Equal(LO.UILabelString("Text1711"), ((csPopupSystem)EngineLoop.ActiveBehaviours().FindLast(m => m is csPopupSystem)).mText.text);
        pvp.SettingUserHeroInfo(Party);
        EngineLoop.Run(1f);
        Assert.Equal("Hero_51", csHeroInfoManager.GetKeyFromPartyHeroSlot(20, 5));
        Assert.Equal("SceneVillage", SceneManager.GetActiveScene().name);
        Assert.Empty(EngineLoop.Exceptions);
    }

    /// <summary>An arena fight: a room is made on the server, both parties fight in the battle scene, the
    /// result is recorded by the server and rewarded; back in the village the arena reopens and the day's
    /// reward is claimed once, then the season's.</summary>
    [Fact]
    public void AnArenaBattleIsFoughtAndItsResultRecorded()
    {
        VillagePlayer(10);
        foreach (string hero in Party.GetRange(1, 5))
        {
            csHeroInfoManager.AddHeroCount(hero);
        }
        Rival(Party);
        csCashItemInfoManager.GetInstance().AddItemCountCash(csCashItemInfoManager.CashStateType.CashStateType_GOLD, new BigInteger(20000));
        csPopupController.GetPopupController().ShowPvp();
        csPopupPvpController pvp = Live<csPopupPvpController>();
        Assert.True(EngineLoop.RunUntil(() => csPlayerSecure.GetInstance().GetString("Pvp_Enemy_UserId") != string.Empty
            && csCashItemInfoManager.GetInstance().GetItemCountCashInt(csCashItemInfoManager.CashStateType.CashStateType_PVPWANTED) > 0, 5f));
        pvp.SettingUserHeroInfo(Party);
        EngineLoop.Run(0.5f);
        pvp.ButtonActionBattleStart();
        Assert.True(Reached("ScenePlayGame"));
        Assert.True(EngineLoop.RunUntil(() => Live<csPopupPvpRewardController>() != null, 120f, 0.05f));
        Assert.True(EngineLoop.RunUntil(() => csCashItemInfoManager.GetInstance().GetItemCountCashInt(csCashItemInfoManager.CashStateType.CashStateType_PVPPOINT) > 0, 5f));
        Assert.NotEqual("0", csPlayerSecure.GetInstance().GetString("PvpDayGetPoint"));
        Live<csPopupPvpRewardController>().ManualEnd();
        Assert.True(Reached("SceneVillage"));
        EngineLoop.Run(2f);
        pvp = Live<csPopupPvpController>();
        int gems = csCashItemInfoManager.GetInstance().GetItemCountCashInt(csCashItemInfoManager.CashStateType.CashStateType_GEMFREE);
        pvp.ButtonActionGetReward("day");
        EngineLoop.Run(2f);
        Assert.Equal(gems + 20, csCashItemInfoManager.GetInstance().GetItemCountCashInt(csCashItemInfoManager.CashStateType.CashStateType_GEMFREE));
        pvp.ButtonActionGetReward("day");
        Assert.Equal(LO.UILabelString("Text1668"), ((csPopupSystem)EngineLoop.ActiveBehaviours().FindLast(m => m is csPopupSystem)).mText.text);
        Assert.Equal(gems + 20, csCashItemInfoManager.GetInstance().GetItemCountCashInt(csCashItemInfoManager.CashStateType.CashStateType_GEMFREE));
        int honor = csCashItemInfoManager.GetInstance().GetItemCountCashInt(csCashItemInfoManager.CashStateType.CashStateType_HONOR);
        pvp.ButtonActionGetReward("season");
        EngineLoop.Run(2f);
        Assert.True(csCashItemInfoManager.GetInstance().GetItemCountCashInt(csCashItemInfoManager.CashStateType.CashStateType_HONOR) > honor);
        Assert.Empty(EngineLoop.Exceptions);
    }

    /// <summary>Auto arena: after a fight the result popup counts down and starts the next fight against a
    /// newly matched rival in a new room; the auto end button stops it and returns to the village.</summary>
    [Fact]
    public void AutoArenaStartsTheNextFightUntilStopped()
    {
        VillagePlayer(10);
        foreach (string hero in Party.GetRange(1, 5))
        {
            csHeroInfoManager.AddHeroCount(hero);
        }
        Rival(Party);
        csCashItemInfoManager.GetInstance().AddItemCountCash(csCashItemInfoManager.CashStateType.CashStateType_GOLD, new BigInteger(50000));
        csPopupController.GetPopupController().ShowPvp();
        csPopupPvpController pvp = Live<csPopupPvpController>();
        Assert.True(EngineLoop.RunUntil(() => csPlayerSecure.GetInstance().GetString("Pvp_Enemy_UserId") != string.Empty
            && csCashItemInfoManager.GetInstance().GetItemCountCashInt(csCashItemInfoManager.CashStateType.CashStateType_PVPWANTED) > 0, 5f));
        pvp.SettingUserHeroInfo(Party);
        EngineLoop.Run(0.5f);
        pvp.ButtonActionAutoBattle();
        pvp.ButtonActionBattleStart();
        Assert.True(Reached("ScenePlayGame"));
        Assert.True(EngineLoop.RunUntil(() => Live<csPopupPvpRewardController>() != null, 120f, 0.05f));
        string firstRoom = csPVPPlayerInfoManager.GetInstance().mRoomId;
        csPopupPvpRewardController first = Live<csPopupPvpRewardController>();
        first.AutoOn();
        Assert.True(EngineLoop.RunUntil(() => csPVPPlayerInfoManager.GetInstance().mRoomId != firstRoom, 20f));
        Assert.True(EngineLoop.RunUntil(() => Live<csPopupPvpRewardController>() != null && Live<csPopupPvpRewardController>() != first, 120f, 0.05f));
        Live<csPopupPvpRewardController>().ButtonActionAutoEnd();
        Assert.True(Reached("SceneVillage"));
        Assert.False(csPVPPlayerInfoManager.GetInstance().mAutoMode);
        Assert.Empty(EngineLoop.Exceptions);
    }
}
