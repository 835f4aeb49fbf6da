/*
 * Shows the daily gem reward popup for a "PremiumCard" or "LifeTime" type and grants one gem when
 * it is shown. ShowDailyGem fills the labels and image, writes a claimed flag to csPlayerSecure,
 * and either adds the gem count directly or sends it as local mail. It also stores the type so
 * that ButtonActionClose can pick the next screen. Closing a PremiumCard popup can chain into the
 * LifeTime popup. Every other close returns to the village dungeon popup.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System.Numerics;
public class csPopupDailyGemController : csPopupBase
{
    public Text mTitleText;
    public Image mItemImage;
    public Text mItemName;
    public Text mItemCount;
    
    /// <summary>
    /// Holds the type passed to ShowDailyGem. It stays empty if close runs first, which sends the
    /// player straight to the dungeon popup.
    /// </summary>
    string mType = string.Empty;

    /// <summary>
    /// 팝업 화면에 뿌려주기 전에 정보를 세팅한다
    /// </summary>
    public void ShowDailyGem(csPopupController _popup, string _type)
    {
        SetPopup(_popup);
        mType = _type;

        // Any other type string still sets the popup and mType, but writes no flag, changes no UI
        // and grants nothing.
        if (_type == "PremiumCard")
        {
            csPlayerSecure.GetInstance().SetString("GetPremiumCard", "Y");

            mTitleText.text             = LO.UILabelString("Text1143");
            mItemImage.sprite           = csSpriteRESManager.GetInstance().GetSprite("Icon_Item_Dia4");
            mItemCount.text             = "x" + 1;
            mItemName.text              = LO.UILabelString("Text1016");

            // Exactly one branch runs, so the single Gem_L is either added at once or mailed,
            // never both.
            if (!csEquipItemManager.IsEnableCashReceiverItem(csCashItemInfoManager.CashStateType.CashStateType_GEM_L))
            {
                // 착용한 보상 증가아이템이 없을때
                csCashItemInfoManager.GetInstance().AddItemCountCash(csCashItemInfoManager.CashStateType.CashStateType_GEM_L, 1);
            }
            else
            {
                // 착용한 보상 증가아이템이 있을때 우편으로 해당 아이템 수령
                Dictionary<string, string> rev = new Dictionary<string, string>();
                rev.Add("Key",      "Gem_L");
                rev.Add("Type",     "Gem");
                rev.Add("Count",    "1");
                
                csMailController.GetMailController().SendLocalMail(null, rev, "Text1134", "Text1098", "DailyGem");
            }
        }
        else if (_type == "LifeTime")
        {
            // ButtonActionClose reads this flag after a PremiumCard popup, so once it is "Y" the
            // LifeTime popup is not offered again.
            csPlayerSecure.GetInstance().SetString("GetLifeTime", "Y");

            mTitleText.text             = LO.UILabelString("Text1144");
            mItemImage.sprite           = csSpriteRESManager.GetInstance().GetSprite("Icon_Item_Dia2");
            mItemCount.text             = "x" + 1;
            mItemName.text              = LO.UILabelString("Text1014");

            if (!csEquipItemManager.IsEnableCashReceiverItem(csCashItemInfoManager.CashStateType.CashStateType_GEM_S))
            {
                // 착용한 보상 증가아이템이 없을때
                csCashItemInfoManager.GetInstance().AddItemCountCash(csCashItemInfoManager.CashStateType.CashStateType_GEM_S, 1);
            }
            else
            {
                // 착용한 보상 증가아이템이 있을때 우편으로 해당 아이템 수령
                Dictionary<string, string> rev = new Dictionary<string, string>();
                rev.Add("Key",      "Gem_S");
                rev.Add("Type",     "Gem");
                rev.Add("Count",    "1");
                
                csMailController.GetMailController().SendLocalMail(null, rev, "Text1134", "Text1098", "DailyGem");
            }
        }
    }

    public override void ButtonActionClose(bool _popup = false)
    {
        // The base close runs before the next popup is opened.
        base.ButtonActionClose(_popup);

        if (mType == "PremiumCard")
        {
            // For example, with LifeTime_Buy_State "Y" and GetLifeTime not "Y", closing opens the
            // LifeTime popup. Closing that popup then falls through to the dungeon popup.
            string _isLifeTime = csPlayerSecure.GetInstance().GetString("LifeTime_Buy_State");
            if (_isLifeTime == "Y")
            {
                string _getLifeTime = csPlayerSecure.GetInstance().GetString("GetLifeTime");
                if (_getLifeTime != "Y")
                {
                    csPopupController.GetPopupController().ShowDailyGemPopup("LifeTime");
                }
                else
                {
                    csVillageGameController.GetVillageContrller().CurrentDungeonPopup();
                }
            }
            else
            {
                csVillageGameController.GetVillageContrller().CurrentDungeonPopup();
            }
        }
        else
        {
            csVillageGameController.GetVillageContrller().CurrentDungeonPopup();
        }
    }
}
