/*
 * Lets the player sell many pieces of equipment at once by switching grade and category filters on
 * and off, with a running count and gold total of the matching items. ShowSalePopup dims the hero
 * or dungeon inventory, loads the equipment list and sets the default filters: only NORMAL grade
 * is on, and all five categories are on. RefreshTypeCheck then rebuilds the selection each time a
 * filter button flips a flag. The fields mSelectPid, mSalePrice and mUpgradeItem carry that
 * selection to ButtonActionSaleItem, which either sells right away or opens a notice whose
 * confirmation comes back through Listener. SaleItem pays out gold, removes the sold items,
 * refreshes the attached inventory and closes.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class csPopupItemTypeSale : csEventListener
{
    public csPopupDungeonInventory   mDungeonController;
    public csPopupHeroInfoController mController;
    public csPopupHeroInventory      mInventory;

    public Text      mTotalCountText;

    public Text      mSalePriceText;

    /// <summary>
    /// Equipment list loaded in ShowSalePopup. Each entry is read by KEY, LOCKSTATE, LEV and PID,
    /// so a filter change scans it again without loading it anew.
    /// </summary>
    List<Dictionary<string, string>> mItemListDic = new List<Dictionary<string, string>>();

    /// <summary>
    /// PIDs of the items that currently pass every filter, which is exactly the set SaleItem
    /// removes.
    /// </summary>
    List<string> mSelectPid = new List<string>();

    private int mSalePrice  = 0;

    public List<GameObject>             mGradeCheck     = new List<GameObject>();
    public List<GameObject>             mTypeCHeck      = new List<GameObject>();
    /// <summary>
    /// Filter flags are stored as "Y" or "N" strings. RefreshTypeCheck pairs the n-th key it
    /// enumerates with the n-th object in mGradeCheck or mTypeCHeck, so the order they are added in
    /// ShowSalePopup has to match the order of those checkmark lists.
    /// </summary>
    Dictionary<string, string> mSelectGrade     = new Dictionary<string, string>();
    Dictionary<string, string> mSelectType      = new Dictionary<string, string>();

    /// <summary>
    /// Set when any selected item has a LEV other than "0". It decides whether selling needs a
    /// confirmation notice first.
    /// </summary>
    bool mUpgradeItem = false;

    public void ShowSalePopup()
    {
        if (mController != null)
        {
            mController.InfoEffState(false);
        }

        if (mInventory != null)
        {
            mInventory.ItemListEffSetting(false);
        }
        else if (mDungeonController != null)
        {
            mDungeonController.ItemListEffSetting(false);
        }

        this.gameObject.SetActive(true);

        mItemListDic = csEquipItemManager.GetEquipItemList(true);


        mSelectGrade.Clear();


        // Only NORMAL starts selected, so opening the popup never preselects RARE or EPIC items.
        mSelectGrade.Add("NORMAL", "Y");
		mSelectGrade.Add("RARE", "N");
		mSelectGrade.Add("EPIC", "N");



        mSelectType.Clear();

        mSelectType.Add("Sword", "Y");
        mSelectType.Add("Bow", "Y");
        mSelectType.Add("Staff", "Y");
        mSelectType.Add("Mail", "Y");
        mSelectType.Add("Accesary", "Y");


        // Runs once here so the checkmarks, count and price show the default filters before any
        // button is pressed.
        RefreshTypeCheck();

    }



	private void RefreshTypeCheck()
	{
	    // The totals are rebuilt from scratch on each call instead of being adjusted, so switching
	    // a filter off and on again gives the same result.
	    mSalePrice = 0;


        int gradeIndex = 0;
	    foreach(string gradeKey in mSelectGrade.Keys)
	    {
	        if (mSelectGrade[gradeKey] == "Y")
	        {
                mGradeCheck[gradeIndex].SetActive(true);
	        }
	        else
	        {
                mGradeCheck[gradeIndex].SetActive(false);
	        }
            gradeIndex++;
        }

        int typeIndex = 0;
	    foreach(string typeKey in mSelectType.Keys)
	    {
	        if (mSelectType[typeKey] == "Y")
	        {
                mTypeCHeck[typeIndex].SetActive(true);
	        }
	        else
	        {
                mTypeCHeck[typeIndex].SetActive(false);
	        }
            typeIndex++;
	    }

        mSelectPid.Clear();

        mUpgradeItem = false;


		Dictionary<string, Dictionary<string, string>> equipTable =
		    csTableManager.GetInstance().GetTableDataDic(csTableManager.TABLEKEY.TABLEKEY_Equip);

		for(int i = 0; i < mItemListDic.Count; i++)
		{


			string grade = equipTable[mItemListDic[i]["KEY"]]["grade"];

		    // LEGEND and EX items are never offered for sale, whatever the filters say. Every
		    // other grade has to be one of the three keys set in ShowSalePopup, because
		    // mSelectGrade is indexed directly.
		    if (grade == "LEGEND" || grade == "EX")
		    {
		        continue;
		    }

		    if (mSelectGrade[grade] == "N")
		    {
		        continue;
		    }

            // Locked items are skipped, so they are left out of a bulk sale.
            if (mItemListDic[i]["LOCKSTATE"] == "Y")
		    {
		        continue;
		    }


            string mainType = equipTable[mItemListDic[i]["KEY"]]["category"];

		    if (mSelectType[mainType] == "N")
		    {
		        continue;
		    }

            string level = mItemListDic[i]["LEV"];

            // Any level other than "0" marks the whole batch as containing upgraded gear. For
            // example, two unlocked NORMAL Swords priced 100 and 50, one of them at LEV "2", give
            // a count of 2, a price of 150 and mUpgradeItem true.
            if (level != "0")
            {
                mUpgradeItem = true;

            }
		
			mSelectPid.Add(mItemListDic[i]["PID"]);
            mSalePrice += System.Int32.Parse(equipTable[mItemListDic[i]["KEY"]]["sell_price"]);
			
		}
       
        mTotalCountText.text    = LO.UILabelString("Text1373").Replace("[VALUE]", mSelectPid.Count.ToString());
        mSalePriceText.text     = mSalePrice.ToString();
	}

    public void ButtonActionGrade(string _grade)
    {

        // Flips the named flag between "Y" and "N" and recomputes. _grade has to be NORMAL, RARE
        // or EPIC.
        string selectState = mSelectGrade[_grade];

        if (selectState == "N")
	    {
            selectState = "Y";
	    }
	    else if (selectState == "Y")
	    {
            selectState = "N";
	    }

        mSelectGrade[_grade] = selectState;

        RefreshTypeCheck();
    }

	public void ButtonActionType(string _type)
	{
		
        string selectState = mSelectType[_type];
		
		if (selectState == "N")
		{
			selectState = "Y";
		}
		else if (selectState == "Y")
		{
			selectState = "N";
		}
		
        mSelectType[_type] = selectState;
		
		RefreshTypeCheck();
	}

    public void ButtonActionSaleItem()
    {
        // Nothing happens when the computed price is 0, which includes an empty selection.
        if (mSalePrice > 0)
        {
            if (mUpgradeItem)
            {
                if (mController != null)
                {
                    // The notice calls back into Listener with the tag "SaleUpgradeItem", so the
                    // sale waits until the player confirms.
                    mController.mPopupController.ShowNoticePopup("Text1372", "Text1371", this, "SaleUpgradeItem", string.Empty, false);
                }
                else if (mDungeonController != null)
                {
                    mDungeonController.mPopupController.ShowNoticePopup("Text1372", "Text1371", this, "SaleUpgradeItem", string.Empty, false);
                }
            }
            else
            {
                SaleItem();
            }
        }
    }

    /// <summary>
    /// Only the confirmation tag from the upgrade notice starts a sale. Any other tag is ignored.
    /// </summary>
    public override void Listener(string _tag, Dictionary<string, string> _info = null)
    {
        if (_tag == "SaleUpgradeItem")
        {
            SaleItem();
        }

    }

    void SaleItem()
    {
        csCashItemInfoManager.GetInstance().AddItemCountCash(csCashItemInfoManager.CashStateType.CashStateType_GOLD,
     (BigInteger)mSalePrice);

        if (csStageController.GetInstance() != null)
        {


            List<string> mGetItemKeyList = csStageController.mGetItemKey;

            // Matches are collected first and removed in a second pass, so the list is not changed
            // while it is being iterated. List.Remove drops only the first occurrence of each PID.
            List<string> mRemoveItemList = new List<string>();
            for (int i = 0; i < mGetItemKeyList.Count; i++)
            {
                if (mSelectPid.Contains(mGetItemKeyList[i]))
                {
                    mRemoveItemList.Add(mGetItemKeyList[i]);
                }
            }

            for (int j = 0; j < mRemoveItemList.Count; j++)
            {
                mGetItemKeyList.Remove(mRemoveItemList[j]);
            }

            csStageController.mGetItemKey = mGetItemKeyList;


        }



        // Removes the sold PIDs from the equipment store. The attached hero or dungeon views are
        // redrawn after that.
        csEquipItemManager.ListRemoveItem(mSelectPid);


        if (mController != null)
        {
            mController.RefreshInfo();
            mInventory.RefreshList();

        }
        if(mDungeonController != null)
        {
            mDungeonController.RefreshList();
        }

        ButtonActionClose();
    }

    /// <summary>
    /// Undoes the dimming that ShowSalePopup applied, on the same controller, inventory or dungeon
    /// targets, and then hides the popup.
    /// </summary>
    public void ButtonActionClose()
    {
        if (mController != null)
        {
            mController.InfoEffState(true);
        }

        if (mInventory != null)
        {
            mInventory.ItemListEffSetting(true);
        }
        else if (mDungeonController != null)
        {
            mDungeonController.ItemListEffSetting(true);
        }

        this.gameObject.SetActive(false);
    }
}
