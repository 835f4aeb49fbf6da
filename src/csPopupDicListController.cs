/*
 * Runs the dictionary hub popup, which shows completion percentages for heroes, destinies and
 * collections, new-marker icons and the currency header. It redraws whenever the object is
 * enabled. Its buttons open the hero dictionary, destiny or collection popups and the shop.
 * Closing it first refreshes the village notice icons when a village controller is present.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class csPopupDicListController : csPopupBase
{
    public Text mGoldText;

    public Text mGemText;

    public Text mRubyText;

    public Text mHonorText;

    public Text mHeroDicPer;

    public Text mDestinyPer;

    public Text mCollectionPer;

    public List<GameObject> mNewIcon = new List<GameObject>();

    public void ShowDicListPopup(csPopupController _popup)
    {
        SetPopup(_popup);
    }

    /// <summary>
    /// Unity calls OnEnable each time the popup becomes active, so the numbers are current on every
    /// open.
    /// </summary>
    private void OnEnable()
    {
        RefreshPopup();
    }

    public void RefreshPopup()
    {
        List<string> enableHeroKeyList = csHeroInfoManager.GetEnableHeroKeyList(true);
        // Hero keys from both GetEnableHeroKeyList calls are combined and divided by the hero
        // table's row count.
        enableHeroKeyList.AddRange(csHeroInfoManager.GetEnableHeroKeyList(false));
        Dictionary<string, Dictionary<string, string>> tableDataDic = csTableManager.GetInstance().GetTableDataDic(csTableManager.TABLEKEY.TABLEKEY_Hero);
        // The percentage is truncated by the int cast: 37 of 120 gives 30.83, which shows as 30.
        int num = (int)((float)enableHeroKeyList.Count / (float)tableDataDic.Count * 100f);
        mHeroDicPer.text = "<color=#FFEEC1FF>" + LO.UILabelString("Text1467") + " : </color>" + num + "%";
        mDestinyPer.text = "<color=#FFEEC1FF>" + LO.UILabelString("Text1467") + " : </color>" + csDestinyManager.DestinyProgress() + "%";
        mCollectionPer.text = "<color=#FFEEC1FF>" + LO.UILabelString("Text1467") + " : </color>" + csCollectionManager.CollectionProgress() + "%";
        // Only entries 1 and 2 of mNewIcon are set here, for destiny and collection.
        mNewIcon[1].SetActive(csDestinyManager.CheckDestinyNewIcon());
        mNewIcon[2].SetActive(csCollectionManager.CheckCollectionState());
        RefreshCash();
    }

    public void ButtonActionShowDicPopup(string _type)
    {
        csBGMManager.PlayEffect("Sound_Button00");
        if (_type == "Hero")
        {
            mPopupController.ShowPopupHeroDictionary();
        }
        else if (_type == "Destiny")
        {
            mPopupController.ShowDestiny();
        }
        else if (_type == "Collection")
        {
            mPopupController.ShowItemCollection();
        }
    }

    public void ButtonActionShop(string _type)
    {
        csBGMManager.PlayEffect("Sound_Button00");
        if (_type == "Gold" || _type == "Gem")
        {
            mPopupController.ShowShopPopup(2);
        }
        else if (_type == "Honor" || _type == "Ruby")
        {
            mPopupController.ShowShopPopup(0);
        }
    }

    public void RefreshCash()
    {
        mGoldText.text = csCashItemInfoManager.GetInstance().GetItemCountCash(csCashItemInfoManager.CashStateType.CashStateType_GOLD).ToString();
        BigInteger BigIntValue = csCashItemInfoManager.GetInstance().GetItemCountCash(csCashItemInfoManager.CashStateType.CashStateType_GEM);
        BigInteger BigIntValue2 = csCashItemInfoManager.GetInstance().GetItemCountCash(csCashItemInfoManager.CashStateType.CashStateType_GEMFREE);
        // int.Parse throws when the lab value is not an integer. It is shown after the free-gem
        // count.
        int num = int.Parse(csLabManager.GetLabItemValue("lab_item_10"));
        mGemText.text = BigIntValue.ToString();
        mRubyText.text = BigIntValue2.ToString() + "<color=#FFFFFFFF>/" + num + "</color>";
        mHonorText.text = csCashItemInfoManager.GetInstance().GetItemCountCash(csCashItemInfoManager.CashStateType.CashStateType_HONOR).ToString();
    }

    public override void ButtonActionClose(bool _popup = false)
    {
        // The village notice icons are refreshed only when the village controller is present, and
        // the base close runs afterwards.
        if ((bool)csVillageGameController.GetVillageContrller())
        {
            csVillageGameController.GetVillageContrller().RefreshVillageNoticeIcon();
        }
        base.ButtonActionClose(_popup);
    }
}
