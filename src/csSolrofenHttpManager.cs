/*
 * Wraps the game's HTTP calls to its backend servers as one MonoBehaviour singleton that survives
 * scene loads, so coroutines started on it keep running across scenes. Each public request method
 * builds a WWWForm body, and most also build a header dictionary through CreateSolrofenHttpHeader.
 * It then starts a coroutine that waits on the WWW object, parses the reply with JSONObject and
 * calls the caller's delegate. The access token and player UID are stored in PlayerPrefs, and many
 * methods read the token before sending. The coupon-user id goes to csPlayerSecure. Each region
 * has its own delegate type and its own response coroutine, and they differ in which status
 * strings lead to a callback.
 */
using UnityEngine;
using System.Collections;
using Valvivel.JSON;
using System.Collections.Generic;
using System;

/// <summary>
/// Callers reach it through GetInstance(). Every request runs as a coroutine on this component, so
/// results always come back later through a delegate and never as a return value.
/// </summary>
public class csSolrofenHttpManager : MonoBehaviour {
        
    /// <summary>
    /// Set only by GetInstance(); Awake does not assign it.
    /// </summary>
    public static csSolrofenHttpManager _instance;

    /// <summary>
    /// Callback for the general, account and PVP requests: the parsed reply plus a status mapped
    /// from its "status" field.
    /// </summary>
    public delegate void HttpResponser(JSONObject _resultObject, ResponseStatus _status);

    /// <summary>
    /// The numeric values match the status strings the server sends. That is why ResponseDelegate
    /// can turn a string such as "98" straight into a member with int.Parse and a cast.
    /// </summary>
    public enum ResponseStatus {
        ResponseStatus_Client_Error = -100,
        ResponseStatus_Error = -4,
        ResponseStatus_ParamError = -3,
        ResponseStatus_DB_Error = -2,
        ResponseStatus_Fail = -1,
        ResponseStatus_Success = 1,
        ResponseStatus_Game_Version_Error = 97,
        ResponseStatus_Data_Version_Error = 98,
        ResponseStatus_Toten_Expire = 99,
    }


    #region Unity Functions
    /// <summary>
    /// Keeps the host GameObject alive across scene loads, so pending request coroutines are not
    /// stopped when a scene is unloaded.
    /// </summary>
    void Awake() {
        DontDestroyOnLoad(gameObject);
    }

    /// <summary>
    /// Lazily creates a GameObject and adds this component on the first call; later calls return
    /// the same instance. Unity's == null check also treats a destroyed component as null, and in
    /// that case a fresh object is built.
    /// </summary>
    public static csSolrofenHttpManager GetInstance() {
        if (_instance == null) {
            GameObject singletonObject = new GameObject("SolrofenHttpManager");
            _instance = singletonObject.AddComponent<csSolrofenHttpManager>();
        }

        return _instance;
    }
    #endregion


    #region ValviVel Http Server Default Disaptcher Function

    /// <summary>
    /// Fetches a static state JSON with a plain GET (WWW with only a URL), sending no headers; the
    /// form built above is not sent.
    /// </summary>
    public void CheckVersionState(HttpResponser _responseDelegate) {
        WWWForm _data = new WWWForm();
        _data.AddField("deviceType", "A");

        StartCoroutine(ResponseDelegate(new WWW(csStaticGameSetting.Valvivel_StateServer + "/game.state/SAK/state.json"), _responseDelegate, false));
    }

    /// <summary>
    /// Posts device type, device UID, auth type and auth id to the login endpoint with full
    /// headers. The raw reply is logged because ResponseDelegate gets true for its log flag.
    /// </summary>
    public void CheckPlayerLogin(HttpResponser _responseDelegate, string _authType = "guest", string _auth_uid = "testUID") {
        WWWForm _data = new WWWForm();
        _data.AddField("deviceType", "A");
        _data.AddField("deviceId", csStringUtill.GetDeviceUID());
        _data.AddField("authType", _authType);
        _data.AddField("authId", _auth_uid);

        Dictionary<string, string> _header = CreateSolrofenHttpHeader(new string[] { "accesstoken", "device", "dataversion", "appversion" });

        StartCoroutine(ResponseDelegate(new WWW(csStaticGameSetting.Valvivel_API_Server + "/public/auth/login", _data.data, _header), _responseDelegate, true));
    }

    /// <summary>
    /// Same form and headers as CheckPlayerLogin, but posted to the connect endpoint; the reply is
    /// also logged.
    /// </summary>
    public void CheckPlayerLogin_Addition(HttpResponser _responseDelegate, string _authType = "guest", string _auth_uid = "testUID") {
        WWWForm _data = new WWWForm();
        _data.AddField("deviceType", "A");
        _data.AddField("deviceId", csStringUtill.GetDeviceUID());
        _data.AddField("authType", _authType);
        _data.AddField("authId", _auth_uid);

        Dictionary<string, string> _header = CreateSolrofenHttpHeader(new string[] { "accesstoken", "device", "dataversion", "appversion" });

        StartCoroutine(ResponseDelegate(new WWW(csStaticGameSetting.Valvivel_API_Server + "/public/auth/connect", _data.data, _header), _responseDelegate, true));

    }

    /// <summary>
    /// Posts a type/exp pair to the log endpoint with full headers and logs the reply. There is no
    /// token check, so it is sent even when no token is stored.
    /// </summary>
    public void PlayerLogToServer(HttpResponser _responseDelegate, string _type, string _exp) {
        WWWForm _data = new WWWForm();
        _data.AddField("type", _type);
        _data.AddField("exp", _exp);

        Dictionary<string, string> _header = CreateSolrofenHttpHeader(new string[] { "accesstoken", "device", "dataversion", "appversion" });

        StartCoroutine(ResponseDelegate(new WWW(csStaticGameSetting.Valvivel_API_Server + "/public/log/set", _data.data, _header), _responseDelegate, true));
    }


    /// <summary>
    /// Sends only when a stored access token exists; otherwise no request is made and the delegate
    /// is never called.
    /// </summary>
    public void CheckCoupon(HttpResponser _responseDelegate, string _couponNumber) {

        string _accessToken = GetPlayerAccessToken();

        if (_accessToken == string.Empty) {
        }
        else {
            Dictionary<string, string> _header = CreateSolrofenHttpHeader(new string[] { "accesstoken", "device", "dataversion", "appversion" });

            WWWForm _data = new WWWForm();
            _data.AddField("couponId", _couponNumber);

            StartCoroutine(ResponseDelegate(new WWW(csStaticGameSetting.Valvivel_API_Server + "/public/coupon/check", _data.data, _header), _responseDelegate, false));
        }
    }

