/*
 * Keeps the player's login state (type, id, email) in a string dictionary that is persisted as a
 * JSON file under the app's persistent data path, with each key and value passed through
 * csStringUtill.SimpleEncrypt. GetInstance builds the single instance on a new GameObject and runs
 * CustomInit, which sets the file path, loads the saved entries, starts the Google bridge and
 * hooks the Facebook events. Google and Facebook login attempts end in LoginDoneAction or
 * LoginFailAction, which forward the type code ("G", "F" or "guest"), uid and email to the static
 * delegates.
 */
using System;
using System.IO;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using Valvivel.JSON;

public class csSolrofenAccountManager : MonoBehaviour
{

    /// <summary>
    /// Assigned only inside GetInstance, so any other path to the component leaves it null.
    /// </summary>
    public static csSolrofenAccountManager _instance = null;
    public string mFilePath = string.Empty;
    /// <summary>
    /// Entries live in memory; only SetLoginAccountInfo with _isSave true or AccountDataSave writes
    /// them to mFilePath.
    /// </summary>
    public Dictionary<string, string> mAccountInfo = new Dictionary<string, string>();

    public enum LoginType
    {
        LoginType_GooglePlus,
        LoginType_Facebook,
        LoginType_AppleGameCenter,
        LoginType_Guest
    };

    public delegate void RequestUserLoginDone(string _type, string _uid, string _email);
    /// <summary>
    /// Static, so subscribers stay attached regardless of which instance raises the event.
    /// </summary>
    public static RequestUserLoginDone OnRequestUserInfo;

    public delegate void RequestUserLoginFail(string _type);
    public static RequestUserLoginFail OnRequestUserLoginFail;

    void Awake()
    {
        // Awake runs during AddComponent in GetInstance, before CustomInit, so the object survives
        // scene loads before any data is loaded.
        DontDestroyOnLoad(this.gameObject);
    }

    public static csSolrofenAccountManager GetInstance()
    {
        if (_instance == null)
        {
            GameObject containerObject = new GameObject("SolrofenAccountManager");
            _instance = containerObject.AddComponent<csSolrofenAccountManager>();
            _instance.CustomInit();
        }

        return _instance;
    }

    void CustomInit()
    {
        // Must come before LoadAccountData, which reads from mFilePath.
        InitPathInfo();
        LoadAccountData();

        LCGoogleLoginBridge.InitWithClientIDDefault();     

        /***************
         * Init Facebook
         * **************/
        SPFacebook.OnInitCompleteAction += OnInit;
        SPFacebook.OnAuthCompleteAction += OnAuth;
        SPFacebook.OnUserDataRequestCompleteAction += OnUserDataLoaded;
        // The handlers are attached before Init so the completion callback reaches OnInit.
        SPFacebook.Instance.Init();
    }

    public void InitPathInfo()
    {
        mFilePath = Application.persistentDataPath + "/accountInfo";
    }

    public Dictionary<string, string> GetLoginInfo()
    {

        string loginType = GetLoginAccountInfo("GAME_INFO_LOGIN_TYPE");

        // GetLoginAccountInfo returns an empty string for a missing key, so a never-set type and
        // one cleared by ClearUserLoginInfo both count as not logged in.
        if (loginType == String.Empty)
        {
            Debug.Log("Not Logined");
            return null;
        }

        Dictionary<string, string> loginInfo = new Dictionary<string, string>();

        string loginUid = GetLoginAccountInfo("GAME_INFO_LOGIN_ID");
        string loginEmail = GetLoginAccountInfo("GAME_INFO_USER_EMAIL");

        loginInfo["TYPE"] = loginType;
        loginInfo["UID"] = loginUid;
        loginInfo["EMAIL"] = loginEmail;

        return loginInfo;

    }


    public void SetUserLoginInfo(string _userLoginType, string _userLoginUid, string _userLoginEmail)
    {
        SetLoginAccountInfo("GAME_INFO_LOGIN_TYPE", _userLoginType, false);
        SetLoginAccountInfo("GAME_INFO_LOGIN_ID", _userLoginUid, false);
        // Only the last call saves, so the three values reach the file in a single write.
        SetLoginAccountInfo("GAME_INFO_USER_EMAIL", _userLoginEmail, true);
    }

