/*
 * Runs the shop popup with five tabs: index 0 shows the package view, and indexes 1 to 4 fill the
 * shared item view with Equip, Cash, Ad or PvpShop items. ShowShop clears the shop new-icon,
 * stores the popup controller, registers this shop with csInappItemController and opens a tab.
 * ButtonActionTap highlights the tab, swaps the currency bar and calls RefreshPopup, which fills
 * the view and then the currency texts. Closing first refreshes the village controller's left
 * icons and main character, when one exists.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

/// <summary>
/// 전체 상점 팝업
/// </summary>
public class csPopupShopController : csPopupBase
{
    public Text mGoldText = null;
    public Text mGemText = null;
    public Text mHonorText = null;
    public Text mRubyText = null;
    public Text mPvpText = null;
    
    /// <summary>
    /// The PvP point bar is shown only on tab 4, and the other currency bar on every other tab.
    /// </summary>
    public GameObject mPvpCash = null;
    public GameObject mEtcCahs = null;

    /// <summary>
    /// Tab highlight objects in tab-index order; ButtonActionTap activates only the one whose
    /// position matches the index.
    /// </summary>
    public List<GameObject> mTapOnObj = new List<GameObject>();
    // 0 _package, 1 _equip, 2 _cash, 3 _ad, 4 _pvp

    public GameObject mPackageObj = null;
    public csPopupShopPackage mPackagePopup = null;

    public GameObject mItemObj = null;
    public csPopupShopItem mItemPopup = null;


    /// <summary>
    /// Current tab index, set by ButtonActionTap and read by RefreshPopup.
    /// </summary>
    int mSelectIndex = 0;


    /// <summary>
    /// 팝업을 독립적으로 띄워줄때 호출
    /// </summary>
    /// <param name="_popup"></param>
    public void ShowShop(csPopupController _popup, int _index = 0)
    {
        csNewIconController.GetNewIconController().ShopNewIconState(false);
        SetPopup(_popup);
        csInappItemController.GetGameController().mShopController = this;
        ButtonActionTap(_index);
    }

    public void RefreshPopup()
    {
        mPackageObj.SetActive(false);
        mItemObj.SetActive(false);
        if (mSelectIndex == 0)
        {
            mPackageObj.SetActive(true);
            mPackagePopup.ShowPackage();
        }
        else
        {
            mItemObj.SetActive(true);
            // Starts as Equip, so an index outside 1 to 4 also shows equipment items.
            string _itemType = "Equip";
            if (mSelectIndex == 1)
            {
                _itemType = "Equip";
            }
            else if (mSelectIndex == 2)
            {
                _itemType = "Cash";
            }
            else if (mSelectIndex == 3)
            {
                _itemType = "Ad";
            }
            else if (mSelectIndex == 4)
            {
                _itemType = "PvpShop";
            }
            mItemPopup.ShowShopItem(_itemType);
        }
        
        RefreshCash();
    }

    /// <summary>
    /// 탭 변경해주는 버튼 Index에 맞게 넣어서 쓴다.
    /// </summary>
    /// <param name="_index"></param>
    public void ButtonActionTap(int _index)
    {
        for (int i = 0; i < mTapOnObj.Count; i++)
        {
            if (_index == i)
            {
                mTapOnObj[i].SetActive(true);
            }
            else
            {
                mTapOnObj[i].SetActive(false);
            }
        }

        if (_index == 4)
        {
            mPvpCash.SetActive(true);
            mEtcCahs.SetActive(false);
        }
        else
        {
            mPvpCash.SetActive(false);
            mEtcCahs.SetActive(true);
        }

        mSelectIndex = _index;
        
        RefreshPopup();
    }

    public void RefreshCash()
    {
        mGoldText.text = csCashItemInfoManager.GetInstance().GetItemCountCash(csCashItemInfoManager.CashStateType.CashStateType_GOLD).ToString();

        BigInteger _gmCount = csCashItemInfoManager.GetInstance().GetItemCountCash(csCashItemInfoManager.CashStateType.CashStateType_GEM);
        BigInteger _rbCount = csCashItemInfoManager.GetInstance().GetItemCountCash(csCashItemInfoManager.CashStateType.CashStateType_GEMFREE);
        // Free gems are shown as count/max, with the max parsed from lab value lab_item_10, so
        // that value must be an int. With 3 owned and a max of 50, the text reads 3/50, with the
        // slash and max in white.
        int _rbMaxCount = int.Parse(csLabManager.GetLabItemValue("lab_item_10"));
        mGemText.text = _gmCount.ToString();
        mRubyText.text = _rbCount.ToString() + "<color=#FFFFFFFF>/" + _rbMaxCount.ToString() + "</color>";

        mHonorText.text = csCashItemInfoManager.GetInstance().GetItemCountCash(csCashItemInfoManager.CashStateType.CashStateType_HONOR).ToString();
        mPvpText.text = csCashItemInfoManager.GetInstance().GetItemCountCash(csCashItemInfoManager.CashStateType.CashStateType_PVPPOINT).ToString();
    }

    /// <summary>
    /// 재화 부족시 탭으로 유도해주는 버튼
    /// </summary>
    public void ButtonActionShop(string _type)
    {
        // Gold and Gem open tab 2, Honor and Ruby open tab 0; any other type leaves the current
        // tab as it is.
        if (_type == "Gold" || _type == "Gem")
        {
            ButtonActionTap(2);
        }
        else if (_type == "Honor" || _type == "Ruby")
        {
            ButtonActionTap(0);
        }
    }


    public override void ButtonActionClose(bool _popup = false)
    {
        // The village updates run only when GetVillageContrller returns a live object, then the
        // base close always runs.
        if (csVillageGameController.GetVillageContrller())
        {
            csVillageGameController.GetVillageContrller().LeftIconPackSetting();
            csVillageGameController.GetVillageContrller().NotifyChangeLEV_MainChar();
        }

        base.ButtonActionClose(_popup);
    }
}