    public void UseCoupon(HttpResponser _responseDelegate, string _couponNumber) {

        string _accessToken = GetPlayerAccessToken();

        if (_accessToken == string.Empty) {
        }
        else {
            // Unlike the other token-guarded calls, this header omits "dataversion" and carries
            // only package, accesstoken, device and appversion.
            Dictionary<string, string> _header = CreateSolrofenHttpHeader(new string[] { "accesstoken", "device", "appversion" });

            WWWForm _data = new WWWForm();
            _data.AddField("couponId", _couponNumber);
            StartCoroutine(ResponseDelegate(new WWW(csStaticGameSetting.Valvivel_API_Server + "/public/coupon/use", _data.data, _header), _responseDelegate, false));
        }
    }

    /// <summary>
    /// Empty POST body; the data the server needs comes from the headers built just above.
    /// </summary>
    public void GetMailList(HttpResponser _responseDelegate) {
        string _accessToken = GetPlayerAccessToken();

        if (_accessToken == string.Empty) {
        }
        else {
            Dictionary<string, string> _header = CreateSolrofenHttpHeader(new string[] { "accesstoken", "device", "dataversion", "appversion" });

            WWWForm _data = new WWWForm();

            StartCoroutine(ResponseDelegate(new WWW(csStaticGameSetting.Valvivel_API_Server + "/public/mail/getList", _data.data, _header), _responseDelegate, false));
        }
    }

    /// <summary>
    /// Sends the mail number in the form and is guarded by the stored token like the other mail
    /// calls.
    /// </summary>
    public void ReadMail(HttpResponser _responseDelegate, string _mailNo) {
        string _accessToken = GetPlayerAccessToken();

        if (_accessToken == string.Empty) {
        }
        else {
            Dictionary<string, string> _header = CreateSolrofenHttpHeader(new string[] { "accesstoken", "device", "dataversion", "appversion" });

            WWWForm _data = new WWWForm();
            _data.AddField("mailNo", _mailNo);

            StartCoroutine(ResponseDelegate(new WWW(csStaticGameSetting.Valvivel_API_Server + "/public/mail/getList", _data.data, _header), _responseDelegate, false));
        }
    }

    /// <summary>
    /// Posts the mail number to the delete endpoint; no request is made when no token is stored.
    /// </summary>
    public void DeleteMail(HttpResponser _responseDelegate, string _mailNo) {
        string _accessToken = GetPlayerAccessToken();

        if (_accessToken == string.Empty) {
        }
        else {
            Dictionary<string, string> _header = CreateSolrofenHttpHeader(new string[] { "accesstoken", "device", "dataversion", "appversion" });

            WWWForm _data = new WWWForm();
            _data.AddField("mailNo", _mailNo);

            StartCoroutine(ResponseDelegate(new WWW(csStaticGameSetting.Valvivel_API_Server + "/public/mail/delete", _data.data, _header), _responseDelegate, false));
        }
    }

    /// <summary>
    /// The only token-guarded call that logs both when it skips for a missing token and when it
    /// starts. It also passes true, so the raw reply is logged.
    /// </summary>
    public void GetUserDataAll(HttpResponser _responseDelegate) {

        string _accessToken = GetPlayerAccessToken();

        if (_accessToken == string.Empty) {
            Debug.Log("accessToken == Error");
        }
        else {
            Debug.Log("GetUserDataAll Start");
            Dictionary<string, string> _header = CreateSolrofenHttpHeader(new string[] { "accesstoken", "device", "dataversion", "appversion" });

            WWWForm _data = new WWWForm();
            _data.AddField("Func", "/userdata/getAll");

            StartCoroutine(ResponseDelegate(new WWW(csStaticGameSetting.Valvivel_API_Server + "/public/userdata/getAll", _data.data, _header), _responseDelegate, true));
        }
    }

    public void SetUserDataAll(HttpResponser _responseDelegate, JSONObject _userData) {

        string _accessToken = GetPlayerAccessToken();

        if (_accessToken == string.Empty) {
        }
        else {
            Dictionary<string, string> _header = CreateSolrofenHttpHeader(new string[] { "accesstoken", "device", "dataversion", "appversion" });

            WWWForm _data = new WWWForm();
            // The user data JSON is turned to text and URL-escaped before it is added to the form.
            _data.AddField("userdata", WWW.EscapeURL(_userData.ToString()));

            Debug.Log("Data Save Success ==== " + _userData.ToString());
            StartCoroutine(ResponseDelegate(new WWW(csStaticGameSetting.Valvivel_API_Server + "/public/userdata/setAll", _data.data, _header), _responseDelegate, false));
        }
    }

    /// <summary>
    /// Copies each requested key, in list order, into a JSONObject and sends its text as
    /// "elementKeys". For example, the keys gold and level go out as that object's serialized form.
    /// An empty list sends the serialized empty object.
    /// </summary>
    public void GetUserDataElement(HttpResponser _responseDelegate, List<string> _container) {

        string _accessToken = GetPlayerAccessToken();

        if (_accessToken == string.Empty) {
        }
        else {
            Dictionary<string, string> _header = CreateSolrofenHttpHeader(new string[] { "accesstoken", "device", "dataversion", "appversion" });

            WWWForm _data = new WWWForm();
            JSONObject _elementKeys = new JSONObject();

            for (int i = 0; i < _container.Count; i++) {
                _elementKeys.Add(_container[i]);
            }

            _data.AddField("elementKeys", _elementKeys.ToString());

            StartCoroutine(ResponseDelegate(new WWW(csStaticGameSetting.Valvivel_API_Server + "/public/userdata/getElements", _data.data, _header), _responseDelegate, false));
        }
    }

    /// <summary>
    /// Sends the caller's JSON as "elements" without the URL escaping that SetUserDataAll applies.
    /// </summary>
    public void SetUserDataElement(HttpResponser _responseDelegate, JSONObject _userData) {
        string _accessToken = GetPlayerAccessToken();

        if (_accessToken == string.Empty) {
        }
        else {
            Dictionary<string, string> _header = CreateSolrofenHttpHeader(new string[] { "accesstoken", "device", "dataversion", "appversion" });

            WWWForm _data = new WWWForm();
            _data.AddField("elements", _userData.ToString());

            StartCoroutine(ResponseDelegate(new WWW(csStaticGameSetting.Valvivel_API_Server + "/public/userdata/setElements", _data.data, _header), _responseDelegate, false));
        }
    }


