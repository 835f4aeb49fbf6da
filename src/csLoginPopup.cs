/*
 * Links an extra sign-in account to the player during play. Each login button asks the account
 * manager to sign in. Repeat taps are blocked for two seconds. The account manager's success event
 * sends the provider type and id to the server. On success, the returned token, user id and
 * nickname are stored, the login info is saved, and the popup closes. Handlers are attached only
 * when mIsIntro is false, so intro instances ignore login results.
 */
using UnityEngine;
using UnityEngine.UI;

using Valvivel.JSON;

public class csLoginPopup : csPopupBase {

    public bool mIsIntro = false;
    public GameObject mAllObj;
    public GameObject mGuestObj;

    void OnEnable()
    {
        if (mIsIntro == true)
        {
            
        }
        else
        {
            mCloseState = true;

        }
        if (mIsIntro == false)
        {
            // Pairs with the removal in OnDisable under the same mIsIntro test. Changing mIsIntro
            // while enabled would leave a handler attached, or try to remove one that was never
            // added.
            csSolrofenAccountManager.OnRequestUserInfo += this.LoginDoneListener;
            csSolrofenAccountManager.OnRequestUserLoginFail += this.LoginFailListener;
        }
    }

    void OnDisable()
    {
        if (mIsIntro == false)
        {
            csSolrofenAccountManager.OnRequestUserInfo -= this.LoginDoneListener;
            csSolrofenAccountManager.OnRequestUserLoginFail -= this.LoginFailListener;
        }
    }

    public void LoginDoneListener(string _type, string _uid, string _email)
    {
        Debug.Log("로그인에 성공했다(데이터 저장시스템이 살아난다) : " + _type + " " + _uid + " " + _email);

       

        csSolrofenHttpManager.GetInstance().CheckPlayerLogin_Addition(delegate (JSONObject _resultObject, csSolrofenHttpManager.ResponseStatus _status) {

            if (_status == csSolrofenHttpManager.ResponseStatus.ResponseStatus_Success)
            {
                JSONObject resultObject = _resultObject.GetField("result");
                string accessToken = resultObject.GetField("ACCESSTOKEN").str;
                string uid = resultObject.GetField("USER_ID").str;
                string nickName = resultObject.GetField("NICK").str;
                
                nickName = csStringUtill.DecodeEncodedNonAsciiCharacters(nickName);

                // The token and user id are set on the HTTP manager before the login info is
                // saved. The popup closes only on this success path.
                csSolrofenHttpManager.GetInstance().SetPlayerAccessToken(accessToken);
                csSolrofenHttpManager.GetInstance().SetUID(uid);
                csStringUtill.SetPlayerNickName(nickName);

                // Saves the provider type and id passed to this listener, not the server-returned
                // USER_ID given to SetUID.
                csSolrofenAccountManager.GetInstance().SetUserLoginInfo(_type, _uid, _email);

                this.ButtonActionClose();
            }
            else
            {
                Debug.Log("AccToken Error " + _status);
                JSONObject tempState = _resultObject.GetField("status");
                string tempStateString = tempState.str;

                


                // Status codes -2 and -3 show the same localized system message. Any other code is
                // only logged, and the popup stays open.
                if (tempStateString == "-2")
                {
                    csGameController.GetGameController().mPopupController.ShowSystemPopup(LO.UILabelString("Text1458"));
                }
                else if(tempStateString == "-3")
                {
                    csGameController.GetGameController().mPopupController.ShowSystemPopup(LO.UILabelString("Text1458"));
                }
                

            }

        }, _type, _uid);
    }

    public void LoginFailListener(string _type)
    {
        Debug.Log(_type + "___로그인에 실패했습니다.");
    }


    /// <summary>
    /// Shop entry point that registers the popup controller with the base class and switches to the
    /// mGuestObj layout.
    /// </summary>
    public void ShopLoginPopup(csPopupController _popup)
    {
        base.SetPopup(_popup);
        mAllObj.SetActive(false);
        mGuestObj.SetActive(true);
    }


    public override void ButtonActionClose(bool _popup = false)
    {
        base.ButtonActionClose(_popup);
    }

    /// <summary>
    /// Set by each login button and cleared only by TestActionRelease two seconds later.
    /// LoginFailListener here leaves it alone, so after a failed login the buttons stay blocked
    /// until that delay ends.
    /// </summary>
    bool mIsActiveAction = false;

    public void ButtonActionGooglePlus()
    {
        if (mIsActiveAction == true)
        {
            return;
        }
        csBGMManager.PlayEffect("Sound_Button00");

        mIsActiveAction = true;
        Debug.Log("ButtonActionGooglePlus");
        csSolrofenAccountManager.GetInstance().LoginAccount(csSolrofenAccountManager.LoginType.LoginType_GooglePlus);
        this.Invoke("TestActionRelease", 2.0f);
    }
    public void ButtonActionFacebook()
    {
        if (mIsActiveAction == true)
        {
            return;
        }
        csBGMManager.PlayEffect("Sound_Button00");

        mIsActiveAction = true;
        Debug.Log("ButtonActionFacebook");
        csSolrofenAccountManager.GetInstance().LoginAccount(csSolrofenAccountManager.LoginType.LoginType_Facebook);
        this.Invoke("TestActionRelease", 2.0f);
    }

    public void ButtonActionGameCenter()
    {
        if (mIsActiveAction == true)
        {
            return;
        }
        csBGMManager.PlayEffect("Sound_Button00");
        mIsActiveAction = true;
        Debug.Log("ButtonActionGameCenter");
        csSolrofenAccountManager.GetInstance().LoginAccount(csSolrofenAccountManager.LoginType.LoginType_AppleGameCenter);
        this.Invoke("TestActionRelease", 2.0f);
    }

    /// <summary>
    /// Called by name through Invoke, so renaming it breaks the strings in the three button
    /// handlers.
    /// </summary>
    public void TestActionRelease()
    {
        mIsActiveAction = false;

        Debug.Log("TestActionRelases");
    }


}
