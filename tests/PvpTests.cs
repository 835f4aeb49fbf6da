using System.Collections.Generic;
using System.Net.Http;
using UnityEngine;
using Valvivel.JSON;
using Xunit;

public class PvpTests : PlayerTest
{
    static readonly string[] Party = { "Hero_56", "Hero_01", "Hero_02", "Hero_03", "Hero_21", "Hero_51" };

    static csPopupController Popups { get { return csPopupController.GetPopupController(); } }

    /// <summary>The text of the newest system message.</summary>
    static string SystemMessage()
    {
        csPopupSystem[] shown = Popups.GetComponentsInChildren<csPopupSystem>();
        return shown.Length == 0 ? null : shown[shown.Length - 1].mText.text;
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

    string mRival;

    /// <summary>A level-30 guest owning a party of six, with a rival to match (its leader stronger by _rivalBonus,
    /// every hero of both sides tougher by _bothCon), standing in the arena lobby.</summary>
    csPopupPvpController Lobby(int _rivalBonus = 0, int _bothCon = 0)
    {
        VillagePlayer(30);
        for (int i = 0; i < Party.Length; i++)
        {
            if (i > 0)
            {
                csHeroInfoManager.AddHeroCount(Party[i]);
            }
            csHeroInfoManager.AddValueHeroInfo(Party[i], "con", _bothCon);
        }
        csStringUtill.SetPlayerNickName("Tester");
        csHeroInfoManager.AddValueHeroInfo("Hero_56", "str", _rivalBonus);
        csHeroInfoManager.AddValueHeroInfo("Hero_56", "con", _rivalBonus);
        mRival = Rival("Rival");
        csHeroInfoManager.AddValueHeroInfo("Hero_56", "str", -_rivalBonus);
        csHeroInfoManager.AddValueHeroInfo("Hero_56", "con", -_rivalBonus);
        Live<csPopupAttendController>().ButtonActionClose();
        EngineLoop.Run(0.2f);
        csVillageGameController.GetVillageContrller().VillageButtonClick("DeugeonSelect");
        EngineLoop.Run(0.2f);
        Live<csPopupDungeonSelect>().ButtonActionSelectDungeon("Pvp");
        csPopupPvpController lobby = Live<csPopupPvpController>();
        Assert.True(EngineLoop.RunUntil(() => lobby.mEnemyNick.text == "Rival", 5f));
        return lobby;
    }

    /// <summary>Taps the hero in the party screen's list (rows of six).</summary>
    static void Pick(csPopupPvpUserHeroInfo _screen, string _hero)
    {
        int index = _screen.mPartyKeyList.IndexOf(_hero);
        GameObject row = _screen.mScrollView.PumbaGetItemList()[index / 6];
        row.GetComponent<csPopupPvpUserHeroList>().mItemList[index % 6].ButtonActionShowHeroInfoPopup();
    }

    /// <summary>Opens the party panel, picks the six heroes in the party screen and confirms.</summary>
    static void SetParty(csPopupPvpController _lobby)
    {
        _lobby.ButtonActionBattleReady(true);
        _lobby.mMyPartyInfoCom.ButtonActionSlot(0);
        foreach (string hero in Party)
        {
            Pick(_lobby.mUserPartyInfoPopup, hero);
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
        lobby.ButtonActionTopTenInfo(0);
        Assert.True(EngineLoop.RunUntil(() => lobby.mEnemyPartyInfoPopup.activeSelf, 5f));
        Assert.Equal("Rival", lobby.mEnemyInfoNick.text);
        Assert.Equal("LV. 30 <color=#FEAE07FF>(+0)</color>", lobby.mEnemyHeroName[0].text);
        lobby.ButtonActionEnemyInfoClose();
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
        Assert.True(EngineLoop.RunUntil(() => Live<csPopupPvpStartController>() != null, 2f));
        Assert.Equal("Rival", Live<csPopupPvpStartController>().mEnemyNickName.text);
        Assert.Equal("8,000", Live<csPopupPvpStartController>().mMyWanted.text);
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

    /// <summary>A lost battle: the fee stays spent, the wanted drops by 100, the streak ends and one arena point is paid.</summary>
    [Fact]
    public void ALostBattleLowersTheWantedAndPaysOnePoint()
    {
        csPopupPvpController lobby = Lobby(600);
        SetParty(lobby);
        csPlayerSecure.GetInstance().SetString("PvpWinCount", "3");
        csCashItemInfoManager.GetInstance().SetItemCountCash(csCashItemInfoManager.CashStateType.CashStateType_GOLD, 10000);
        lobby.ButtonActionBattleStart();
        Assert.True(Reached("ScenePlayGame"));
        Assert.True(EngineLoop.RunUntil(() => Live<csPopupPvpRewardController>() != null, 120f, 0.05f));
        csPopupPvpRewardController result = Live<csPopupPvpRewardController>();
        Assert.True(EngineLoop.RunUntil(() => result.mCurrentWantedText.text != string.Empty, 5f));
        Assert.Equal("Lose", result.mAnim.lastTrigger);
        Assert.Equal(7900, Count(csCashItemInfoManager.CashStateType.CashStateType_PVPWANTED));
        Assert.Equal(2000, Count(csCashItemInfoManager.CashStateType.CashStateType_GOLD));
        Assert.Equal(1, Count(csCashItemInfoManager.CashStateType.CashStateType_PVPPOINT));
        Assert.Equal("0", csPlayerSecure.GetInstance().GetString("PvpWinCount"));
        Assert.Empty(EngineLoop.Exceptions);
    }

    /// <summary>Two parties that cannot fall in the minute the arena allows: the timeout compares the heroes
    /// alive, an even count is a draw, the fee comes back and the wanted stays.</summary>
    [Fact]
    public void ADrawnBattleAtTheTimeoutRefundsTheFee()
    {
        csPopupPvpController lobby = Lobby(0, 100000);
        SetParty(lobby);
        csCashItemInfoManager.GetInstance().SetItemCountCash(csCashItemInfoManager.CashStateType.CashStateType_GOLD, 10000);
        lobby.ButtonActionBattleStart();
        Assert.True(Reached("ScenePlayGame"));
        Assert.True(EngineLoop.RunUntil(() => Live<csPopupPvpRewardController>() != null, 120f, 0.05f));
        csPopupPvpRewardController result = Live<csPopupPvpRewardController>();
        Assert.True(EngineLoop.RunUntil(() => result.mCurrentWantedText.text != string.Empty, 5f));
        Assert.Equal("FINISH", csStageController.GetInstance().mTimerText.text);
        Assert.Equal("Draw", result.mAnim.lastTrigger);
        Assert.Equal(8000, Count(csCashItemInfoManager.CashStateType.CashStateType_PVPWANTED));
        Assert.Equal(10000, Count(csCashItemInfoManager.CashStateType.CashStateType_GOLD));
        Assert.Empty(EngineLoop.Exceptions);
    }

    /// <summary>In auto mode the result counts down and, the arena still open, matches the next rival, pays
    /// the new wanted fee and starts the next battle in a new room.</summary>
    [Fact]
    public void AutoModeStartsTheNextBattleAfterTheCountdown()
    {
        csPopupPvpController lobby = Lobby();
        SetParty(lobby);
        lobby.ButtonActionAutoBattle();
        csCashItemInfoManager.GetInstance().SetItemCountCash(csCashItemInfoManager.CashStateType.CashStateType_GOLD, 20000);
        lobby.ButtonActionBattleStart();
        Assert.True(Reached("ScenePlayGame"));
        Assert.True(EngineLoop.RunUntil(() => Live<csPopupPvpRewardController>() != null, 120f, 0.05f));
        csPopupPvpRewardController result = Live<csPopupPvpRewardController>();
        Assert.True(EngineLoop.RunUntil(() => result.mCurrentWantedText.text != string.Empty, 5f));
        Assert.StartsWith("Auto_", result.mAnim.lastTrigger);
        long gold = Count(csCashItemInfoManager.CashStateType.CashStateType_GOLD);
        long wanted = Count(csCashItemInfoManager.CashStateType.CashStateType_PVPWANTED);
        Assert.True(EngineLoop.RunUntil(() => csPVPPlayerInfoManager.GetInstance().mRoomId == "\"R2\"", 10f));
        Assert.Equal(gold - wanted, Count(csCashItemInfoManager.CashStateType.CashStateType_GOLD));
        Assert.True(EngineLoop.RunUntil(() => result == null && Live<csPopupPvpStartController>() != null, 5f));
        Assert.Empty(EngineLoop.Exceptions);
    }

    /// <summary>No reward before a battle; a battle played today (a room and its result on the server) makes
    /// the day's and the season's rewards claimable once each on reopening the lobby: free gems and arena
    /// points for the day, arena points, honor, keys and heroes for the season, by grade.</summary>
    [Fact]
    public void TheDayAndSeasonRewardsAreClaimedOnceAfterABattle()
    {
        csPopupPvpController lobby = Lobby();
        SetParty(lobby);
        Assert.True(EngineLoop.RunUntil(() => lobby.mDayRewardButton.color.a == 0.5f, 5f));
        lobby.ButtonActionGetReward("day");
        Assert.Equal(LO.UILabelString("Text1669"), SystemMessage());
        string token = csSolrofenHttpManager.GetInstance().GetPlayerAccessToken();
        string room = Post("/sak/pvp/makeRoom", new Dictionary<string, string> { { "targetUserId", "2" } }, token).GetField("result").GetField("pvpKey").str;
        Post("/sak/pvp/resultRoom", new Dictionary<string, string> { { "roomId", room }, { "result", "W" } }, token);
        lobby.ButtonActionClose();
        EngineLoop.Step();
        Live<csPopupDungeonSelect>().ButtonActionSelectDungeon("Pvp");
        lobby = Live<csPopupPvpController>();
        lobby.mDayRewardButton.color = lobby.mSeasonRewardButton.color = new Color(1f, 1f, 1f, 0f);
        Assert.True(EngineLoop.RunUntil(() => lobby.mDayRewardButton.color.a == 1f && lobby.mSeasonRewardButton.color.a == 1f, 5f));
        long gems = Count(csCashItemInfoManager.CashStateType.CashStateType_GEMFREE);
        lobby.ButtonActionGetReward("day");
        Assert.Equal(gems + 20, Count(csCashItemInfoManager.CashStateType.CashStateType_GEMFREE));
        Assert.Equal(1, Count(csCashItemInfoManager.CashStateType.CashStateType_PVPPOINT));
        Assert.NotNull(Live<csPopupItemReceive>());
        Assert.True(EngineLoop.RunUntil(() => Post("/sak/pvp/checkReward", new Dictionary<string, string> { { "type", "day" } }, token).GetField("status").str == "-2", 5f));
        lobby.ButtonActionGetReward("day");
        Assert.Equal(LO.UILabelString("Text1668"), SystemMessage());
        Assert.Equal(gems + 20, Count(csCashItemInfoManager.CashStateType.CashStateType_GEMFREE));
        long honor = Count(csCashItemInfoManager.CashStateType.CashStateType_HONOR);
        lobby.ButtonActionGetReward("season");
        Assert.Equal(LO.UILabelString("Text1670"), SystemMessage());
        Assert.Equal(11, Count(csCashItemInfoManager.CashStateType.CashStateType_PVPPOINT));
        Assert.Equal(honor + 100, Count(csCashItemInfoManager.CashStateType.CashStateType_HONOR));
        Assert.True(Count(csCashItemInfoManager.CashStateType.CashStateType_BOXKEY) >= 5);
        Assert.True(EngineLoop.RunUntil(() => Post("/sak/pvp/checkReward", new Dictionary<string, string> { { "type", "week" } }, token).GetField("status").str == "-2", 5f));
        Assert.Empty(EngineLoop.Exceptions);
    }

    /// <summary>A swap of opponent costs 10 free gems and matches anew; with fewer gems it is refused.</summary>
    [Fact]
    public void ChangingTheOpponentCostsTenFreeGems()
    {
        csPopupPvpController lobby = Lobby();
        Rival("Second");
        // The first rival beats the second and moves away in points: the second is the nearest match now.
        string room = Post("/sak/pvp/makeRoom", new Dictionary<string, string> { { "targetUserId", "3" } }, mRival).GetField("result").GetField("pvpKey").str;
        Post("/sak/pvp/resultRoom", new Dictionary<string, string> { { "roomId", room }, { "result", "W" } }, mRival);
        csCashItemInfoManager.GetInstance().SetItemCountCash(csCashItemInfoManager.CashStateType.CashStateType_GEMFREE, 15);
        lobby.ButtonActionChangeEnemy();
        Live<csPopupNoticeCash>().ButtonActionOk();
        Assert.Equal(5, Count(csCashItemInfoManager.CashStateType.CashStateType_GEMFREE));
        Assert.True(EngineLoop.RunUntil(() => lobby.mEnemyNick.text == "Second", 5f));
        Assert.Equal("3", csPlayerSecure.GetInstance().GetString("Pvp_Enemy_UserId"));
        EngineLoop.Step();
        lobby.ButtonActionChangeEnemy();
        Live<csPopupNoticeCash>().ButtonActionOk();
        Assert.Equal(LO.UILabelString("Text1711"), SystemMessage());
        Assert.Equal(5, Count(csCashItemInfoManager.CashStateType.CashStateType_GEMFREE));
        Assert.Empty(EngineLoop.Exceptions);
    }

    /// <summary>When the server refuses the new match (here the session has expired), the opponent change gives its
    /// ten gems back and battle stays open.</summary>
    [Fact]
    public void ARefusedOpponentChangeGivesTheGemsBack()
    {
        csPopupPvpController lobby = Lobby();
        csCashItemInfoManager.GetInstance().SetItemCountCash(csCashItemInfoManager.CashStateType.CashStateType_GEMFREE, 15);
        PlayerPrefs.SetString("PlayerAccessToken", "expired");
        lobby.ButtonActionChangeEnemy();
        Live<csPopupNoticeCash>().ButtonActionOk();
        Assert.True(EngineLoop.RunUntil(() => Count(csCashItemInfoManager.CashStateType.CashStateType_GEMFREE) == 15, 5f));
        lobby.ButtonActionBattleReady(true);
        Assert.True(lobby.mMyPartyInfoPopup.gameObject.activeSelf);
        Assert.Empty(EngineLoop.Exceptions);
    }

    /// <summary>The party screen takes one leader and confirms only a full party; the battle starts only
    /// with a party of six sent and the entry fee in gold.</summary>
    [Fact]
    public void ABattleNeedsAFullPartyAndTheEntryFee()
    {
        csPopupPvpController lobby = Lobby();
        csHeroInfoManager.AddHeroCount("Hero_57");
        lobby.ButtonActionBattleStart();
        Assert.True(EngineLoop.RunUntil(() => SystemMessage() == LO.UILabelString("Text1724"), 5f));
        lobby.ButtonActionBattleReady(true);
        lobby.mMyPartyInfoCom.ButtonActionSlot(0);
        Pick(lobby.mUserPartyInfoPopup, "Hero_56");
        Pick(lobby.mUserPartyInfoPopup, "Hero_57");
        Assert.Equal(LO.UILabelString("Text1675"), SystemMessage());
        lobby.mUserPartyInfoPopup.ButtonActionClose();
        Assert.Equal(LO.UILabelString("Text1673"), SystemMessage());
        Assert.True(lobby.mUserPartyInfoPopup.gameObject.activeSelf);
        SetParty(lobby);
        csCashItemInfoManager.GetInstance().SetItemCountCash(csCashItemInfoManager.CashStateType.CashStateType_GOLD, 7999);
        lobby.ButtonActionBattleStart();
        Assert.True(EngineLoop.RunUntil(() => SystemMessage() == LO.UILabelString("Text689"), 5f));
        Assert.Equal(7999, Count(csCashItemInfoManager.CashStateType.CashStateType_GOLD));
        Assert.Equal("SceneVillage", UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
        Assert.Empty(EngineLoop.Exceptions);
    }
}