    /// <summary>
    /// Empty form; the server identifies the user from the accesstoken header.
    /// </summary>
    public void GetUserInfo(HttpResponser _responseDelegate) {
        string _accessToken = GetPlayerAccessToken();

        if (_accessToken == string.Empty) {
        }
        else {
            Dictionary<string, string> _header = CreateSolrofenHttpHeader(new string[] { "accesstoken", "device", "dataversion", "appversion" });

            WWWForm _data = new WWWForm();

            StartCoroutine(ResponseDelegate(new WWW(csStaticGameSetting.Valvivel_API_Server + "/public/user/getInfo", _data.data, _header), _responseDelegate, false));
        }
    }

    /// <summary>
    /// Posts an empty form to setInfo. SavePlayerADID posts to the same endpoint but with an ADID
    /// field and a different response handler.
    /// </summary>
    public void SetUserInfo(HttpResponser _responseDelegate) {
        string _accessToken = GetPlayerAccessToken();

        if (_accessToken == string.Empty) {
        }
        else {
            Dictionary<string, string> _header = CreateSolrofenHttpHeader(new string[] { "accesstoken", "device", "dataversion", "appversion" });

            WWWForm _data = new WWWForm();

            StartCoroutine(ResponseDelegate(new WWW(csStaticGameSetting.Valvivel_API_Server + "/public/user/setInfo", _data.data, _header), _responseDelegate, false));
        }
    }

    /// <summary>
    /// Shared response handler for the general region. It waits for the request, parses the text
    /// and maps "status" to a ResponseStatus. If parsing or the callback throws, the exception is
    /// logged and the delegate is not called again.
    /// </summary>
    IEnumerator ResponseDelegate(WWW _www, HttpResponser _responseDelegate, bool _log = false) {
        // The wait sits outside the try block because C# does not allow yield return inside a try
        // that has a catch clause.
        yield return _www;

        // The catch below also covers exceptions thrown by the caller's delegate, since the
        // delegate is invoked inside this try.
        try {
            if (_log) {
                Debug.Log("Success" + _www.text);
            }

            JSONObject _jsonObject = new JSONObject(_www.text);
            JSONObject _statusObject = _jsonObject.GetField("status");

            // A reply with no "status" field is reported as ResponseStatus_Client_Error with the
            // parsed object still passed along.
            if (_statusObject != null) {
                // The status is compared as a string; only "1" counts as success.
                if (_statusObject.str == "1") {
                    _responseDelegate(_jsonObject, ResponseStatus.ResponseStatus_Success);
                }
                else {
                    Debug.Log("Fail" + _www.text + "\n" + csStringUtill.DecodeEncodedNonAsciiCharacters(_jsonObject.GetField("message").ToString()));
                    string _code = _statusObject.str;
                    // Only "-4", "98" and "99" keep their own enum member. For example, "99"
                    // parses to 99 and casts to ResponseStatus_Toten_Expire. Every other code,
                    // such as "-3" or "-2", is reported as ResponseStatus_Fail.
                    _responseDelegate(_jsonObject, _code == "-4" || _code == "98" || _code == "99" ? (ResponseStatus)int.Parse(_code) : ResponseStatus.ResponseStatus_Fail);
                }
            }
            else {
                _responseDelegate(_jsonObject, ResponseStatus.ResponseStatus_Client_Error);
            }
        }
        catch (Exception e) {
            Debug.Log("Exception Error:" + e.Message);
        }
    }

    /// <summary>
    /// Always starts with a "package" header. It then adds one header per recognized name in the
    /// order given and ignores unknown names. Passing the same name twice throws ArgumentException
    /// from Dictionary.Add.
    /// </summary>
    public Dictionary<string, string> CreateSolrofenHttpHeader(params string[] _params) {
        Dictionary<string, string> _header = new Dictionary<string, string>();

        _header.Add("package", "SAK");
        for (int i = 0; i < _params.Length; i++) {
            switch (_params[i]) {
                case "accesstoken":
                    // Reads the stored token at header-build time, so calls without a token guard
                    // send an empty accesstoken when none is saved.
                    string _token = GetPlayerAccessToken();
                    _header.Add("accesstoken", _token);
                    break;
                case "dataversion":
                    _header.Add("dataversion", csDataReadWriteManager.GetCurrentUserDataVersion());
                    break;
                case "device":
                    _header.Add("device", csStaticGameSetting.APPLICATION_BUILD_DEVICE_TYPE);
                    break;
                case "appversion":
                    _header.Add("appversion", csStaticGameSetting.APPLICATION_BUILD_VERSION.ToString());
                    break;
            }
        }

        return _header;
    }

    /// <summary>
    /// PlayerPrefs.GetString returns an empty string for a missing key. A token that was never
    /// saved therefore looks the same as one cleared by RemovePlayerToken, and both fail the
    /// string.Empty guards.
    /// </summary>
    public string GetPlayerAccessToken() {
        return PlayerPrefs.GetString("PlayerAccessToken");
    }

    /// <summary>
    /// Stores the token in PlayerPrefs; every later header build and token guard reads this value.
    /// </summary>
    public void SetPlayerAccessToken(string _token) {
        PlayerPrefs.SetString("PlayerAccessToken", _token);
    }

    /// <summary>
    /// Clears rather than deletes the key, which is enough to make every token guard skip its
    /// request.
    /// </summary>
    public void RemovePlayerToken() {
        SetPlayerAccessToken(string.Empty);
    }

    /// <summary>
    /// Reads the player UID from PlayerPrefs; a missing key yields an empty string.
    /// </summary>
    public string GetPlayerUID() {
        return PlayerPrefs.GetString("PlayerUID");
    }

    /// <summary>
    /// Despite the parameter name, this stores the player UID under "PlayerUID".
    /// </summary>
    public void SetUID(string _token) {
        PlayerPrefs.SetString("PlayerUID", _token);
    }

    /// <summary>
    /// Clears the stored UID by writing an empty string, the same way RemovePlayerToken clears the
    /// token.
    /// </summary>
    public void RemoveUID() {
        SetUID(string.Empty);
    }
    #endregion

    #region Day7 CouponManage
    /// <summary>
    /// Coupon callback: the JSON result and a success flag. Failure always passes null for the
    /// JSON.
    /// </summary>
    public delegate void HttpResponser_Day7_Coupon(JSONObject _jsonObject, bool _isSuccess = true);

