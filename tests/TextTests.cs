/*
 * Checks the nickname popup's wording when a name is taken: a second client posts straight to the
 * server to log in as another guest and claim the name, then this player tries the same name.
 */
using System.Collections.Generic;
using System.Net.Http;
using UnityEngine;
using Valvivel.JSON;
using Xunit;

/// <summary>The local_text table's wording on the branches that show it.</summary>
public class TextTests : VillagePlayerTest
{
    /// <summary>Another device's request to the server stand-in.</summary>
    JSONObject Post(string _path, Dictionary<string, string> _form, string _token)
    {
        using (HttpClient http = new HttpClient())
        using (HttpRequestMessage request = new HttpRequestMessage(HttpMethod.Post, mServer.BaseUrl + _path) { Content = new FormUrlEncodedContent(_form) })
        {
            // The token goes in an accesstoken header; Send and Result block until the reply,
            // whose body is parsed as JSON.
            request.Headers.Add("accesstoken", _token);
            return new JSONObject(http.Send(request).Content.ReadAsStringAsync().Result);
        }
    }

    [Fact]
    public void ANicknameAnotherPlayerHoldsIsReportedAsTaken()
    {
        LoginToVillage();
        JSONObject login = Post("/public/auth/login", new Dictionary<string, string> { { "authType", "guest" }, { "authId", "other-device" } }, string.Empty);
        // The other player's token comes from the login reply's result.ACCESSTOKEN field.
        Post("/public/user/setNick", new Dictionary<string, string> { { "nick", "Keeper" } }, login.GetField("result").GetField("ACCESSTOKEN").str);
        Secure.SetString("CURRENT_PLAYER_LANGUAGE", "en");
        Popups.ShowNickName();
        csPopupNickNameController nick = Popup<csPopupNickNameController>();
        nick.mInputText.text = "Keeper";
        nick.ButtonActionOk();
        Assert.True(EngineLoop.RunUntil(() => nick.mErrorText.text != string.Empty, 5f));
        Assert.Equal("Name is already taken.", nick.mErrorText.text);
        // The refused name is not stored, so the player's nickname stays empty.
        Assert.Equal(string.Empty, csStringUtill.GetPlayerNickName());
    }
}
