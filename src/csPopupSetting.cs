/*
 * Runs the settings popup. It shows and toggles the music and sound-effect switches, shows the
 * player UID, app version and which account-link button applies, starts account linking, and
 * redeems coupons. OnEnable and OnDisable add and remove LoginDoneListener and LoginFailListener
 * on csSolrofenAccountManager's events, so a link started from a button is handled here only while
 * the popup is enabled. A successful link sends the login to the server for a new access token and
 * UID, stores both, updates the saved login info and closes the popup. Coupon redemption chains
 * two server calls, CheckCoupon then UseCoupon. The coupon type saved between them in
 * mGetCouponType decides what CouponItemGet grants. Sound settings are kept as Y or N strings in
 * csPlayerSecure under BGM_STATE and EFF_STATE.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;


public class csPopupSetting : csPopupBase
{
    /// <summary>
    /// Holds the coupon code typed by the player; its text is sent to both CheckCoupon and
    /// UseCoupon, so it must not change between the two calls.
    /// </summary>
    public Text mInputText = null;

    /// <summary>
    /// Coupon entry panel, shown or hidden by ButtonActionCoupon and hidden again as soon as a code
    /// is submitted.
    /// </summary>
    public GameObject mCouponObj = null;
    /// <summary>
    /// Active means music is off: RefreshSetting sets it from BGM_STATE, and ButtonActionBgm reads
    /// its activeSelf to decide which way to toggle.
    /// </summary>
    public GameObject mBgmButtonOff = null;
    /// <summary>
    /// Active means sound effects are off, set from EFF_STATE and read by ButtonACtionEff the same
    /// way the music marker is.
    /// </summary>
    public GameObject mEffButtonOff = null;
    /// <summary>
    /// Receives the USER ID line, with the UID coloured, built in RefreshSetting.
    /// </summary>
    public Text mUidText = null;
    public Text mVersion = null;

    /// <summary>
    /// Account-link buttons; RefreshSetting shows the Google one only when the stored login type is
    /// guest, and keeps the Apple one hidden in every branch.
    /// </summary>
    public GameObject mGoogleLogin = null;
    public GameObject mAppleLogin = null;

    /// <summary>
    /// While true, the three account-link buttons return at once without sound or action;
    /// TestActionRelease sets it back to false.
    /// </summary>
    bool mIsActiveAction = false;

    string mLoginType = string.Empty;

    /// <summary>
    /// Coupon type read from the CheckCoupon reply; CouponItemGet picks its reward set from it, so
    /// it must be set before UseCoupon reports success.
    /// </summary>
    string mGetCouponType = string.Empty;

    /// <summary>
    /// Subscribing here and removing the same handlers in OnDisable stops the account manager's
    /// events from calling into this popup while it is disabled.
    /// </summary>
    void OnEnable()
    {
        csSolrofenAccountManager.OnRequestUserInfo += LoginDoneListener;
        csSolrofenAccountManager.OnRequestUserLoginFail += LoginFailListener;
    }

    void OnDisable()
    {
        csSolrofenAccountManager.OnRequestUserInfo -= LoginDoneListener;
        csSolrofenAccountManager.OnRequestUserLoginFail -= LoginFailListener;
    }
    
    /// <summary>
    /// Called by the account manager after a login; it sends the login type and uid to
    /// CheckPlayerLogin_Addition and acts on the server's reply inside the callback.
    /// </summary>
    public void LoginDoneListener(string _type, string _uid, string _email)
    {
        Debug.Log("로그인에 성공했다(데이터 저장시스템이 살아난다) : " + _type + " " + _uid + " " + _email);

        csSolrofenHttpManager.GetInstance().CheckPlayerLogin_Addition((_resultObject, _status) =>
        {
            if (_status == csSolrofenHttpManager.ResponseStatus.ResponseStatus_Success)
            {
                // 성공인 경우
                Valvivel.JSON.JSONObject Result = _resultObject.GetField("result");
                // The reply's result object must carry ACCESSTOKEN and USER_ID; both are stored in
                // the HTTP manager before the account manager's login info is replaced with the
                // new type, uid and email.
                string AccessToken = Result.GetField("ACCESSTOKEN").str;
                string Uid = Result.GetField("USER_ID").str;
                csSolrofenHttpManager.GetInstance().SetPlayerAccessToken(AccessToken);
                csSolrofenHttpManager.GetInstance().SetUID(Uid);

                // 로그인 정보가 변경됨
                csSolrofenAccountManager.GetInstance().SetUserLoginInfo(_type, _uid, _email);

                // The popup closes through the base class only after the new token, UID and login
                // info are all stored.
                base.ButtonActionClose(false);

            }
            else
            {
                Debug.Log("AccToken Error " + _status);
                // On failure, only status -2 or -3 shows a popup, with the text for label key
                // Text1353; any other status is only logged and the popup stays open.
                Valvivel.JSON.JSONObject status = _resultObject.GetField("status");
                string _status_str = status.str;
                if (_status_str == "-2" || _status_str == "-3")
                {
                    // 서버 이슈
                    mPopupController.ShowSystemPopup(LO.UILabelString("Text1353"));
                }
            }
        }, _type, _uid);
    }

    /// <summary>
    /// A failed login is only logged; nothing is shown and the popup stays as it was.
    /// </summary>
    public void LoginFailListener(string _type)
    {
        Debug.Log(_type + "___로그인에 실패했습니다.");
    }

    /// <summary>
    /// 팝업을 독립적으로 띄워줄때 호출
    /// </summary>
    /// <param name="_popup"></param>
	public void ShowSetting(csPopupController _popup)
    {
        // Stores the popup controller through the base class, then fills every switch and text
        // from saved settings and login info.
        SetPopup(_popup);
        RefreshSetting();
    }

    public void RefreshSetting()
    {
        string _bgm = csPlayerSecure.GetInstance().GetString("BGM_STATE");
        // An empty value means the setting was never saved, and that counts as on, so the off
        // marker is hidden; any value other than Y or empty counts as off.
        if (_bgm == "Y" ||  _bgm == string.Empty)
        {
            mBgmButtonOff.SetActive(false);
        }
        else
        {
            mBgmButtonOff.SetActive(true);
        }

		// Uses the same rule for sound effects, read from EFF_STATE.
		string _eff = csPlayerSecure.GetInstance().GetString("EFF_STATE");
		if (_eff == "Y" || _eff == string.Empty)
        {
            mEffButtonOff.SetActive(false);
        }
        else
        {
            mEffButtonOff.SetActive(true);
        }

        // A null result means no login info is stored; both link buttons are then hidden and the
        // UID is shown as the text NULL.
        Dictionary<string, string> loginInfo = csSolrofenAccountManager.GetInstance().GetLoginInfo();

        if(loginInfo != null)
        {
            // The UID shown comes from the HTTP manager, not from the login info dictionary, so it
            // reflects the last SetUID call.
            mUidText.text = "USER ID " + "<color=#FFAD08FF>" + csSolrofenHttpManager.GetInstance().GetPlayerUID() + "</color>";
            mVersion.text = Application.version;

            // The dictionary must contain a TYPE entry, because indexing a missing key throws.
            string _type = loginInfo["TYPE"];

            // 계정 연동 로직이 바뀔경우 해당 로직 수정 필요함
            if (_type == "guest")
            {
                mGoogleLogin.SetActive(true);
                mAppleLogin.SetActive(false);
            }
            else
            {
                mGoogleLogin.SetActive(false);
                mAppleLogin.SetActive(false);
            }
        }
        else
        {
            mGoogleLogin.SetActive(false);
            mAppleLogin.SetActive(false);

            mUidText.text = "USER ID " + "<color=#FFAD08FF>" + "NULL" + "</color>";
            mVersion.text = Application.version;
        }
    }

    /// <summary>
    /// 구글 계정 연동 (게스트 => 구글)
    /// </summary>
    public void ButtonActionGooglePlus()
    {
        // Ignored while mIsActiveAction is true. Otherwise it plays the click and asks the account
        // manager to start a Google Play link; the result comes back through LoginDoneListener or
        // LoginFailListener.
        if (mIsActiveAction == true)
        {
            return;
        }
        csBGMManager.PlayEffect("Sound_Button00");

        csSolrofenAccountManager.GetInstance().LoginAccount(csSolrofenAccountManager.LoginType.LoginType_GooglePlus);
    }

    /// <summary>
    /// 페이스북 계정 연동(게스트 => 페이스북)
    /// </summary>
    public void ButtonActionFaceBook()
    {
        // Same flow as the Google button, but it asks for a Facebook login.
        if (mIsActiveAction == true)
        {
            return;
        }
        csBGMManager.PlayEffect("Sound_Button00");

        csSolrofenAccountManager.GetInstance().LoginAccount(csSolrofenAccountManager.LoginType.LoginType_Facebook);
    }

    /// <summary>
    /// 애플 계정 연동(게스트 => 애플)
    /// </summary>
    public void ButtonActionApple()
    {
        // Same flow as the Google button, but it asks for an Apple Game Center login.
        if (mIsActiveAction == true)
        {
            return;
        }
        csBGMManager.PlayEffect("Sound_Button00");

        csSolrofenAccountManager.GetInstance().LoginAccount(csSolrofenAccountManager.LoginType.LoginType_AppleGameCenter);
    }

    /// <summary>
    /// Clears the flag that blocks the account-link buttons, and logs that it did.
    /// </summary>
    public void TestActionRelease()
    {
        mIsActiveAction = false;
        Debug.Log("TestActionRelases");
    }

    public void ButtonActionMain()
    {
        csBGMManager.PlayEffect("Sound_Button00");
        // Plays the click, then asks the game controller to move to the SceneMain scene.
        csGameController.GetGameController().MoveScene("SceneMain");
    }

    public void ButtonActionCafe()
    {
        csBGMManager.PlayEffect("Sound_Button00");
        // Sets the GLink widget start position (false, 60) before calling executeHome, so the
        // position is in place when the view opens.
        GLink.sharedInstance().setWidgetStartPosition(false, 60);
        GLink.sharedInstance().executeHome();
    }

    public void ButtonActionCoupon(bool _state)
    {
        csBGMManager.PlayEffect("Sound_Button00");
        // Shows the coupon panel when _state is true and hides it when false.
        mCouponObj.SetActive(_state);
    }
    public void ButtonActionCouponEnd()
    {
        csBGMManager.PlayEffect("Sound_Button00");
        mCouponObj.SetActive(false);
        Debug.Log(mInputText.text);

        csSolrofenHttpManager.GetInstance().CheckCoupon((_jsonResult, _isSuccess) =>
        {
            if (_isSuccess == csSolrofenHttpManager.ResponseStatus.ResponseStatus_Success)
            {
                Valvivel.JSON.JSONObject _result = _jsonResult.GetField("result");
                // COUPON_INFO is turned into a string dictionary, and its TYPE entry is saved for
                // CouponItemGet, which runs later inside the nested UseCoupon callback.
                Valvivel.JSON.JSONObject _useInfo = _result.GetField("COUPON_INFO");
                Dictionary<string, string> _infoDic = _useInfo.ToDictionary();
                mGetCouponType = _infoDic["TYPE"];

                csSolrofenHttpManager.GetInstance().UseCoupon((_Result, _Success) =>
                {
                    if (_Success == csSolrofenHttpManager.ResponseStatus.ResponseStatus_Success)
                    {
                        CouponItemGet();
                    }
                    else
                    {
                        Valvivel.JSON.JSONObject status = _Result.GetField("status");
                        if (status.str == "-3" || status.str == "-5")
                        {
                            mPopupController.ShowSystemPopup("Text1302");
                        }
                        else if (status.str == "-4")
                        {
                            mPopupController.ShowSystemPopup("Text1303");
                        }

                    }
                }, mInputText.text);
            }
            else
            {
                // The CheckCoupon failure path reads the status the same way the UseCoupon failure
                // path does.
                Valvivel.JSON.JSONObject status = _jsonResult.GetField("status");
                if (status.str == "-3" || status.str == "-5")
                {
                    mPopupController.ShowSystemPopup("Text1302");
                }
                else if (status.str == "-4")
                {
                    mPopupController.ShowSystemPopup("Text1303");
                }

            }
        }, mInputText.text);
    }

    /// <summary>
    /// Grants the rewards for mGetCouponType straight into the player's stores. It builds two
    /// parallel lists, item keys and counts as strings, which must stay the same length and order
    /// because the receive popup pairs them by index. Every known type starts with a random EPIC
    /// hero; the types differ in the accessory, stat points and gold, honor and gem amounts. An
    /// unknown type grants nothing but still opens the popup with empty lists and flushes data.
    /// </summary>
    void CouponItemGet() 
    {
        // Despite the m prefix these are locals, created fresh on every call.
        List<string> mGetItemKey = new List<string>();
        List<string> mGetItemCount = new List<string>();

        // These four types share one reward set: a hero, an accessory, 2 stat points, 500 gold,
        // 200 honor and 150 gems.
        if (mGetCouponType == "PRE_TNK_01" || mGetCouponType == "PRE_Mobi_01" || mGetCouponType == "PRE_Root_01" || mGetCouponType == "PRE_Zzi_01")
        {
            // Five grade weights with only the third non-zero, passed with EPIC as both grade
            // bounds.
            string[] _setGrade = new string[] { "0", "0", "100", "0", "0" };
            string _heroKey = csHeroInfoManager.RandomHeroAdd("All", "EPIC", "EPIC", _setGrade);
            // A result containing "NULL" means no hero was added. The part after the first '_' is
            // turned into box keys, granted and listed with "Key" as their label.
            if (_heroKey.Contains("NULL"))
            {
                mGetItemKey.Add("Key");
                // Takes the text between the first and second underscore. For a result such as
                // NULL_abc, Split gives NULL and abc, and index 1 picks abc. The result must
                // contain an underscore, or the index throws.
                string result = _heroKey.Split('_')[1];
                string itemKey = csHeroInfoManager.HeroToChangeKey(result);
                mGetItemCount.Add(itemKey);
                // HeroToChangeKey's result must parse as an int; the same number is the box-key
                // amount granted and the count shown in the popup.
                csCashItemInfoManager.GetInstance().AddItemCountCash(csCashItemInfoManager.CashStateType.CashStateType_BOXKEY, int.Parse(itemKey));
            }
            else
            {
                // When a hero was added, its own popup is shown now, before the item popup at the
                // end of the method.
                mPopupController.ShowHeroGetPopup(_heroKey);
            }
            // The equipment weights have four entries, one fewer than the hero weights, again with
            // only the third set.
            _setGrade = new string[] { "0", "0", "100", "0" };
            // Asks for a random EPIC item of type Accesary, with the result of
            // IsEnableReceiveItem(1) as the fifth argument.
            string _equipKey = csEquipItemManager.GetRandomEquipItem(string.Empty, "EPIC", "EPIC", _setGrade, csEquipItemManager.IsEnableReceiveItem(1), "Accesary");

            string _sendEquipKey = string.Empty;
            // A key containing Item_Type_ is listed as it is; any other key is looked up with
            // GetItemInfo, and its KEY field is listed instead.
            if (_equipKey.Contains("Item_Type_")) {
                _sendEquipKey = _equipKey;
            }
            else {
                _sendEquipKey = csEquipItemManager.GetItemInfo(_equipKey, true)["KEY"];
            }
            
            mGetItemKey.Add(_sendEquipKey);
            mGetItemCount.Add("1");
            // When this check returns false, the 2 stat points are added now and listed in the
            // popup; when it returns true, they go out as a local mail instead and are not listed.
            if (csEquipItemManager.IsEnableCashReceiverItem(csCashItemInfoManager.CashStateType.CashStateType_STAT) == false) 
            {
                // 인벤토리 Full 일경우
                csCashItemInfoManager.GetInstance().AddItemCountCash(csCashItemInfoManager.CashStateType.CashStateType_STAT, 2);
                mGetItemKey.Add("Stat");
                mGetItemCount.Add("2");
            }
            else 
            {
                // 메일로 발송
                Dictionary<string, string> _mailAddItem = new Dictionary<string, string>();
                _mailAddItem.Add("Key", "Stat");
                _mailAddItem.Add("Type", "Stat");
                _mailAddItem.Add("Count", "2");
                // The mail carries Key, Type and Count entries for 2 Stat, with label keys
                // Text1134 and Text1098 and the tag Coupon.
                csMailController.GetMailController().SendLocalMail(null, _mailAddItem, "Text1134", "Text1098", "Coupon");
            }
            
            // Each currency is added to its store and to both lists in the same step, so the keys
            // and counts stay aligned.
            csCashItemInfoManager.GetInstance().AddItemCountCash(csCashItemInfoManager.CashStateType.CashStateType_GOLD, 500);
            mGetItemKey.Add("Gold");
            mGetItemCount.Add("500");
            csCashItemInfoManager.GetInstance().AddItemCountCash(csCashItemInfoManager.CashStateType.CashStateType_HONOR, 200);
            mGetItemKey.Add("Honor");
            mGetItemCount.Add("200");
            csCashItemInfoManager.GetInstance().AddItemCountCash(csCashItemInfoManager.CashStateType.CashStateType_GEM, 150);
            mGetItemKey.Add("Gem");
            mGetItemCount.Add("150");
        } else if (mGetCouponType == "PRE_Mobi_02") {
            string[] _setGrade = new string[] { "0", "0", "100", "0", "0" };
            string _heroKey = csHeroInfoManager.RandomHeroAdd("All", "EPIC", "EPIC", _setGrade);
            if (_heroKey.Contains("NULL"))
            {
                mGetItemKey.Add("Key");
                string result = _heroKey.Split('_')[1];
                string itemKey = csHeroInfoManager.HeroToChangeKey(result);
                mGetItemCount.Add(itemKey);
                csCashItemInfoManager.GetInstance().AddItemCountCash(csCashItemInfoManager.CashStateType.CashStateType_BOXKEY, int.Parse(itemKey));
            }
            else
            {
                mPopupController.ShowHeroGetPopup(_heroKey);
            }
            _setGrade = new string[] { "0", "0", "100", "0" };
            string _equipKey = csEquipItemManager.GetRandomEquipItem(string.Empty, "EPIC", "EPIC", _setGrade, csEquipItemManager.IsEnableReceiveItem(1), "Accesary");

            string _sendEquipKey = string.Empty;
            if (_equipKey.Contains("Item_Type_"))
            {
                _sendEquipKey = _equipKey;
            }
            else
            {
                _sendEquipKey = csEquipItemManager.GetItemInfo(_equipKey, true)["KEY"];
            }

            mGetItemKey.Add(_sendEquipKey);
            mGetItemCount.Add("1");
            if (csEquipItemManager.IsEnableCashReceiverItem(csCashItemInfoManager.CashStateType.CashStateType_STAT) == false)
            {
                // 인벤토리 Full 일경우
                csCashItemInfoManager.GetInstance().AddItemCountCash(csCashItemInfoManager.CashStateType.CashStateType_STAT, 2);
                mGetItemKey.Add("Stat");
                mGetItemCount.Add("2");
            }
            else
            {
                // 메일로 발송
                Dictionary<string, string> _mailAddItem = new Dictionary<string, string>();
                _mailAddItem.Add("Key", "Stat");
                _mailAddItem.Add("Type", "Stat");
                _mailAddItem.Add("Count", "2");
                csMailController.GetMailController().SendLocalMail(null, _mailAddItem, "Text1134", "Text1098", "Coupon");
            }
            csCashItemInfoManager.GetInstance().AddItemCountCash(csCashItemInfoManager.CashStateType.CashStateType_GOLD, 500);
            mGetItemKey.Add("Gold");
            mGetItemCount.Add("500");
            csCashItemInfoManager.GetInstance().AddItemCountCash(csCashItemInfoManager.CashStateType.CashStateType_HONOR, 200);
            mGetItemKey.Add("Honor");
            mGetItemCount.Add("200");
            csCashItemInfoManager.GetInstance().AddItemCountCash(csCashItemInfoManager.CashStateType.CashStateType_GEM, 550);
            mGetItemKey.Add("Gem");
            mGetItemCount.Add("550");
        } else if (mGetCouponType == "PRE_Root_02")
        {
            string[] _setGrade = new string[] { "0", "0", "100", "0", "0" };
            string _heroKey = csHeroInfoManager.RandomHeroAdd("All", "EPIC", "EPIC", _setGrade);
            if (_heroKey.Contains("NULL"))
            {
                mGetItemKey.Add("Key");
                string result = _heroKey.Split('_')[1];
                string itemKey = csHeroInfoManager.HeroToChangeKey(result);
                mGetItemCount.Add(itemKey);
                csCashItemInfoManager.GetInstance().AddItemCountCash(csCashItemInfoManager.CashStateType.CashStateType_BOXKEY, int.Parse(itemKey));
            }
            else
            {
                mPopupController.ShowHeroGetPopup(_heroKey);
            }
            _setGrade = new string[] { "0", "0", "100", "0" };
            string _equipKey = csEquipItemManager.GetRandomEquipItem(string.Empty, "EPIC", "EPIC", _setGrade, csEquipItemManager.IsEnableReceiveItem(1), "Accesary");

            string _sendEquipKey = string.Empty;
            if (_equipKey.Contains("Item_Type_"))
            {
                _sendEquipKey = _equipKey;
            }
            else
            {
                _sendEquipKey = csEquipItemManager.GetItemInfo(_equipKey, true)["KEY"];
            }

            mGetItemKey.Add(_sendEquipKey);
            mGetItemCount.Add("1");

            csCashItemInfoManager.GetInstance().AddItemCountCash(csCashItemInfoManager.CashStateType.CashStateType_GOLD, 500);
            mGetItemKey.Add("Gold");
            mGetItemCount.Add("500");
            csCashItemInfoManager.GetInstance().AddItemCountCash(csCashItemInfoManager.CashStateType.CashStateType_HONOR, 200);
            mGetItemKey.Add("Honor");
            mGetItemCount.Add("200");
            csCashItemInfoManager.GetInstance().AddItemCountCash(csCashItemInfoManager.CashStateType.CashStateType_GEM, 50);
            mGetItemKey.Add("Gem");
            mGetItemCount.Add("50");
        }
        else if (mGetCouponType == "PRE_Root_03")
        {
            string[] _setGrade = new string[] { "0", "0", "100", "0", "0" };
            string _heroKey = csHeroInfoManager.RandomHeroAdd("All", "EPIC", "EPIC", _setGrade);
            if (_heroKey.Contains("NULL"))
            {
                mGetItemKey.Add("Key");
                string result = _heroKey.Split('_')[1];
                string itemKey = csHeroInfoManager.HeroToChangeKey(result);
                mGetItemCount.Add(itemKey);
                csCashItemInfoManager.GetInstance().AddItemCountCash(csCashItemInfoManager.CashStateType.CashStateType_BOXKEY, int.Parse(itemKey));
            }
            else
            {
                mPopupController.ShowHeroGetPopup(_heroKey);
            }
            _setGrade = new string[] { "0", "0", "100", "0" };
            string _equipKey = csEquipItemManager.GetRandomEquipItem(string.Empty, "EPIC", "EPIC", _setGrade, csEquipItemManager.IsEnableReceiveItem(1), "Accesary");

            string _sendEquipKey = string.Empty;
            if (_equipKey.Contains("Item_Type_"))
            {
                _sendEquipKey = _equipKey;
            }
            else
            {
                _sendEquipKey = csEquipItemManager.GetItemInfo(_equipKey, true)["KEY"];
            }

            mGetItemKey.Add(_sendEquipKey);
            mGetItemCount.Add("1");

            csCashItemInfoManager.GetInstance().AddItemCountCash(csCashItemInfoManager.CashStateType.CashStateType_GOLD, 500);
            mGetItemKey.Add("Gold");
            mGetItemCount.Add("500");
            csCashItemInfoManager.GetInstance().AddItemCountCash(csCashItemInfoManager.CashStateType.CashStateType_HONOR, 200);
            mGetItemKey.Add("Honor");
            mGetItemCount.Add("200");
            csCashItemInfoManager.GetInstance().AddItemCountCash(csCashItemInfoManager.CashStateType.CashStateType_GEM, 350);
            mGetItemKey.Add("Gem");
            mGetItemCount.Add("350");
        }
        else if (mGetCouponType == "PRE_Zzi_02")
        {
            string[] _setGrade = new string[] { "0", "0", "100", "0", "0" };
            string _heroKey = csHeroInfoManager.RandomHeroAdd("All", "EPIC", "EPIC", _setGrade);
            if (_heroKey.Contains("NULL"))
            {
                mGetItemKey.Add("Key");
                string result = _heroKey.Split('_')[1];
                string itemKey = csHeroInfoManager.HeroToChangeKey(result);
                mGetItemCount.Add(itemKey);
                csCashItemInfoManager.GetInstance().AddItemCountCash(csCashItemInfoManager.CashStateType.CashStateType_BOXKEY, int.Parse(itemKey));
            }
            else
            {
                mPopupController.ShowHeroGetPopup(_heroKey);
            }
            
            if (csEquipItemManager.IsEnableCashReceiverItem(csCashItemInfoManager.CashStateType.CashStateType_STAT) == false)
            {
                // 인벤토리 Full 일경우
                csCashItemInfoManager.GetInstance().AddItemCountCash(csCashItemInfoManager.CashStateType.CashStateType_STAT, 2);
                mGetItemKey.Add("Stat");
                mGetItemCount.Add("2");
            }
            else
            {
                // 메일로 발송
                Dictionary<string, string> _mailAddItem = new Dictionary<string, string>();
                _mailAddItem.Add("Key", "Stat");
                _mailAddItem.Add("Type", "Stat");
                _mailAddItem.Add("Count", "2");
                csMailController.GetMailController().SendLocalMail(null, _mailAddItem, "Text1134", "Text1098", "Coupon");
            }

            csCashItemInfoManager.GetInstance().AddItemCountCash(csCashItemInfoManager.CashStateType.CashStateType_GOLD, 2000);
            mGetItemKey.Add("Gold");
            mGetItemCount.Add("2000");
            csCashItemInfoManager.GetInstance().AddItemCountCash(csCashItemInfoManager.CashStateType.CashStateType_GEM, 800);
            mGetItemKey.Add("Gem");
            mGetItemCount.Add("800");
        }
        else if (mGetCouponType == "PRE_Evnt_01")
        {
            string[] _setGrade = new string[] { "0", "0", "100", "0", "0" };
            string _heroKey = csHeroInfoManager.RandomHeroAdd("All", "EPIC", "EPIC", _setGrade);
            if (_heroKey.Contains("NULL"))
            {
                mGetItemKey.Add("Key");
                string result = _heroKey.Split('_')[1];
                string itemKey = csHeroInfoManager.HeroToChangeKey(result);
                mGetItemCount.Add(itemKey);
                csCashItemInfoManager.GetInstance().AddItemCountCash(csCashItemInfoManager.CashStateType.CashStateType_BOXKEY, int.Parse(itemKey));
            }
            else
            {
                mPopupController.ShowHeroGetPopup(_heroKey);
            }
            _setGrade = new string[] { "0", "0", "100", "0" };
            string _equipKey = csEquipItemManager.GetRandomEquipItem(string.Empty, "EPIC", "EPIC", _setGrade, csEquipItemManager.IsEnableReceiveItem(1), "Accesary");

            string _sendEquipKey = string.Empty;
            if (_equipKey.Contains("Item_Type_"))
            {
                _sendEquipKey = _equipKey;
            }
            else
            {
                _sendEquipKey = csEquipItemManager.GetItemInfo(_equipKey, true)["KEY"];
            }

            mGetItemKey.Add(_sendEquipKey);
            mGetItemCount.Add("1");

            csCashItemInfoManager.GetInstance().AddItemCountCash(csCashItemInfoManager.CashStateType.CashStateType_GEM, 50);
            mGetItemKey.Add("Gem");
            mGetItemCount.Add("50");
        }
        else if (mGetCouponType == "PRE_KAKAO_01") {
            string[] _setGrade = new string[] { "0", "0", "100", "0", "0" };
            string _heroKey = csHeroInfoManager.RandomHeroAdd("All", "EPIC", "EPIC", _setGrade);
            if (_heroKey.Contains("NULL"))
            {
                mGetItemKey.Add("Key");
                string result = _heroKey.Split('_')[1];
                string itemKey = csHeroInfoManager.HeroToChangeKey(result);
                mGetItemCount.Add(itemKey);
                csCashItemInfoManager.GetInstance().AddItemCountCash(csCashItemInfoManager.CashStateType.CashStateType_BOXKEY, int.Parse(itemKey));
            }
            else
            {
                mPopupController.ShowHeroGetPopup(_heroKey);
            }

            csCashItemInfoManager.GetInstance().AddItemCountCash(csCashItemInfoManager.CashStateType.CashStateType_GEM, 50);
            mGetItemKey.Add("Gem");
            mGetItemCount.Add("50");
            csCashItemInfoManager.GetInstance().AddItemCountCash(csCashItemInfoManager.CashStateType.CashStateType_HONOR, 100);
            mGetItemKey.Add("Honor");
            mGetItemCount.Add("100");
            csCashItemInfoManager.GetInstance().AddItemCountCash(csCashItemInfoManager.CashStateType.CashStateType_GOLD, 500);
            mGetItemKey.Add("Gold");
            mGetItemCount.Add("500");
        }
        else if (mGetCouponType == "PRE_YOYAKU_01")
        {
            string[] _setGrade = new string[] { "0", "0", "100", "0", "0" };
            string _heroKey = csHeroInfoManager.RandomHeroAdd("All", "EPIC", "EPIC", _setGrade);
            if (_heroKey.Contains("NULL"))
            {
                mGetItemKey.Add("Key");
                string result = _heroKey.Split('_')[1];
                string itemKey = csHeroInfoManager.HeroToChangeKey(result);
                mGetItemCount.Add(itemKey);
                csCashItemInfoManager.GetInstance().AddItemCountCash(csCashItemInfoManager.CashStateType.CashStateType_BOXKEY, int.Parse(itemKey));
            }
            else
            {
                mPopupController.ShowHeroGetPopup(_heroKey);
            }
            _setGrade = new string[] { "0", "0", "100", "0" };
            string _equipKey = csEquipItemManager.GetRandomEquipItem(string.Empty, "EPIC", "EPIC", _setGrade, csEquipItemManager.IsEnableReceiveItem(1), "Accesary");

            string _sendEquipKey = string.Empty;
            if (_equipKey.Contains("Item_Type_"))
            {
                _sendEquipKey = _equipKey;
            }
            else
            {
                _sendEquipKey = csEquipItemManager.GetItemInfo(_equipKey, true)["KEY"];
            }

            mGetItemKey.Add(_sendEquipKey);
            mGetItemCount.Add("1");

            csCashItemInfoManager.GetInstance().AddItemCountCash(csCashItemInfoManager.CashStateType.CashStateType_GOLD, 1000);
            mGetItemKey.Add("Gold");
            mGetItemCount.Add("1000");
            csCashItemInfoManager.GetInstance().AddItemCountCash(csCashItemInfoManager.CashStateType.CashStateType_HONOR, 800);
            mGetItemKey.Add("Honor");
            mGetItemCount.Add("800");
            csCashItemInfoManager.GetInstance().AddItemCountCash(csCashItemInfoManager.CashStateType.CashStateType_GEM, 150);
            mGetItemKey.Add("Gem");
            mGetItemCount.Add("150");
        }

        // Shows the collected keys and counts with label keys Text1299 and Text1300, then calls
        // FlushData once, after every grant above has been applied.
        mPopupController.ShowItemReceviePopup(mGetItemKey, mGetItemCount, "Text1299", "Text1300");
        csDataReadWriteManager.GetInstance().FlushData(null);
    }

    /// <summary>
    /// Toggles from the current state of the off marker, not the stored value. Muting sets
    /// BGM_STATE to N and the BGM volume to 0; unmuting sets Y and volume 1, and starts BGM_00_Main
    /// again.
    /// </summary>
    public void ButtonActionBgm()
    {
        csBGMManager.PlayEffect("Sound_Button00");
        if (mBgmButtonOff.activeSelf == false)
        {
            mBgmButtonOff.SetActive(true);
            csPlayerSecure.GetInstance().SetString("BGM_STATE", "N");
            AudioController.SetCategoryVolume("BGM", 0.0f);
        }
        else
        {
            mBgmButtonOff.SetActive(false);
            csPlayerSecure.GetInstance().SetString("BGM_STATE", "Y");
            AudioController.SetCategoryVolume("BGM", 1.0f);
            csBGMManager.PlayBGM("BGM_00_Main");
        }
    }

    /// <summary>
    /// Works like the music toggle but for EFF_STATE and the EFFECT volume; turning effects back on
    /// restarts no sound.
    /// </summary>
    public void ButtonACtionEff()
    {
        csBGMManager.PlayEffect("Sound_Button00");
        if (mEffButtonOff.activeSelf == false)
        {
            mEffButtonOff.SetActive(true);
            csPlayerSecure.GetInstance().SetString("EFF_STATE", "N");
            AudioController.SetCategoryVolume("EFFECT", 0.0f);
        }
        else
        {
            mEffButtonOff.SetActive(false);
            csPlayerSecure.GetInstance().SetString("EFF_STATE", "Y");
            AudioController.SetCategoryVolume("EFFECT", 1.0f);
        }
    }

    public void ButtonActionCopy()
    {
        // Copies the UID held by the HTTP manager to the clipboard, then shows a confirmation
        // popup.
        UniClipboard.SetText(csSolrofenHttpManager.GetInstance().GetPlayerUID());
        mPopupController.ShowSystemPopup("Copied.");
        
    }

    public void ButtonActionSave()
    {
        // Starts a full save to the server through csDataReadWriteManager, with false as its only
        // argument.
        csDataReadWriteManager.GetInstance().SaveDataAll_Server(false);
    }

    public void ButtonActionLanguage()
    {
        mPopupController.ShowLanguage();
    }
}