    /// <summary>
    /// Starts a three-step GET chain (CHECK, then USE, then CONFIRM) against an external coupon
    /// service. Each query value is URL-escaped.
    /// </summary>
    public void CheckCouponDAY7(string _uid, string _packageName, string _couponNum, HttpResponser_Day7_Coupon _listener) {
        string _postURL = "http://coupon.2bc1.com/becomeCoupon/couponUs/excuteChkCoupon.ctv?userId=" + WWW.EscapeURL(_uid) + "&packageNm=" + WWW.EscapeURL(_packageName) + "&couponNum=" + WWW.EscapeURL(_couponNum);
        StartCoroutine(ResponseCouponDelegater_DAY7(new WWW(_postURL), "CHECK", _uid, _packageName, _couponNum, _listener, null));
    }

    /// <summary>
    /// Runs one step of the coupon chain, then starts the next step as a nested coroutine and waits
    /// on it. The caller's listener is called exactly once, either with null/false on a rejected
    /// step or with the CHECK reply on CONFIRM.
    /// </summary>
    IEnumerator ResponseCouponDelegater_DAY7(WWW _www, string _apiType, string _uid, string _packageName, string _couponNum, HttpResponser_Day7_Coupon _listener, JSONObject _listenerInfo) {
        yield return _www;

        string resultString = _www.text;

        Debug.Log("HTTP:(" + _apiType + ") : " + _www.text);

        // The CHECK reply is kept and carried through USE into CONFIRM as _listenerInfo, so the
        // final success callback receives the CHECK result rather than the confirm reply.
        if (_apiType == "CHECK") {
            JSONObject jsonObject = new JSONObject(resultString);
            string resultCode = jsonObject.GetField("code").str;

            // Only these two codes continue to the use step; any other code ends the chain with a
            // failure callback.
            if (resultCode == "NUC" || resultCode == "CTBU") {
                string urlString = "http://coupon.2bc1.com/becomeCoupon/couponUs/excuteUseCoupon.ctv?userId=" + WWW.EscapeURL(_uid) + "&packageNm=" + WWW.EscapeURL(_packageName) + "&couponNum=" + WWW.EscapeURL(_couponNum) + "&certFlag=Y";
                // yield return on StartCoroutine suspends this coroutine until the nested step
                // finishes.
                yield return StartCoroutine(ResponseCouponDelegater_DAY7(new WWW(urlString), "USE", _uid, _packageName, _couponNum, _listener, jsonObject));
            }
            else {
                // Error
                _listener(null, false);
            }
        }
        else if (_apiType == "USE") {
            JSONObject jsonObject = new JSONObject(resultString);
            string resultCode = jsonObject.GetField("code").str;

            // The use step must return "Y" before the confirm request is sent.
            if (resultCode == "Y") {
                string urlString = "http://coupon.2bc1.com/becomeCoupon/couponUs/excuteUseCouponConf.ctv?userId=" + WWW.EscapeURL(_uid) + "&packageNm=" + WWW.EscapeURL(_packageName) + "&couponNum=" + WWW.EscapeURL(_couponNum);
                yield return StartCoroutine(ResponseCouponDelegater_DAY7(new WWW(urlString), "CONFIRM", _uid, _packageName, _couponNum, _listener, _listenerInfo));
            }
            else {
                // Error
                _listener(null, false);
            }
        }
        else if (_apiType == "CONFIRM") {
            // The CONFIRM reply body is not parsed; reaching this step at all counts as success.
            _listener(_listenerInfo, true);
        }
    }

    /// <summary>
    /// Asks the coupon service to generate a user for the package and stores the returned id on
    /// success.
    /// </summary>
    public void CouponUserIssue_DAY7(string _packageName, HttpResponser_Day7_Coupon _listener) {
        string _postURL = "http://coupon.2bc1.com/becomeCoupon/init/excuteGenerateUser.ctv?packageNm=" + WWW.EscapeURL(_packageName);
        StartCoroutine(ResponseCouponUser(new WWW(_postURL), "ISSUE", _packageName, string.Empty, _listener));
    }

    /// <summary>
    /// Shared handler for coupon-user requests. On code "Y" it stores an id under "CouponUserId" in
    /// csPlayerSecure and passes a freshly parsed copy of the reply to the listener. Any other code
    /// gives null/false.
    /// </summary>
    IEnumerator ResponseCouponUser(WWW _www, string _apiType, string _packageName, string _uid, HttpResponser_Day7_Coupon _listener) {
        yield return _www;

        string resultString = _www.text;

        Debug.Log("HTTP:(" + _apiType + ") : " + _www.text);

        if (_apiType == "ISSUE") {
            JSONObject jsonObject = new JSONObject(resultString);
            string resultCode = jsonObject.GetField("code").str;
            if (resultCode == "Y") {
                string resultDesc = jsonObject.GetField("desc").str;

                // For ISSUE, the id saved is the server's "desc" field.
                csPlayerSecure.GetInstance().SetString("CouponUserId", resultDesc);

                JSONObject resultJSON = new JSONObject(resultString);
                _listener(resultJSON, true);
            }
            else {
                // Error
                _listener(null, false);
            }
        }
        else if (_apiType == "REGISTRATION") {
            JSONObject jsonObject = new JSONObject(resultString);
            string resultCode = jsonObject.GetField("code").str;
            if (resultCode == "Y") {
                // For REGISTRATION, the id saved is the caller's uid rather than a value from the
                // reply.
                csPlayerSecure.GetInstance().SetString("CouponUserId", _uid);

                JSONObject resultJSON = new JSONObject(resultString);
                _listener(resultJSON, true);
            }
            else {
                //Error
                _listener(null, false);
            }
        }
    }

    #endregion

    #region Day7 Item
    /// <summary>
    /// Item callback: the raw status string, the parsed reply and a success flag.
    /// </summary>
    public delegate void HttpResponser_DayItem(string _status, JSONObject _jsonObject, bool _isSuccess = true);

    /// <summary>
    /// Posts a product key and day count to setProduct with full headers; the reply is handled
    /// under the "ISSUE" type.
    /// </summary>
    public void DayItemSet(string _item, string _day, HttpResponser_DayItem _listener) {
        WWWForm _data = new WWWForm();
        _data.AddField("productKey", _item);
        _data.AddField("day", _day);
        string _postURL = string.Empty;
        Dictionary<string, string> _header = CreateSolrofenHttpHeader(new string[] { "accesstoken", "device", "dataversion", "appversion" });

        _postURL = csStaticGameSetting.Valvivel_API_Server + "/irobo/term/setProduct";
        StartCoroutine(ResponseDayItem(new WWW(_postURL, _data.data, _header), "ISSUE", _item, _day, _listener));
    }