    public void ClearUserLoginInfo()
    {
        // The three entries are cleared, saved and the login scene is loaded inside the callback
        // handed to FlushData, not directly here.
        csDataReadWriteManager.GetInstance().FlushData(delegate()
        {
            SetLoginAccountInfo("GAME_INFO_LOGIN_TYPE", String.Empty, false);
            SetLoginAccountInfo("GAME_INFO_LOGIN_ID", String.Empty, false);
            SetLoginAccountInfo("GAME_INFO_USER_EMAIL", String.Empty, true);
            SceneManager.LoadScene("SceneLogin");
        });
    }

    public void LoginAccount(LoginType _loginType)
    {
        bool isOffLineMode = false;

        if (_loginType == LoginType.LoginType_GooglePlus)
        {
            if (isOffLineMode == true)
                return;

            // googleLogin
            TryToGoogleLogin();
        }
        else if (_loginType == LoginType.LoginType_Facebook)
        {
            if (isOffLineMode == true)
                return;

            Debug.Log("Try To Facebook Login");
            // FacebookLogin
            SPFacebook.Instance.Login();

        }
        else if (_loginType == LoginType.LoginType_AppleGameCenter)
        {

            if (isOffLineMode == true)
                return;
        }
        else if (_loginType == LoginType.LoginType_Guest)
        {
            // Guest login has no provider round trip: it reports at once with the device UID and
            // the literal "NULL" as email.
            LoginDoneAction("guest", csStringUtill.GetDeviceUID(), "NULL" );
        }
    }

    public void LogoutAccount()
    {        
		// The stored type code picks which provider to sign out of; "A" and "guest" need no
		// provider call but still reach ClearUserLoginInfo.
		string loginType = GetLoginAccountInfo("GAME_INFO_LOGIN_TYPE"); // "guest", "G", "F"
        if (loginType == "G")
        {
            LCGoogleLoginBridge.LogoutUser();
        }
        else if (loginType == "F")
        {
            SPFacebook.Instance.Logout();
        }
        else if (loginType == "A")
        {
        }
        else if (loginType == "guest")
        {
            // no action
        }

        ClearUserLoginInfo();

    }

    public void TryToGoogleLogin()
    {

        // On success the bridge's user id and email are reported under type "G"; otherwise a
        // failure for "G" is raised.
        System.Action<bool> onAuthFinished = delegate (bool loggedIn) {

            if (loggedIn)
            {
                string googleID = LCGoogleLoginBridge.GSIUserID();
                string googleEmail = LCGoogleLoginBridge.GSIEmail();

                LoginDoneAction("G", googleID, googleEmail);

            }
            else
            {
                LoginFailAction("G");
            }
        };

        LCGoogleLoginBridge.LoginUserBasic(onAuthFinished);
    }



    private void OnInit()
    {
        // With a saved login and an active Facebook session the user data is requested again; with
        // no saved login any leftover Facebook session is logged out.
        Dictionary<string, string> loginInfo = csSolrofenAccountManager.GetInstance().GetLoginInfo();

        if (loginInfo != null)
        {
            if (SPFacebook.Instance.IsLoggedIn)
            {
                GetMakedLoginUserInfo();
            }
        }
        else
        {
            SPFacebook.Instance.Logout();
        }

    }


    private void OnAuth(FB_Result result)
    {
        if (SPFacebook.Instance.IsLoggedIn)
        {
            Debug.Log("Facebook OnAuth  1");

            GetMakedLoginUserInfo();

        }
        else
        {
            Debug.Log("Facebook OnAuth  2");
            LoginFailAction("F");
        }
    }

