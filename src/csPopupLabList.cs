/*
 * Draws one laboratory research row and handles buying its next level. RefreshList reads the row's
 * table entry and decides whether the row is unlocked, using the player's stage progress or a
 * stored open flag. It then fills in the name, effect text, level, price and currency.
 * ButtonActionLevelUp reuses mOpenState, mLevel, mPrice and mCashType from that refresh, so the
 * row must be shown through ShowList before its button works. A successful purchase refreshes the
 * parent's balances and then this row.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class csPopupLabList : MonoBehaviour
{
    public csPopupLabController mController;
    public Image mImage;
    public Text mItemName;
    public Text mItemDec;
    public Text mItemLv;
    public Text mItemPrice;
    public Image mItemPriceImage;

    public GameObject mBtnObject;

    public GameObject mCover;

    /// <summary>
    /// ShowList sets both keys to the same value. The table lookup in RefreshList uses mItemXmlKey,
    /// while the level and stored-flag lookups use mItemKey.
    /// </summary>
    string mItemXmlKey = string.Empty;
    string mItemKey = string.Empty;

    int mPrice = 0;
    int mLevel = 0;

    csCashItemInfoManager.CashStateType mCashType = csCashItemInfoManager.CashStateType.CashStateType_GOLD;

    bool mOpenState = false;

    /// <summary>
    /// Label keys for the map names, indexed by map number minus one, so a stage string can name
    /// maps 1 to 6.
    /// </summary>
    private List<string> mMapName = new List<string>()
    {
        "Text948",
        "Text949",
        "Text950",
        "Text951",
        "Text952",
        "Text953"
    };

    public void ShowList(string _key)
    {
        mItemXmlKey = _key;

        mItemKey = _key;
        RefreshList();
    }

    public void RefreshList()
    {
        Dictionary<string, string> itemInfo
            = csTableManager.GetInstance().GetTableDataDic(csTableManager.TABLEKEY.TABLEKEY_Laboratory, mItemXmlKey);

        mLevel = csLabManager.GetLabItemLev(mItemKey);

        mImage.sprite = csSpriteRESManager.GetInstance().GetSprite(itemInfo["icon"]);

        #region 최대레벨 처리

        // stage has the form "map-stage". For example, "2-10" means map 2, stage 10.
        string[] stageArr = itemInfo["stage"].Split('-');

        // Highest stage reached on that map, read from secure storage. An empty value counts as 1.
        string maxState = csPlayerSecure.GetInstance().GetString("MAX_STAGE_LEVEL_" + stageArr[0]);

        if (maxState == string.Empty)
        {
            maxState = "1";
        }

        int currMapLevel = int.Parse(maxState);
        int labLevel = int.Parse(stageArr[1]) - 1;

        // A row opens once the reached level is at least one below the listed stage. For example,
        // "2-10" opens when MAX_STAGE_LEVEL_2 is 9 or more.
        if (currMapLevel >= labLevel)
        {
            string openState = csPlayerSecure.GetInstance().GetString(mItemKey + "Open_State");

            if (openState == "Y")
            {
                mItemName.text = LO.UILabelString(itemInfo["name"]);
            }
            else
            {
                mItemName.text = LO.UILabelString(itemInfo["name"]);
                // Stores the open flag, so the row stays open on later refreshes even when the
                // stage check is not met.
                csPlayerSecure.GetInstance().SetString(mItemKey + "Open_State", "Y");
            }

            mOpenState = true;
            mCover.SetActive(false);
        }
        else
        {
            // 실험실 오픈여부 확인
            string openState = csPlayerSecure.GetInstance().GetString(mItemKey + "Open_State");

            if (openState == "Y")
            {
                mItemName.text = LO.UILabelString(itemInfo["name"]);

                mOpenState = true;
                mCover.SetActive(false);
            }
            else
            {
                // A locked row shows the cover and puts the unlock condition into the name label,
                // filling Text947's [VALUE1] with the map name and [VALUE2] with the stage number.
                mCover.SetActive(true);

                int mapIndex = int.Parse(stageArr[0]) - 1;
                string text = LO.UILabelString("Text947").Replace("[VALUE1]", LO.UILabelString(mMapName[mapIndex]));
                text = text.Replace("[VALUE2]", stageArr[1]);

                mItemName.text = text;

                mOpenState = false;
            }
        }

        #endregion
        #region 실험실 효과 표시

        string values = csLabManager.GetLabItemValue(mItemKey);

        if (mItemKey == "lab_item_10")
        {
            // lab_item_10 is shown as its value minus 60. For example, a stored 100 is described
            // as 40.
            int value = int.Parse(values);
            value = value - 60;
            values = value.ToString();
        }

        string decText = LO.UILabelString(itemInfo["dec"]).Replace("[VALUE]", values);
        mItemDec.text = decText;

        mItemLv.text = "LV " + mLevel + "/" + itemInfo["max_lv"];

        mPrice = int.Parse(itemInfo["upgrade_price"]);
        int inc = int.Parse(itemInfo["upgrade_price_inc"]);

        // The price grows linearly with the level. For example, upgrade_price 100,
        // upgrade_price_inc 50 and level 3 give 250.
        mPrice += (inc*mLevel);

        mItemPrice.text = mPrice.ToString();

        mItemPriceImage.sprite =
            csSpriteRESManager.GetInstance()
                .GetSprite(csStringUtill.CashTypeConverterIcon(itemInfo["price_type"]));

        #endregion
        // Gold, Honor and GemRuby map to their currencies. Any other price_type leaves mCashType
        // as it was, which starts out as gold.
        if (itemInfo["price_type"] == "Gold")
        {
            mCashType = csCashItemInfoManager.CashStateType.CashStateType_GOLD;
        }
        else if (itemInfo["price_type"] == "Honor")
        {
            mCashType = csCashItemInfoManager.CashStateType.CashStateType_HONOR;
        }
        else if (itemInfo["price_type"] == "GemRuby")
        {
            mCashType = csCashItemInfoManager.CashStateType.CashStateType_GEM;
        }
    }

    public void ButtonActionLevelUp()
    {
        // The checks run in order: unlocked, below max_lv, then enough balance. Each failure plays
        // the button sound and shows its own message.
        if (mOpenState)
        {
            Dictionary<string, string> itemInfo
                = csTableManager.GetInstance().GetTableDataDic(csTableManager.TABLEKEY.TABLEKEY_Laboratory, mItemKey);

            int maxLevel = int.Parse(itemInfo["max_lv"]);

            if (mLevel < maxLevel)
            {
                BigInteger count =
                    csCashItemInfoManager.GetInstance().GetItemCountCash(mCashType, true);

                if (count >= (BigInteger)mPrice)
                {
                    csBGMManager.PlayEffect("Sound_Lvup00");

                    // Charges the price before adding the level. It then refreshes the parent
                    // header and this row, so the new level, effect and price appear.
                    csCashItemInfoManager.GetInstance().SubItemCountCash(mCashType, (BigInteger)mPrice, true);

                    csLabManager.AddLabItemLev(mItemKey, (BigInteger)1);

                    mController.RefreshCash();
                    RefreshList();
                }
                else
                {
                    csBGMManager.PlayEffect("Sound_Button00");
                    if (mCashType == csCashItemInfoManager.CashStateType.CashStateType_GOLD)
                    {
                        csPopupController.GetPopupController().ShowSystemPopup("Text977");
                    }
                    else if (mCashType == csCashItemInfoManager.CashStateType.CashStateType_HONOR)
                    {
                        csPopupController.GetPopupController().ShowSystemPopup("Text976");
                    }
                    else if (mCashType == csCashItemInfoManager.CashStateType.CashStateType_GEM)
                    {
                        csPopupController.GetPopupController().ShowSystemPopup("Text999");
                    }
                }
            }
            else
            {
                csBGMManager.PlayEffect("Sound_Button00");
                csPopupController.GetPopupController().ShowSystemPopup("Text946");
            }
        }
        else
        {
            csBGMManager.PlayEffect("Sound_Button00");
            csPopupController.GetPopupController().ShowSystemPopup("Text954");
        }
    }

    /// <summary>
    /// Tapping the cover of a locked row shows the same locked message as a level-up attempt on it.
    /// </summary>
    public void ButtonActionCover()
    {
        csBGMManager.PlayEffect("Sound_Button00");
        csPopupController.GetPopupController().ShowSystemPopup("Text954");
    }
}