    /// <summary>
    /// Posts one product key to getProduct; the day argument passed to the handler is empty because
    /// this call does not use it.
    /// </summary>
    public void DayItemGet(string _item, HttpResponser_DayItem _listener) {
        WWWForm _data = new WWWForm();
        _data.AddField("productKey", _item);
        string _postURL = string.Empty;

        _postURL = csStaticGameSetting.Valvivel_API_Server + "/irobo/term/getProduct";

        Dictionary<string, string> _header = CreateSolrofenHttpHeader(new string[] { "accesstoken", "device", "dataversion", "appversion" });
        StartCoroutine(ResponseDayItem(new WWW(_postURL, _data.data, _header), "GET", _item, string.Empty, _listener));
    }

    /// <summary>
    /// Posts a fixed placeholder field to getList; the reply goes to the "ALL" branch, which calls
    /// back with no status check.
    /// </summary>
    public void DayItemAllListGet(HttpResponser_DayItem _listener) {
        WWWForm _data = new WWWForm();
        _data.AddField("Default", "IRO");
        string _postURL = string.Empty;

        _postURL = csStaticGameSetting.Valvivel_API_Server + "/irobo/term/getList";

        Dictionary<string, string> _header = CreateSolrofenHttpHeader(new string[] { "accesstoken", "device", "dataversion", "appversion" });
        StartCoroutine(ResponseDayItem(new WWW(_postURL, _data.data, _header), "ALL", string.Empty, string.Empty, _listener));
    }

    /// <summary>
    /// Routes the reply by request type. For ISSUE and GET, status "1" calls back with true and
    /// "-3" with false. Any other status calls nothing, so the caller must not wait on a callback
    /// in that case.
    /// </summary>
    IEnumerator ResponseDayItem(WWW _www, string _apiType, string _itemKey, string _day, HttpResponser_DayItem _listener) {
        yield return _www;

        string resultString = _www.text;

        if (_apiType == "ISSUE") {
            JSONObject jsonObject = new JSONObject(resultString);
            string resultStatus = jsonObject.GetField("status").str;

            if (resultStatus == "1") {
                _listener(resultStatus, jsonObject, true);
            }
            else if (resultStatus == "-3") {
                _listener(resultStatus, jsonObject, false);
            }
        }
        else if (_apiType == "GET") {
            JSONObject jsonObject = new JSONObject(resultString);
            string resultStatus = jsonObject.GetField("status").str;

            if (resultStatus == "1") {
                _listener(resultStatus, jsonObject, true);
            }
            else if (resultStatus == "-3") {
                _listener(resultStatus, jsonObject, false);
            }
        }
        else if (_apiType == "ALL") {
            // The list reply is passed on as success with an empty status string, whatever its
            // content.
            JSONObject jsonObject = new JSONObject(resultString);
            _listener(string.Empty, jsonObject, true);
        }
    }
    #endregion

    #region Login Set
    /// <summary>
    /// Callback for the login, event and version requests: the parsed reply and a success flag.
    /// </summary>
    public delegate void HttpResponser_Login(JSONObject _jsonObject, bool _isSuccess = true);

    /// <summary>
    /// Posts a placeholder field to the connect/info endpoint with full headers and hands the reply
    /// to ResponseLoginReward.
    /// </summary>
    public void LoginReward(HttpResponser_Login _listener) {
        WWWForm _data = new WWWForm();
        _data.AddField("Default", "Default");
        string _postURL = string.Empty;

        Dictionary<string, string> _header = CreateSolrofenHttpHeader(new string[] { "accesstoken", "device", "dataversion", "appversion" });

        _postURL = csStaticGameSetting.Valvivel_API_Server + "/irobo/connect/info";

        StartCoroutine(ResponseLoginReward(new WWW(_postURL, _data.data, _header), _listener));
    }

    /// <summary>
    /// An empty reply body gives no callback. Otherwise status "1" gives true and any other status
    /// gives false with the same object.
    /// </summary>
    IEnumerator ResponseLoginReward(WWW _www, HttpResponser_Login _listener) {
        yield return _www;

        string resultString = _www.text;

        if (_www.text != string.Empty) {
            JSONObject jsonObject = new JSONObject(resultString);
            Debug.Log("LoginReward == " + resultString);
            string resultStatus = jsonObject.GetField("status").str;

            if (resultStatus == "1") {
                _listener(jsonObject, true);
            }
            else {
                Debug.Log("Login Reward Error === " + jsonObject.str);
                _listener(jsonObject, false);
            }
        }
    }

    /// <summary>
    /// Posts the requested nickname to setNick with full headers.
    /// </summary>
    public void NickNameCreate(HttpResponser_Login _listener, string _nick) {
        WWWForm _data = new WWWForm();
        _data.AddField("nick", _nick);
        string _postURL = string.Empty;
        Dictionary<string, string> _header = CreateSolrofenHttpHeader(new string[] { "accesstoken", "device", "dataversion", "appversion" });

        _postURL = csStaticGameSetting.Valvivel_API_Server + "/public/user/setNick";

        StartCoroutine(ResponseNickName(new WWW(_postURL, _data.data, _header), _listener));
    }

    /// <summary>
    /// Calls back only for status "1" (true) or "-3" (false); other statuses and an empty body
    /// produce no callback.
    /// </summary>
    IEnumerator ResponseNickName(WWW _www, HttpResponser_Login _listener) {
        yield return _www;

        string resultString = _www.text;

        Debug.Log("HTTP : " + _www.text);

        if (_www.text != string.Empty) {
            JSONObject jsonObject = new JSONObject(resultString);
            string resultStatus = jsonObject.GetField("status").str;

            if (resultStatus == "1") {
                _listener(jsonObject, true);
            }
            else if (resultStatus == "-3") {
                Debug.Log("NickName Error");
                _listener(jsonObject, false);
            }
        }
    }

    /// <summary>
    /// Requests the server time with full headers; the reply is handled by ResponseServerDate.
    /// </summary>
    public void GetServerDate(HttpResponser_Login _listener) {
        WWWForm _data = new WWWForm();
        _data.AddField("Default", "Default");
        string _postURL = string.Empty;
        Dictionary<string, string> _header = CreateSolrofenHttpHeader(new string[] { "accesstoken", "device", "dataversion", "appversion" });

        _postURL = csStaticGameSetting.Valvivel_API_Server + "/public/util/time";

        StartCoroutine(ResponseServerDate(new WWW(_postURL, _data.data, _header), _listener));
    }

    /// <summary>
    /// Calls back only on status "1"; any other status is logged without a callback, so a caller
    /// waiting on the time gets nothing.
    /// </summary>
    IEnumerator ResponseServerDate(WWW _www, HttpResponser_Login _listener) {
        yield return _www;

        string resultString = _www.text;

        if (_www.text != string.Empty) {
            JSONObject jsonObject = new JSONObject(resultString);
            string resultStatus = jsonObject.GetField("status").str;

            if (resultStatus == "1") {
                _listener(jsonObject, true);
            }
            else {
                Debug.Log("Get Server Date Error");
            }
        }
    }


