/*
 * Confirm popup for a purchase: like the plain notice it shows a localized title and message and
 * reports the tag or tag+"Cancel" to a listener. In addition it shows a price with the icon of the
 * currency named in _cash, plus the player's current balances. The background sprite is chosen
 * from an explicit name, then the stage type, the village or the mine. The shop buttons let the
 * player open the shop from this popup.
 */
using UnityEngine;
using UnityEngine.UI;

public class csPopupNoticeCash : csPopupBase
{
    public GameObject mHonorObj;
    public GameObject mPvpObj;
    public Image mBgImage;
    public Text mTitle;
    public Text mMsg;
    public Text mPrice;
    public Image mCashImage;

    public Text mGoldText;
    public Text mGemText;
    public Text mHonorText;
    public Text mRubyText;
    public Text mPvpText;

    /// <summary>
    /// Set by ShowNotice and used by both buttons, so ShowNotice must run before either button is
    /// pressed.
    /// </summary>
    private csEventListener mListener;
    private string mTag = string.Empty;
    public void ShowNotice(csPopupController _popup, string _title, string _msg, string _cash, string _price, csEventListener _listener, string _tag, string _bg = "")
    {
        SetPopup(_popup);

        mTitle.text = LO.UILabelString(_title);
        mMsg.text = LO.UILabelString(_msg);
        mListener = _listener;
        mPrice.text = _price;
        
        // "Pvp" swaps the honor balance display for the PVP point display; every other cash type
        // keeps honor visible.
        if (_cash == "Pvp")
        {
            mHonorObj.SetActive(false);
            mPvpObj.SetActive(true);
        }
        else
        {
            mHonorObj.SetActive(true);
            mPvpObj.SetActive(false);    
        }

        // The price icon is found by turning the cash type string into a sprite name.
        mCashImage.sprite = csSpriteRESManager.GetInstance().GetSprite(csStringUtill.CashTypeConverterIcon(_cash));
        mTag = _tag;

        // Balances are filled in when the popup opens; they change again only when RefreshCash is
        // called.
        RefreshCash();

        // Same order of choice as the plain notice, but there are no PVP or BOXDUNGEON branches
        // here, so those types use "Ui_Blur_Map" followed by the type string.
        if (_bg != string.Empty) mBgImage.sprite = csSpriteRESManager.GetInstance().GetSprite(_bg);
        else if (csStageController.GetInstance())
        {
            var tStage = csStageController.GetSelectMap();
            var tType = tStage["TYPE"];
            var tName = tStage["STAGE"];

            if (tType == "BOSS")
            {
                // Stage number n maps to "Ui_Blur_Map" + ((n-1)/3 + 1), e.g. stage 4 gives Map2.
                int index =  int.Parse(tName.Split('_')[2])-1;
                index = index / 3;
                index++;
                mBgImage.sprite = csSpriteRESManager.GetInstance().GetSprite("Ui_Blur_Map"+index.ToString());
            }
            else if (tType == "WANTED")
            {
                mBgImage.sprite = csSpriteRESManager.GetInstance().GetSprite("Ui_Bg");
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
        // The listener gets the bare tag on OK and the tag with "Cancel" appended on No, and the
        // popup closes in both cases.
        mListener.Listener(mTag, null);
        ButtonActionClose(false);
    }

    public void ButtonActionNo()
    {
        csBGMManager.PlayEffect("Sound_Button00");
        mListener.Listener(mTag + "Cancel", null);
        ButtonActionClose(false);
    }


    public void RefreshCash()
    {
        mGoldText.text = csCashItemInfoManager.GetInstance().GetItemCountCash(
            csCashItemInfoManager.CashStateType.CashStateType_GOLD).ToString();

        BigInteger tGem = csCashItemInfoManager.GetInstance().GetItemCountCash(
            csCashItemInfoManager.CashStateType.CashStateType_GEM);

        BigInteger tGemFree = csCashItemInfoManager.GetInstance().GetItemCountCash(
            csCashItemInfoManager.CashStateType.CashStateType_GEMFREE);
        // The free-gem label shows count/cap, with the cap read from lab item 10 and set in white
        // rich text.
        int tGemMax = int.Parse(csLabManager.GetLabItemValue("lab_item_10"));
        mGemText.text = tGem.ToString();
        mRubyText.text = tGemFree.ToString() + "<color=#FFFFFFFF>/" + tGemMax.ToString() + "</color>";
        mHonorText.text = csCashItemInfoManager.GetInstance().GetItemCountCash(
            csCashItemInfoManager.CashStateType.CashStateType_HONOR).ToString();

        // The PVP point label is filled even when its object is hidden, so switching cash types
        // needs no extra refresh.
        mPvpText.text = csCashItemInfoManager.GetInstance().GetItemCountCash(
            csCashItemInfoManager.CashStateType.CashStateType_PVPPOINT).ToString();
             
    }

    public void ButtonActionShop(string _type)
    {
        if (_type == "Gold" || _type == "Gem")
        {
            // Gold and Gem open shop tab 2, Honor and Ruby tab 0, and any other string does
            // nothing.
            mPopupController.ShowShopPopup(2);
        }
        else if (_type == "Honor" || _type == "Ruby")
        {
            mPopupController.ShowShopPopup(0);
        }
    }

}
