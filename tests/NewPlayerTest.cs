using System.Collections.Generic;
using UnityEngine;
using Valvivel.JSON;

/// <summary>
/// A test that starts from a new player: the game's first-launch setup has run, as after a login.
/// </summary>
public abstract class NewPlayerTest : GameTest
{
    protected static csPlayerSecure Store { get { return csPlayerSecure.GetInstance(); } }

    protected NewPlayerTest()
    {
        csDataReadWriteManager.GetInstance().CheckFirstItemSetting();
    }

    /// <summary>Enters the village with every tutorial step done, as a returning player does.</summary>
    protected static csVillageGameController Village()
    {
        foreach (csTutorialManager.EnableTutoralState state in System.Enum.GetValues(typeof(csTutorialManager.EnableTutoralState)))
        {
            csTutorialManager.SetTutorialDone(state);
        }
        Store.SetString("GetAttendReward", "Y");
        Store.SetString("Attend_Get_Village_State", "Y");
        csStringUtill.SetPlayerNickName("Tester");
        UnityEngine.SceneManagement.SceneManager.LoadScene("SceneVillage");
        EngineLoop.Step();
        EngineLoop.Step();
        return csVillageGameController.GetVillageContrller();
    }

    /// <summary>Writes one field of a hero's record.</summary>
    protected static void SetHero(string _heroKey, string _field, string _value)
    {
        Dictionary<string, string> info = csHeroInfoManager.GetHeroInfo(_heroKey);
        info[_field] = _value;
        csHeroInfoManager.SetHeroInfo(_heroKey, info);
    }

    /// <summary>A scene controller the host has no scene for, laid out as the host lays out a scene.</summary>
    protected static T Lay<T>(string _name = "GameController", System.Action<T> _wire = null) where T : Component
    {
        GameObject obj = new GameObject(_name);
        obj.SetActive(false);
        T component = obj.AddComponent<T>();
        SceneLayout.Wire(component, 0);
        if (_wire != null)
        {
            _wire(component);
        }
        obj.SetActive(true);
        EngineLoop.Step();
        return component;
    }

    /// <summary>Owns destiny_01's three heroes, Hero_55 at _level, and opens the destiny popup in the village.</summary>
    protected static csPopupDestinyController Destiny(string _level)
    {
        csHeroInfoManager.AddHeroCount("Hero_02");
        csHeroInfoManager.AddHeroCount("Hero_55");
        csHeroInfoManager.AddHeroCount("Hero_60");
        SetHero("Hero_55", "LEV", _level);
        Village();
        csPopupController.GetPopupController().ShowDestiny();
        EngineLoop.Step();
        return Popup<csPopupDestinyController>();
    }

    /// <summary>The open popup of the scene's popup controller.</summary>
    protected static T Popup<T>() where T : Component
    {
        GameObject popup = csPopupController.GetPopupController().mCurrentPopup;
        return popup == null ? null : popup.GetComponent<T>();
    }

    /// <summary>The text of the newest toast (system message) the popup controller shows.</summary>
    protected static string Toast()
    {
        csPopupSystem[] toasts = csPopupController.GetPopupController().GetComponentsInChildren<csPopupSystem>();
        return toasts.Length == 0 ? null : toasts[toasts.Length - 1].mText.text;
    }

    /// <summary>The local mails stored in the player's data.</summary>
    protected static List<Dictionary<string, string>> LocalMails()
    {
        List<Dictionary<string, string>> mails = new List<Dictionary<string, string>>();
        string count = Store.GetString("Local_Mail_PidList");
        for (int i = 0; count != string.Empty && i < int.Parse(count); i++)
        {
            JSONObject mail = Store.GetJsonObject("Local_Mail_" + i);
            if (mail != null && mail.ToDictionary() != null)
            {
                mails.Add(mail.ToDictionary());
            }
        }
        return mails;
    }
}