    /// <summary>
    /// Posts a placeholder field to getDailyDungeon and hands the reply to ResponseDailyDungeon.
    /// </summary>
    public void GetDailyDungeon(HttpResponser_Login _listener) {
        WWWForm _data = new WWWForm();
        _data.AddField("Default", "Default");
        string _postURL = string.Empty;
        Dictionary<string, string> _header = CreateSolrofenHttpHeader(new string[] { "accesstoken", "device", "dataversion", "appversion" });
        string token = csSolrofenHttpManager.GetInstance().GetPlayerAccessToken();

        _postURL = csStaticGameSetting.Valvivel_API_Server + "/irobo/info/getDailyDungeon";

        StartCoroutine(ResponseDailyDungeon(new WWW(_postURL, _data.data, _header), _listener));

    }

    /// <summary>
    /// Same pattern as ResponseServerDate: the listener runs only for status "1", and other
    /// statuses are logged only.
    /// </summary>
    IEnumerator ResponseDailyDungeon(WWW _www, HttpResponser_Login _listener) {
        yield return _www;


        string resultString = _www.text;

        if (_www.text != string.Empty) {
            JSONObject jsonObject = new JSONObject(resultString);
            string resultStatus = jsonObject.GetField("status").str;

            if (resultStatus == "1") {
                _listener(jsonObject, true);
            }
            else {
                Debug.Log("Get DailyDungeon Error");
            }
        }

    }


    /// <summary>
    /// Requests the current event key from getExEventKey with full headers.
    /// </summary>
    public void GetExEvent(HttpResponser_Login _listener) {
        WWWForm _data = new WWWForm();
        _data.AddField("Default", "Default");
        string _postURL = string.Empty;
        Dictionary<string, string> _header = CreateSolrofenHttpHeader(new string[] { "accesstoken", "device", "dataversion", "appversion" });

        _postURL = csStaticGameSetting.Valvivel_API_Server + "/irobo/info/getExEventKey";

        StartCoroutine(ResponseExEvent(new WWW(_postURL, _data.data, _header), _listener));
    }

    /// <summary>
    /// The listener runs only for status "1"; any other status is logged and gets no callback.
    /// </summary>
    IEnumerator ResponseExEvent(WWW _www, HttpResponser_Login _listener) {
        yield return _www;

        string resultString = _www.text;

        if (_www.text != string.Empty) {
            JSONObject jsonObject = new JSONObject(resultString);
            string resultStatus = jsonObject.GetField("status").str;

            if (resultStatus == "1") {
                Debug.Log("Get ExEvent");
                _listener(jsonObject, true);
            }
            else {
                Debug.Log("Get ExEvent Error");
            }
        }
    }

    /// <summary>
    /// Posts to the version-check URL from the game settings; the reply must hold a per-platform
    /// version number.
    /// </summary>
    public void ServerVersionCheck(HttpResponser_Login _listener) {
        string _postURL = string.Empty;
        WWWForm _data = new WWWForm();
        _data.AddField("Default", "Default");
        Dictionary<string, string> _header = CreateSolrofenHttpHeader(new string[] { "accesstoken", "device", "dataversion", "appversion" });

        _postURL = csStaticGameSetting.Valvivel_VersionCheck;

        StartCoroutine(ResponseVersionCheck(new WWW(_postURL, _data.data, _header), _listener));
    }

    /// <summary>
    /// Compares the server's required version with the app's version as integers and reports true
    /// when the app is current or newer.
    /// </summary>
    IEnumerator ResponseVersionCheck(WWW _www, HttpResponser_Login _listener) {
        yield return _www;

        string resultString = _www.text;

        if (_www.text != string.Empty) {
            JSONObject jsonObject = new JSONObject(resultString);
            string platformType = string.Empty;

            platformType = "android";

            // The platform key is always "android" here, so only that field of the reply is read.
            string resultStatus = jsonObject.GetField(platformType).str;

            // Both sides are parsed as integers, so a version such as "12" compares numerically
            // and not as text.
            int _serverVersion = int.Parse(resultStatus);
            int _appVersion = int.Parse(csStringUtill.GetGameVersion());

            // For example, server 12 and app 12 gives true, and server 13 with app 12 gives false.
            if (_serverVersion <= _appVersion) {
                _listener(jsonObject, true);
            }
            else {
                _listener(jsonObject, false);
            }
        }
    }

    /// <summary>
    /// Posts to the server-state URL from the game settings; the result is read from the reply's
    /// "android" field.
    /// </summary>
    public void ServerStateCheck(HttpResponser_Login _listener) {
        string _postURL = string.Empty;
        WWWForm _data = new WWWForm();
        _data.AddField("Default", "Default");
        Dictionary<string, string> _header = CreateSolrofenHttpHeader(new string[] { "accesstoken", "device", "dataversion", "appversion" });

        _postURL = csStaticGameSetting.Valvivel_ServerCheck;

        StartCoroutine(ResponseStateCheck(new WWW(_postURL, _data.data, _header), _listener));
    }

    /// <summary>
    /// Reports true when the platform field equals "1" and false for any other value; an empty body
    /// gives no callback.
    /// </summary>
    IEnumerator ResponseStateCheck(WWW _www, HttpResponser_Login _listener) {
        yield return _www;

        string resultString = _www.text;

        if (_www.text != string.Empty) {
            JSONObject jsonObject = new JSONObject(resultString);
            string platformType = string.Empty;

            platformType = "android";

            string resultStatus = jsonObject.GetField(platformType).str;

            if (resultStatus == "1") {
                _listener(jsonObject, true);
            }
            else {
                _listener(jsonObject, false);
            }
        }
    }


    /// <summary>
    /// Requests the event-hunt info with full headers; the reply is handled by ResponseEventStatet.
    /// </summary>
    public void ServerGetEventState(HttpResponser_Login _listener) {
        WWWForm _data = new WWWForm();
        _data.AddField("Default", "Default");
        string _postURL = string.Empty;
        Dictionary<string, string> _header = CreateSolrofenHttpHeader(new string[] { "accesstoken", "device", "dataversion", "appversion" });

        _postURL = csStaticGameSetting.Valvivel_API_Server + "/irobo/eventhunt/info";

        StartCoroutine(ResponseEventStatet(new WWW(_postURL, _data.data, _header), _listener));
    }

