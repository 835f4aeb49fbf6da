/*
 * Runs the laboratory popup, which has three tabs (two pages of research rows and an item-making
 * panel) under a header of currency balances. ShowLabPopup orders the laboratory table keys by
 * their sort_key. ButtonActionTap records the chosen tab, and RefreshList uses it to pick the
 * panel and the slice of keys handed to the csPopupLabList rows. RefreshCash runs at the end of
 * every refresh, and the rows also call it after a level-up.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class csPopupLabController : csPopupBase
{
    public csPopupItemMakeController mItemMakeController;

    public GameObject mScrollObj;
    public Text mGoldText;
    public Text mGemText;

    public Text mHonorText;
    public Image mHonorImage;

    public Text mRubyText;

    public GameObject mTutorialEvent_1;
    public GameObject mTutorialEvent_1_1;
    public GameObject mTutorialEvent_2;
    public RectTransform mScrollViewSize;

    private int mTapType = 0;

    public List<GameObject> mTapOnList = new List<GameObject>();

    public List<csPopupLabList> mListCom = new List<csPopupLabList>();

    /// <summary>
    /// Laboratory keys ordered by sort position. The array has room for 16 keys, which are shared
    /// between tab 0 (indices 0 to 6) and tab 1 (from index 7).
    /// </summary>
    string[] mLabKeyList = new string[16];

    public void ShowLabPopup(csPopupController _popup)
    {
        SetPopup(_popup);

        Dictionary<string, Dictionary<string, string>> labContent =
            csTableManager.GetInstance().GetTableDataDic(csTableManager.TABLEKEY.TABLEKEY_Laboratory);


        foreach (string key in labContent.Keys)
        {
            // The third '_'-separated part of sort_key is a 1-based position, so "x_y_3" puts the
            // key in slot 2. A value outside 1 to 16 does not fit the array.
            int sortValue = int.Parse(labContent[key]["sort_key"].Split('_')[2]);
            mLabKeyList[sortValue - 1] = key;
        }

        // The popup always opens on tab 0.
        ButtonActionTap(0);
    }

    public void ButtonActionTap(int _index)
    {
        csNewIconController.GetNewIconController().LabNewIconState(false);
        csBGMManager.PlayEffect("Sound_Button00");

        mTapType = _index;

        for (int i = 0; i < mTapOnList.Count; i++)
        {
            if (i == _index)
            {
                mTapOnList[i].SetActive(true);
            }
            else
            {
                mTapOnList[i].SetActive(false);
            }
        }

        RefreshList();

    }

    public void RefreshList()
    {

        if (mTapType == 2)
        {
            mScrollObj.SetActive(false);

            mItemMakeController.ShowItemMake();
        }
        else
        {
            mItemMakeController.gameObject.SetActive(false);
            mScrollObj.SetActive(true);

            int index = 0;
            // Tab 1 starts at key index 7 and uses a taller scroll area. Tab 0 starts at index 0.
            if (mTapType == 1)
            {
                index = 7;
                mScrollViewSize.sizeDelta = new Vector2(820, 1100);
            }
            else
            {
                mScrollViewSize.sizeDelta = new Vector2(820, 900);
            }
            for (int i = 0; i < (mListCom.Count); i++)
            {
                mListCom[i].gameObject.SetActive(true);

                if (mTapType == 0)
                {
                    // Tab 0 shows only the first seven rows and hides the rest. Tab 1 fills every
                    // row in mListCom starting from key 7, so it stays within the 16 keys only
                    // while mListCom has at most nine rows.
                    if (i < 7)
                    {
                        mListCom[i].ShowList(mLabKeyList[i + index]);
                    }
                    else
                    {
                        mListCom[i].gameObject.SetActive(false);
                    }
                }
                else
                {
                    mListCom[i].ShowList(mLabKeyList[i + index]);
                }
            }
        }


        // Called after the panels are switched, so the header check below sees the item-make
        // panel's final active state.
        RefreshCash();
    }

    public void RefreshCash()
    {
        mGoldText.text = csCashItemInfoManager.GetInstance()
            .GetItemCountCash(csCashItemInfoManager.CashStateType.CashStateType_GOLD, false).ToString();

        BigInteger gem =
            csCashItemInfoManager.GetInstance().GetItemCountCash(csCashItemInfoManager.CashStateType.CashStateType_GEM, false);
        BigInteger gemFree =
            csCashItemInfoManager.GetInstance()
                .GetItemCountCash(csCashItemInfoManager.CashStateType.CashStateType_GEMFREE, false);

        // The free-gem display shows a cap taken from the lab_item_10 value. For example, 40 free
        // gems with a value of 100 reads "40/100".
        int max = int.Parse(csLabManager.GetLabItemValue("lab_item_10"));

        mGemText.text = gem.ToString();
        mRubyText.text = gemFree.ToString() + "<color=#FFFFFFFF>/" + max.ToString() + "</color>";

        // The shared header slot shows superstones while the item-make panel is open, and honor
        // otherwise.
        if (mItemMakeController.gameObject.activeSelf)
        {
            mHonorImage.sprite = csSpriteRESManager.GetInstance().GetSprite("Ui_Icon_UpgradeStone");

            mHonorText.text = csCashItemInfoManager.GetInstance()
                .GetItemCountCash(csCashItemInfoManager.CashStateType.CashStateType_SUPERSTONE, false).ToString();
        }
        else
        {
            mHonorImage.sprite = csSpriteRESManager.GetInstance().GetSprite("Ui_Icon_Honor");

            mHonorText.text = csCashItemInfoManager.GetInstance()
                .GetItemCountCash(csCashItemInfoManager.CashStateType.CashStateType_HONOR, false).ToString();
        }
    }

    public void ButtonActionShop(string _type)
    {
        // Gold and Gem open shop page 2, and Honor and Ruby open page 0. Any other string does
        // nothing.
        if (_type == "Gold" || _type == "Gem")
        {
            mPopupController.ShowShopPopup(2);
        }
        else if (_type == "Honor" || _type == "Ruby")
        {
            mPopupController.ShowShopPopup(0);
        }
    }
}