    private void GetMakedLoginUserInfo()
    {
        Debug.Log("Facebook GetMakedLoginUserInfo  1");

        Dictionary<string, string> loginInfo = GetLoginInfo();

        string loginType = GetLoginAccountInfo("GAME_INFO_LOGIN_TYPE");
        // A saved type of "G", "F" or "A" stops the data request, so LoadUserData runs only when
        // the saved type is empty or another code such as "guest".
        if (loginType == "G" || loginType == "F" || loginType == "A")
            return;

        Debug.Log("Facebook GetMakedLoginUserInfo  2");

        SPFacebook.Instance.LoadUserData();

    }

    private void OnUserDataLoaded(FB_Result result)
    {
        if (result.IsSucceeded)
        {
            // Null id or email becomes the string "NULL", matching the email placeholder used for
            // guest login.
            String faceBookUID = string.Empty;
            if (SPFacebook.Instance.UserId == null)
            {
                faceBookUID = "NULL";
            }
            else
            {
                faceBookUID = SPFacebook.Instance.UserId;
            }

            string facebookEmail = string.Empty;
            if (SPFacebook.Instance.userInfo.Email == null)
            {
                facebookEmail = "NULL";
            }
            else
            {
                facebookEmail = SPFacebook.Instance.userInfo.Email;
            }
            // Auth Done! Goto Next !!
            LoginDoneAction("F", faceBookUID, facebookEmail);           
        }
        else
        {
            Debug.Log("Opps, user data load failed, something was wrong");
            LoginFailAction("F");
        }
    }

    public void AccountDataSave()
    {
        JSONObject jsonSaveData = new JSONObject();

        foreach (KeyValuePair<string, string> pairItem in mAccountInfo)
        {
            // Both key and value are encrypted, so the file holds no plain key names;
            // LoadAccountData decrypts both sides to restore them.
            jsonSaveData.AddField(csStringUtill.SimpleEncrypt(pairItem.Key), csStringUtill.SimpleEncrypt(pairItem.Value));
        }

        string jsonString = jsonSaveData.ToString();

        File.WriteAllText(mFilePath, jsonString);
    }

    public void LoadAccountData()
    {
        string accountDataPath = mFilePath;

        if (File.Exists (accountDataPath))
        {
            string jsonString = File.ReadAllText(accountDataPath);

            try
            {
                JSONObject jsonObject = new JSONObject(jsonString, -2, false, false);
                // The dictionary is cleared only after the constructor returns, so the old entries
                // remain if that step throws.
                mAccountInfo.Clear();

                foreach (string key in jsonObject.keys)
                {
                    string decKey = csStringUtill.SimpleDecrypt(key);
                    string decValue = csStringUtill.SimpleDecrypt(jsonObject.GetField(key).str);

                    // If decryption throws partway, the exception is logged and only the entries
                    // read before it are kept.
                    mAccountInfo[decKey] = decValue;
                }
            }
            catch (Exception e)
            {
                Debug.Log("Exception e:" + e.Message.ToString());
            }
        }
        else
        {
            Debug.Log("Account File is Not Find");
            // Creates an empty file when none exists; the dictionary stays as it was.
            FileStream cloudDataFile = File.Create(accountDataPath);
            cloudDataFile.Close();
        }

    }

    public string GetLoginAccountInfo(string _key)
    {
        if (mAccountInfo.ContainsKey (_key))
        {
            return mAccountInfo[_key];
        }else
        {
            return string.Empty;
        }
    }

    public void SetLoginAccountInfo(string _key, string _value, bool _isSave)
    {
        // Overwrites any earlier value for the same key.
        mAccountInfo[_key] = _value;

        if (_isSave == true)
        {
            AccountDataSave();
        }
    }

    public void LoginDoneAction(string _loginType, string _uid , string _email)
    {
        // The null check keeps a login with no subscriber from throwing.
        if (OnRequestUserInfo != null)
        {
            OnRequestUserInfo(_loginType, _uid, _email);
        }
    }

    public void LoginFailAction(string _loginType)
    {
        if (OnRequestUserLoginFail != null)
        {
            OnRequestUserLoginFail(_loginType);
        }
    }

}