    /// <summary>
    /// Logs the raw reply; the listener runs only for status "1", and failures are logged only.
    /// </summary>
    IEnumerator ResponseEventStatet(WWW _www, HttpResponser_Login _listener) {
        yield return _www;

        string resultString = _www.text;

        Debug.Log("HTTP : " + _www.text);

        if (_www.text != string.Empty) {
            JSONObject jsonObject = new JSONObject(resultString);
            string resultStatus = jsonObject.GetField("status").str;

            if (resultStatus == "1") {
                _listener(jsonObject, true);
            }
            else {
                Debug.Log("GetEventKey Error");
            }
        }
    }


    /// <summary>
    /// Posts the event key and hunt count to setPoint. Both are passed as strings, so any number
    /// formatting is up to the caller.
    /// </summary>
    public void ServerSetHuntCount(HttpResponser_Login _listener, string _count, string _eventKey) {
        WWWForm _data = new WWWForm();
        _data.AddField("eventKey", _eventKey);
        _data.AddField("huntCnt", _count);
        string _postURL = string.Empty;
        Dictionary<string, string> _header = CreateSolrofenHttpHeader(new string[] { "accesstoken", "device", "dataversion", "appversion" });

        _postURL = csStaticGameSetting.Valvivel_API_Server + "/irobo/eventhunt/setPoint";

        StartCoroutine(ResponseHuntCount(new WWW(_postURL, _data.data, _header), _listener));
    }

    /// <summary>
    /// Calls back only on status "1"; other statuses log "Hunt Fail" without a callback.
    /// </summary>
    IEnumerator ResponseHuntCount(WWW _www, HttpResponser_Login _listener) {
        yield return _www;

        string resultString = _www.text;

        Debug.Log("HTTP : " + _www.text);

        if (_www.text != string.Empty) {
            JSONObject jsonObject = new JSONObject(resultString);
            string resultStatus = jsonObject.GetField("status").str;

            if (resultStatus == "1") {
                Debug.Log("Hunt Success");
                _listener(jsonObject, true);
            }
            else {
                Debug.Log("Hunt Fail");
            }
        }
    }

    /// <summary>
    /// Posts the event key and reward point to the reward endpoint and shares ResponseHuntReward
    /// with SavePlayerADID.
    /// </summary>
    public void ServerGetHuntReward(HttpResponser_Login _listener, string _rewardPoint, string _eventKey) {
        WWWForm _data = new WWWForm();
        _data.AddField("eventKey", _eventKey);
        _data.AddField("rewardPoint", _rewardPoint);
        string _postURL = string.Empty;
        Dictionary<string, string> _header = CreateSolrofenHttpHeader(new string[] { "accesstoken", "device", "dataversion", "appversion" });

        _postURL = csStaticGameSetting.Valvivel_API_Server + "/irobo/eventhunt/reward";

        StartCoroutine(ResponseHuntReward(new WWW(_postURL, _data.data, _header), _listener));
    }


    /// <summary>
    /// Posts the ADID to setInfo. The reply goes through the hunt-reward handler, so its log lines
    /// read as hunt messages.
    /// </summary>
    public void SavePlayerADID(HttpResponser_Login _listener, string _adid) {
        WWWForm _data = new WWWForm();
        _data.AddField("ADID", _adid);
        string _postURL = string.Empty;
        Dictionary<string, string> _header = CreateSolrofenHttpHeader(new string[] { "accesstoken", "device", "dataversion", "appversion" });

        _postURL = csStaticGameSetting.Valvivel_API_Server + "/public/user/setInfo";


        StartCoroutine(ResponseHuntReward(new WWW(_postURL, _data.data, _header), _listener));
    }

    /// <summary>
    /// Shared by the hunt-reward and ADID calls. It calls back only on status "1"; an empty body or
    /// any other status gives no callback.
    /// </summary>
    IEnumerator ResponseHuntReward(WWW _www, HttpResponser_Login _listener) {
        yield return _www;

        string resultString = _www.text;

        Debug.Log("HTTP : " + _www.text);

        if (_www.text != string.Empty) {
            JSONObject jsonObject = new JSONObject(resultString);
            string resultStatus = jsonObject.GetField("status").str;

            if (resultStatus == "1") {
                Debug.Log("Hunt GetItem");
                _listener(jsonObject, true);
            }
            else {
                Debug.Log("Hunt Fail");
            }
        }
    }
    #endregion

    #region PVP

    /// <summary>
    /// Sends the hero setup as serialized JSON to setHeros. Every PVP call uses ResponsePvpResult,
    /// and the label string is used only in its log line.
    /// </summary>
    public void PvpSettingUserHeroInfo(HttpResponser _listener, JSONObject _heroinfo) {
        WWWForm _data = new WWWForm();
        _data.AddField("heroInfo", _heroinfo.ToString());
        string _postURL = string.Empty;
        Dictionary<string, string> _header = CreateSolrofenHttpHeader(new string[] { "accesstoken", "device", "dataversion", "appversion" });

        _postURL = csStaticGameSetting.Valvivel_API_Server + "/sak/pvp/setHeros";

        StartCoroutine(ResponsePvpResult(new WWW(_postURL, _data.data, _header), _listener, "SetHeroInfo"));
    }

    /// <summary>
    /// Posts a reward type to checkReward with full headers.
    /// </summary>
    public void PvpGetRewardState(HttpResponser _listener, string _type) {
        WWWForm _data = new WWWForm();
        _data.AddField("type", _type);
        string _postURL = string.Empty;
        Dictionary<string, string> _header = CreateSolrofenHttpHeader(new string[] { "accesstoken", "device", "dataversion", "appversion" });

        _postURL = csStaticGameSetting.Valvivel_API_Server + "/sak/pvp/checkReward";
        StartCoroutine(ResponsePvpResult(new WWW(_postURL, _data.data, _header), _listener, "GetRewardState"));
    }
    /// <summary>
    /// Posts a reward type and rank number to setReward.
    /// </summary>
    public void PvpSetRewardState(HttpResponser _listener, string _type, string _no) {
        WWWForm _data = new WWWForm();
        _data.AddField("type", _type);
        _data.AddField("rankNo", _no);
        string _postURL = string.Empty;
        Dictionary<string, string> _header = CreateSolrofenHttpHeader(new string[] { "accesstoken", "device", "dataversion", "appversion" });

        _postURL = csStaticGameSetting.Valvivel_API_Server + "/sak/pvp/setReward";

        StartCoroutine(ResponsePvpResult(new WWW(_postURL, _data.data, _header), _listener, "SetRewardState"));
    }

