/*
 * Asks for a nickname, checks its length locally and registers it with an HTTP request, showing a
 * localized error text when a check fails or the server refuses.
 */
using UnityEngine;
using UnityEngine.UI;
using Valvivel.JSON;

public class csPopupNickNameController : csPopupBase
{
    public Text mInputText;
    public Text mErrorText;

    private string mNickName = string.Empty;

    public void ShowNickName(csPopupController _popup)
    {
        SetPopup(_popup);
    }

    public void ButtonActionOk()
    {
        mNickName = mInputText.text;

        // A name containing a space takes this empty branch: no request is sent and no error text
        // is shown.
        if (mNickName.Contains(" "))
        {
        }
        else if (mNickName.Length >= 2 && mNickName.Length <= 8)
        {
            csSolrofenHttpManager.GetInstance().NickNameCreate(delegate(JSONObject _result, bool _isSuccess) 
            {
                if (_isSuccess)
                {
                    csStringUtill.SetPlayerNickName(mNickName);
                    ButtonActionClose(false);
                    mPopupController.ShowSystemPopup("Text1721");
                }
                else
                {
                    mErrorText.gameObject.SetActive(true);
                    mErrorText.text = LO.UILabelString("Text1719");
                }
            }, mNickName);
                
        }
        else
        {
            mErrorText.gameObject.SetActive(true);
            mErrorText.text = LO.UILabelString("Text1720");
        }
    }
}
