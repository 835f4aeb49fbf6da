/*
 * Popup that asks the player to switch the current stage to auto battle, with a side panel
 * offering a lifetime in-app purchase. Its background is the blurred image of the selected map.
 */
using UnityEngine;
using UnityEngine.UI;

public class csPopupAutoBattleController : csPopupBase
{

    public GameObject mPenaltyObj;
    public Text mCurrentStage;
    public Image mBgImage;

    public void ShowAuotBattlePopup(csPopupController _popup)
    {
        SetPopup(_popup);
       
        string type = csStageController.GetSelectMap()["TYPE"];
        // The sprite name is built from the selected map's TYPE value.
        mBgImage.sprite = csSpriteRESManager.GetInstance().GetSprite("Ui_Blur_Map" + type.ToString());

    }

    public void ButtonActionOk()
    {
        csBGMManager.PlayEffect("Sound_Button00");
        csPopupController.GetPopupController().ShowSystemPopup("Text967");
        // The flag is stored before the mode change so the game controller can read it when
        // switching.
        csPlayerSecure.GetInstance().SetString("Normal_Auto_Battle", "Y");
        csPlayGameController.GetGameController().ChangeTryMode();
        ButtonActionClose(false);
    }

    public void ButtonActionPenaltyBuy()
    {
        csBGMManager.PlayEffect("Sound_Button00");
        mPenaltyObj.SetActive(true);
    }

    public void ButtonActionPenaltyClose()
    {
        csBGMManager.PlayEffect("Sound_Button00");
        mPenaltyObj.SetActive(false);
    }

    public void ButtonActionPenaltyInappBuy()
    {
        csBGMManager.PlayEffect("Sound_Button00");
        // The panel is hidden as soon as the purchase request is made, whatever its outcome.
        csSolrofenInAppManager.GetInstance().PurchaseItem("salarykeeper_inapp_lifetime");
        mPenaltyObj.SetActive(false);

    }
}