    /// <summary>
    /// The form holds a placeholder field, because only the headers identify the player.
    /// </summary>
    public void PvpGetMyInfo(HttpResponser _listener) {
        WWWForm _data = new WWWForm();
        _data.AddField("PvpGetMyInfo", "PvpGetMyInfo");
        string _postURL = string.Empty;
        Dictionary<string, string> _header = CreateSolrofenHttpHeader(new string[] { "accesstoken", "device", "dataversion", "appversion" });

        _postURL = csStaticGameSetting.Valvivel_API_Server + "/sak/pvp/getInfo";

        StartCoroutine(ResponsePvpResult(new WWW(_postURL, _data.data, _header), _listener, "GetMyInfo"));
    }
    /// <summary>
    /// Same pattern as PvpGetMyInfo, posting a placeholder field to getRank.
    /// </summary>
    public void PvpGetTopTenUser(HttpResponser _listener) {
        WWWForm _data = new WWWForm();
        _data.AddField("PvpGetTopTenUser", "PvpGetTopTenUser");
        string _postURL = string.Empty;
        Dictionary<string, string> _header = CreateSolrofenHttpHeader(new string[] { "accesstoken", "device", "dataversion", "appversion" });

        _postURL = csStaticGameSetting.Valvivel_API_Server + "/sak/pvp/getRank";

        StartCoroutine(ResponsePvpResult(new WWW(_postURL, _data.data, _header), _listener, "GetTopTen"));
    }
    /// <summary>
    /// An empty user id asks the server for a match, and a non-empty one fetches that user's info.
    /// Both paths share one handler label.
    /// </summary>
    public void PvpEnemyInfo(HttpResponser _listener, string _userId) {
        WWWForm _data = new WWWForm();
        string _postURL = string.Empty;
        Dictionary<string, string> _header = CreateSolrofenHttpHeader(new string[] { "accesstoken", "device", "dataversion", "appversion" });

        if (_userId == string.Empty) {
            _data.AddField("PvpEnemyInfo", "PvpEnemyInfo");

            _postURL = csStaticGameSetting.Valvivel_API_Server + "/sak/pvp/matching";
        }
        else {
            _data.AddField("targetUserId", _userId);

            _postURL = csStaticGameSetting.Valvivel_API_Server + "/sak/pvp/getUserInfo";
        }

        StartCoroutine(ResponsePvpResult(new WWW(_postURL, _data.data, _header), _listener, "GetEnemyInfo"));
    }


    /// <summary>
    /// Posts the opponent's id to makeRoom.
    /// </summary>
    public void PvpCreateRoom(HttpResponser _listener, string _enemyId) {
        WWWForm _data = new WWWForm();
        _data.AddField("targetUserId", _enemyId);
        string _postURL = string.Empty;
        Dictionary<string, string> _header = CreateSolrofenHttpHeader(new string[] { "accesstoken", "device", "dataversion", "appversion" });

        _postURL = csStaticGameSetting.Valvivel_API_Server + "/sak/pvp/makeRoom";

        StartCoroutine(ResponsePvpResult(new WWW(_postURL, _data.data, _header), _listener, "CreateRoom"));
    }

    /// <summary>
    /// Posts the room id and result string to resultRoom.
    /// </summary>
    public void PvpBattelResult(HttpResponser _listener, string _roomId, string _result) {
        WWWForm _data = new WWWForm();
        _data.AddField("roomId", _roomId);
        _data.AddField("result", _result);
        string _postURL = string.Empty;
        Dictionary<string, string> _header = CreateSolrofenHttpHeader(new string[] { "accesstoken", "device", "dataversion", "appversion" });

        _postURL = csStaticGameSetting.Valvivel_API_Server + "/sak/pvp/resultRoom";

        StartCoroutine(ResponsePvpResult(new WWW(_postURL, _data.data, _header), _listener, "BattelResult"));
    }

    /// <summary>
    /// Posts a placeholder field to checkPvpTime.
    /// </summary>
    public void PvpBattleState(HttpResponser _listener) {
        WWWForm _data = new WWWForm();
        _data.AddField("PvpBattleState", "PvpBattleState");
        string _postURL = string.Empty;
        Dictionary<string, string> _header = CreateSolrofenHttpHeader(new string[] { "accesstoken", "device", "dataversion", "appversion" });

        _postURL = csStaticGameSetting.Valvivel_API_Server + "/sak/pvp/checkPvpTime";

        StartCoroutine(ResponsePvpResult(new WWW(_postURL, _data.data, _header), _listener, "BattleState"));
    }



    /// <summary>
    /// Logs the raw reply under the given label, then maps status "1" to ResponseStatus_Success and
    /// every other value to ResponseStatus_Fail. Unlike ResponseDelegate, it never yields version
    /// or token codes, and an empty body gives no callback.
    /// </summary>
    IEnumerator ResponsePvpResult(WWW _www, HttpResponser _listener, string _type) {
        yield return _www;

        string resultString = _www.text;

        Debug.Log("HTTP " + _type + " : " + _www.text);

        if (_www.text != string.Empty) {
            JSONObject jsonObject = new JSONObject(resultString);
            string resultStatus = jsonObject.GetField("status").str;

            // The separate branches for "-1" through "-4" all yield the same Fail status as the
            // final else.
            if (resultStatus == "1") {
                _listener(jsonObject, ResponseStatus.ResponseStatus_Success);
            }
            else if (resultStatus == "-1") {
                _listener(jsonObject, ResponseStatus.ResponseStatus_Fail);
            }
            else if (resultStatus == "-2") {
                _listener(jsonObject, ResponseStatus.ResponseStatus_Fail);
            }
            else if (resultStatus == "-3") {
                _listener(jsonObject, ResponseStatus.ResponseStatus_Fail);
            }
            else if (resultStatus == "-4") {
                _listener(jsonObject, ResponseStatus.ResponseStatus_Fail);
            }
            else {
                _listener(jsonObject, ResponseStatus.ResponseStatus_Fail);
            }
        }
    }

    #endregion

    #region etc
    /// <summary>
    /// Guarded by the stored token like the general calls, and posts an empty form through
    /// ResponseDelegate.
    /// </summary>
    public void TestFunction(HttpResponser _responseDelegate) {

        string _accessToken = GetPlayerAccessToken();

        if (_accessToken == string.Empty) {
        }
        else {
            Dictionary<string, string> _header = CreateSolrofenHttpHeader(new string[] { "accesstoken", "device", "dataversion", "appversion" });

            WWWForm _data = new WWWForm();

            StartCoroutine(ResponseDelegate(new WWW(csStaticGameSetting.Valvivel_API_Server + "/user/setInfo", _data.data, _header), _responseDelegate, false));
        }
    }
    #endregion
}
