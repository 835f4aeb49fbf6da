using System.Collections.Generic;
using System.Net.Http;
using UnityEngine;
using Valvivel.JSON;
using Xunit;

public class PvpTests : PlayerTest
{
    static readonly string[] Party = { "Hero_56", "Hero_01", "Hero_02", "Hero_03", "Hero_21", "Hero_51" };

    static csPopupController Popups { get { return csPopupController.GetPopupController(); } }

    static int Count(csCashItemInfoManager.CashStateType _type)
    {
        return csCashItemInfoManager.GetInstance().GetItemCountCashInt(_type);
    }

    /// <summary>A form post to the server stand-in as the user holding _token; returns the reply.</summary>
    JSONObject Post(string _path, Dictionary<string, string> _form, string _token = "")
    {
        using (HttpClient http = new HttpClient())
        using (HttpRequestMessage request = new HttpRequestMessage(HttpMethod.Post, mServer.BaseUrl + _path) { Content = new FormUrlEncodedContent(_form) })
        {
            request.Headers.Add("accesstoken", _token);
            return new JSONObject(http.Send(request).Content.ReadAsStringAsync().Result);
        }
    }

    /// <summary>A second player, logged in from another device with the party a client builds from this player's heroes.</summary>
    string Rival(string _nick)
    {
        string token = Post("/public/auth/login", new Dictionary<string, string> { { "authType", "guest" }, { "authId", _nick } }).GetField("result").GetField("ACCESSTOKEN").str;
        Post("/public/user/setNick", new Dictionary<string, string> { { "nick", _nick } }, token);
        JSONObject heros = new JSONObject();
        foreach (Dictionary<string, string> hero in csPVPPlayerInfoManager.GetInstance().CreateHeroInfo(new List<string>(Party)))
        {
            heros.Add(new JSONObject(hero));
        }
        Post("/sak/pvp/setHeros", new Dictionary<string, string> { { "heroInfo", heros.ToString() } }, token);
        return token;
    }

    /// <summary>A level-30 guest owning a party of six, with a rival to match, standing in the arena lobby.</summary>
    csPopupPvpController Lobby()
    {
        VillagePlayer(30);
        for (int i = 1; i < Party.Length; i++)
        {
            csHeroInfoManager.AddHeroCount(Party[i]);
        }
        csStringUtill.SetPlayerNickName("Tester");
        Rival("Rival");
        Live<csPopupAttendController>().ButtonActionClose();
        EngineLoop.Run(0.2f);
        csVillageGameController.GetVillageContrller().VillageButtonClick("DeugeonSelect");
        EngineLoop.Run(0.2f);
        Live<csPopupDungeonSelect>().ButtonActionSelectDungeon("Pvp");
        csPopupPvpController lobby = Live<csPopupPvpController>();
        Assert.True(EngineLoop.RunUntil(() => lobby.mEnemyNick.text == "Rival", 5f));
        return lobby;
    }

    /// <summary>Opens the party panel, picks the six heroes in the party screen and confirms.</summary>
    static void SetParty(csPopupPvpController _lobby)
    {
        _lobby.ButtonActionBattleReady(true);
        _lobby.mMyPartyInfoCom.ButtonActionSlot(0);
        foreach (string hero in Party)
        {
            _lobby.mUserPartyInfoPopup.SetPartyHero(hero);
        }
        _lobby.mUserPartyInfoPopup.ButtonActionClose();
        Assert.True(EngineLoop.RunUntil(() => !_lobby.mUserPartyInfoPopup.gameObject.activeSelf, 5f));
    }

    /// <summary>The lobby loads the matched rival, the player's default standing and the top ten, and
    /// the party picked in the party screen goes to the server.</summary>
    [Fact]
    public void TheLobbyMatchesARivalAndSendsThePartyToTheServer()
    {
        csPopupPvpController lobby = Lobby();
        Assert.Equal(8000, Count(csCashItemInfoManager.CashStateType.CashStateType_PVPWANTED));
        Assert.True(EngineLoop.RunUntil(() => lobby.mTopTenNick[0].text == "Rival", 5f));
        SetParty(lobby);
        Assert.Equal(Party, csHeroInfoManager.GetKeyFromBattleHeroKey(20).ToArray());
        Assert.Equal("8,000", lobby.mMyPartyInfoCom.mPvpPriceText.text);
        Assert.Equal("LV. 1<color=#FFFFFFFF>(0)</color>", lobby.mMyPartyInfoCom.mLevelText[5].text);
        JSONObject rank = Post("/sak/pvp/getRank", new Dictionary<string, string>(), csSolrofenHttpManager.GetInstance().GetPlayerAccessToken());
        Assert.Equal(2, rank.GetField("result").Count);
        Assert.Empty(EngineLoop.Exceptions);
    }

    /// <summary>The battle and its result: the time check, the entry fee of the player's wanted gold, a room
    /// on the server, both parties fighting in the play scene until the rival's leader falls, the win sent
    /// to the server (wanted +100, the rival's wanted in gold, a point for the streak), then back home.</summary>
    [Fact]
    public void AWonBattlePaysTheRivalsWantedAndRaisesThePlayers()
    {
        csPopupPvpController lobby = Lobby();
        csHeroInfoManager.AddValueHeroInfo("Hero_56", "str", 600);
        csHeroInfoManager.AddValueHeroInfo("Hero_56", "con", 600);
        SetParty(lobby);
        csCashItemInfoManager.GetInstance().SetItemCountCash(csCashItemInfoManager.CashStateType.CashStateType_GOLD, 10000);
        lobby.ButtonActionBattleStart();
        Assert.True(Reached("ScenePlayGame"));
        Assert.Equal(2000, Count(csCashItemInfoManager.CashStateType.CashStateType_GOLD));
        Assert.True(EngineLoop.RunUntil(() => Live<csPopupPvpRewardController>() != null, 120f, 0.05f));
        csPopupPvpRewardController result = Live<csPopupPvpRewardController>();
        Assert.True(EngineLoop.RunUntil(() => result.mCurrentWantedText.text != string.Empty, 5f));
        Assert.Equal("Win", result.mAnim.lastTrigger);
        Assert.Equal(8100, Count(csCashItemInfoManager.CashStateType.CashStateType_PVPWANTED));
        Assert.Equal(10000, Count(csCashItemInfoManager.CashStateType.CashStateType_GOLD));
        Assert.Equal(1, Count(csCashItemInfoManager.CashStateType.CashStateType_PVPPOINT));
        Assert.Equal("1", csPlayerSecure.GetInstance().GetString("PvpWinCount"));
        result.ButtonActionAutoEnd();
        Assert.True(Reached("SceneVillage"));
        Assert.Empty(EngineLoop.Exceptions);
    }
}
