/*
 * Generic confirm popup with localized title and message, an optional single-button layout and a
 * background picked from whichever scene controller is present. OK reports the caller's tag to the
 * listener and No reports the tag with "Cancel" appended, then the popup closes.
 */
using UnityEngine;
using UnityEngine.UI;

public class csPopupNotice : csPopupBase
{
    public Text mTitle;
    public Text mMsg;
    public Image mBgImage;

    public GameObject mOkButton;
    public GameObject mNoButton;

    private csEventListener mListener;

    public GameObject mTutoEventObject_1;
    private string mTag = string.Empty;
    public void ShowNotice(csPopupController _popup, string _title, string _msg, csEventListener _listener, string _tag, string _bg ="", bool _oneButton = false)
    {
        SetPopup(_popup);

        mTitle.text = LO.UILabelString(_title);
        mMsg.text = LO.UILabelString(_msg);
        mListener = _listener;
        mTag = _tag;

        // One-button mode hides No and moves OK to the centre at (0, 65).
        if (_oneButton)
        {
            mNoButton.SetActive(false);
            mOkButton.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, 65);

        }

        // The background is chosen in this order: an explicit sprite name, the current stage's map
        // type, the village, then the mine. If none applies, the sprite is left unchanged.
        if (_bg != string.Empty) mBgImage.sprite = csSpriteRESManager.GetInstance().GetSprite(_bg);
        else if (csStageController.GetInstance())
        {
            var tStage = csStageController.GetSelectMap();
            var tType = tStage["TYPE"];
            var tName = tStage["STAGE"];

            if (tType == "BOSS")
            {
                // The third '_' part of the stage name picks a blurred map in groups of three:
                // stage 7 gives (7-1)/3+1 = 3, so "Ui_Blur_Map3", while stages 1 to 3 give
                // "Ui_Blur_Map1".
                int index =  int.Parse(tName.Split('_')[2])-1;
                index = index / 3;
                index++;
                mBgImage.sprite = csSpriteRESManager.GetInstance().GetSprite("Ui_Blur_Map"+index.ToString());
            }
            else if (tType == "WANTED")
            {
                mBgImage.sprite = csSpriteRESManager.GetInstance().GetSprite("Ui_Bg");
            }
            else if(tType == "BOXDUNGEON")
            {
                mBgImage.sprite = csSpriteRESManager.GetInstance().GetSprite("Ui_Blur_Map7");
            }
            else if(tType == "PVP")
            {
                // For PVP the map suffix comes from the player's PVP grade instead of the type
                // string.
                tType = csPVPPlayerInfoManager.GetInstance().PvpGradeCheck().ToString();
                mBgImage.sprite = csSpriteRESManager.GetInstance().GetSprite("Ui_Blur_Map"+tType);    
            }
            else
            {
                mBgImage.sprite = csSpriteRESManager.GetInstance().GetSprite("Ui_Blur_Map" + tType);     
            }
            
        }
        else if (csVillageGameController.GetVillageContrller())
        {
            mBgImage.sprite = csSpriteRESManager.GetInstance().GetSprite("Ui_Blur_Town");
        }
        else if (csMineController.GetMineController())
        {
            mBgImage.sprite = csSpriteRESManager.GetInstance().GetSprite("Ui_Blur_Mine");
        }
    }

    public void ButtonActionOk()
    {
        csBGMManager.PlayEffect("Sound_Button00");
        mListener.Listener(mTag, null);
        ButtonActionClose(false);
    }

    public void ButtonActionNo()
    {
        csBGMManager.PlayEffect("Sound_Button00");
        // For example, tag "Quit" is reported as "QuitCancel", so one listener can tell the two
        // buttons apart.
        mListener.Listener(mTag + "Cancel", null);
        ButtonActionClose(false);
    }


}
