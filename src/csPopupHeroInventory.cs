/*
 * Drives the hero inventory popup, which shows equipment and cash-item entries as pages of 16
 * slots. Each refresh reloads the equipment list, buckets it by grade, orders each bucket by level
 * in ItemLevelSort, and splits the result into an all list and per-category lists. RefreshList
 * then picks the list for the current type and sort direction and puts pseudo-entries for the
 * equip box and owned coupons in front. It fills the slot views from mStartindex and updates the
 * arrows and lock display. The count of bought extra pages is stored under "InventoryAddPage" and
 * read again on every refresh, page change and purchase.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using System;

public class csPopupHeroInventory : csEventListener
{	
	public csPopupItemTypeSale mItemTypeSale;

	public GameObject mRightArrow;
	public GameObject mLeftArrow;

	public GameObject mSpellInfoObj;

	public GameObject mLockObj;
	public Text mLockPrice;

	public GameObject mSortArrowObj;

	public Text mKeyCount;

	/// <summary>
	/// Slot views for one page; RefreshList fills them in order from mStartindex, so their count
	/// sets how many entries one page shows.
	/// </summary>
	public List<csPopupInventoryList> mItemList = new List<csPopupInventoryList>();	

	/// <summary>
	/// Index into the display list of the first slot on the current page; always changed by 16
	/// together with mCurrentPageIndex, so page 2 starts at entry 32.
	/// </summary>
	int mStartindex = 0;
	int mCurrentPageIndex = 0;

	/// <summary>
	/// "Grade_Up" keeps the built order (EX first, highest level first); "Grade_Down" reverses it.
	/// ButtonActionItemSort toggles between the two.
	/// </summary>
	string mSortState = "Grade_Up";

	string mCurrentSortType = "All";

	/// <summary>
	/// Highest reachable page index, 2 plus the bought page count; recomputed from storage in
	/// OnEnable and RefreshPageText.
	/// </summary>
	int mMaxPage = 2;


	List<Dictionary<string, string>> mItemListDic = new List<Dictionary<string, string>> ();

	/// <summary>
	/// Filled by ItemSort and cleared at its start, so each refresh rebuilds these lists from
	/// scratch.
	/// </summary>
	List<Dictionary<string, string>> mItemSortAll = new List<Dictionary<string, string>> ();
	List<Dictionary<string, string>> mItemSortSword = new List<Dictionary<string, string>> ();
	List<Dictionary<string, string>> mItemSortBow = new List<Dictionary<string, string>> ();
	List<Dictionary<string, string>> mItemSortStaff = new List<Dictionary<string, string>> ();
	List<Dictionary<string, string>> mItemSortMail = new List<Dictionary<string, string>> ();
	List<Dictionary<string, string>> mItemSortAcc = new List<Dictionary<string, string>> ();

	public void ShowInventory()
	{
		csNewIconController.GetNewIconController ().EquipNewIconState (false);
		this.gameObject.SetActive (true);
	}

	/// <summary>
	/// Resets the type filter to "All" on every opening, but the page index, start index and sort
	/// direction are kept from the last time the popup was open.
	/// </summary>
	void OnEnable(){

		string addPage = csPlayerSecure.GetInstance ().GetString("InventoryAddPage");

		// A missing stored value comes back as an empty string here and counts as zero bought
		// pages, so a new player gets mMaxPage 2.
		if (addPage == string.Empty) {
			addPage = "0";
		}

		int _addCount = int.Parse (addPage);

		mMaxPage = 2 + _addCount;

		mCurrentSortType = "All";

		RefreshList ();
	}

	/// <summary>
	/// Rebuilds the shown page from current data. The equip list is fetched again and resorted each
	/// time, so results of sales or purchases show without extra bookkeeping.
	/// </summary>
	public void RefreshList()
	{
		mKeyCount.text = csCashItemInfoManager.GetInstance ().GetItemCountCash (csCashItemInfoManager.CashStateType.CashStateType_BOXKEY).ToString();

		mItemListDic = csEquipItemManager.GetEquipItemList (true);
		ItemSort ();
	
		// Works on a copy of the chosen list, so the Reverse and Insert calls below leave the
		// cached sort lists unchanged. A type string that matches none of the branches leaves this
		// list empty, and only the pseudo-entries are shown.
		List<Dictionary<string, string>> mShowList = new List<Dictionary<string, string>> ();

		if (mCurrentSortType == "All") {
			mShowList = new List<Dictionary<string, string>> (mItemSortAll);
		} else if (mCurrentSortType == "Sword") {
			mShowList = new List<Dictionary<string, string>> (mItemSortSword);
		} else if (mCurrentSortType == "Bow") {
			mShowList = new List<Dictionary<string, string>> (mItemSortBow);
		} else if (mCurrentSortType == "Staff") {
			mShowList = new List<Dictionary<string, string>> (mItemSortStaff);
		} else if (mCurrentSortType == "Mail") {
			mShowList = new List<Dictionary<string, string>> (mItemSortMail);
		} else if (mCurrentSortType == "Acc") {
			mShowList = new List<Dictionary<string, string>> (mItemSortAcc);
		}


		// The reversal runs before the pseudo-entries are inserted, so the equip box and coupons
		// stay at the front in both sort directions.
		if (mSortState == "Grade_Up") {

		}else if (mSortState == "Grade_Down") {
			mShowList.Reverse ();
		}



		Dictionary<string, string> _btRelic = new Dictionary<string, string> ();

		_btRelic.Add ("KEY","EquipBox");
		_btRelic.Add ("PID","EquipBox");

		// The equip box entry always takes index 0, so the first slot of page 0 is always the box.
		mShowList.Insert (0, _btRelic);





		// Each coupon with a count above zero is inserted at index 1, right after the box, and
		// pushes earlier inserts down. The last one checked ends up first: if only Skill_S, Exp_M
		// and Gem_L are owned, the order is EquipBox, Gem_L, Exp_M, Skill_S, then the equipment.
		int itemCoupon = csCashItemInfoManager.GetInstance().GetItemCountCashInt(csCashItemInfoManager.CashStateType.CashStateType_SKILL_S);	

		if(itemCoupon > 0)
		{
			_btRelic = new Dictionary<string, string> ();

			_btRelic.Add ("KEY","Skill_S");
			_btRelic.Add ("PID","Skill_S");

			mShowList.Insert (1, _btRelic);	
		}



		itemCoupon = csCashItemInfoManager.GetInstance().GetItemCountCashInt(csCashItemInfoManager.CashStateType.CashStateType_SKILL_M);	
		
		if(itemCoupon > 0)
		{
			_btRelic = new Dictionary<string, string> ();
			
			_btRelic.Add ("KEY","Skill_M");
			_btRelic.Add ("PID","Skill_M");
			
			mShowList.Insert (1, _btRelic);	
		}







		itemCoupon = csCashItemInfoManager.GetInstance().GetItemCountCashInt(csCashItemInfoManager.CashStateType.CashStateType_SKILL_L);	
		
		if(itemCoupon > 0)
		{
			_btRelic = new Dictionary<string, string> ();
			
			_btRelic.Add ("KEY","Skill_L");
			_btRelic.Add ("PID","Skill_L");
			
			mShowList.Insert (1, _btRelic);	
		}


		
		itemCoupon = csCashItemInfoManager.GetInstance().GetItemCountCashInt(csCashItemInfoManager.CashStateType.CashStateType_EXP_S);	
		
		if(itemCoupon > 0)
		{
			_btRelic = new Dictionary<string, string> ();
			
			_btRelic.Add ("KEY","Exp_S");
			_btRelic.Add ("PID","Exp_S");
			
			mShowList.Insert (1, _btRelic);	
		}

		
		
		itemCoupon = csCashItemInfoManager.GetInstance().GetItemCountCashInt(csCashItemInfoManager.CashStateType.CashStateType_EXP_M);	
		
		if(itemCoupon > 0)
		{
			_btRelic = new Dictionary<string, string> ();
			
			_btRelic.Add ("KEY","Exp_M");
			_btRelic.Add ("PID","Exp_M");
			
			mShowList.Insert (1, _btRelic);	
		}




		
		itemCoupon = csCashItemInfoManager.GetInstance().GetItemCountCashInt(csCashItemInfoManager.CashStateType.CashStateType_EXP_L);	
		
		if(itemCoupon > 0)
		{
			_btRelic = new Dictionary<string, string> ();
			
			_btRelic.Add ("KEY","Exp_L");
			_btRelic.Add ("PID","Exp_L");
			
			mShowList.Insert (1, _btRelic);	
		}





		itemCoupon = csCashItemInfoManager.GetInstance().GetItemCountCashInt(csCashItemInfoManager.CashStateType.CashStateType_SPELL_20);	
		
		if(itemCoupon > 0)
		{
			_btRelic = new Dictionary<string, string> ();
			
			_btRelic.Add ("KEY","Spell_20");
			_btRelic.Add ("PID","Spell_20");
			
			mShowList.Insert (1, _btRelic);	
		}


		itemCoupon = csCashItemInfoManager.GetInstance().GetItemCountCashInt(csCashItemInfoManager.CashStateType.CashStateType_STAT);	
		
		if(itemCoupon > 0)
		{
			_btRelic = new Dictionary<string, string> ();
			
			_btRelic.Add ("KEY","Stat");
			_btRelic.Add ("PID","Stat");
			
			mShowList.Insert (1, _btRelic);	
		}

		
		itemCoupon = csCashItemInfoManager.GetInstance().GetItemCountCashInt(csCashItemInfoManager.CashStateType.CashStateType_STAT_S);	
		
		if(itemCoupon > 0)
		{
			_btRelic = new Dictionary<string, string> ();
			
			_btRelic.Add ("KEY","Stat_S");
			_btRelic.Add ("PID","Stat_S");
			
			mShowList.Insert (1, _btRelic);	
		}
		



		itemCoupon = csCashItemInfoManager.GetInstance().GetItemCountCashInt(csCashItemInfoManager.CashStateType.CashStateType_GEM_S);	
		
		if(itemCoupon > 0)
		{
			_btRelic = new Dictionary<string, string> ();
			
			_btRelic.Add ("KEY","Gem_S");
			_btRelic.Add ("PID","Gem_S");
			
			mShowList.Insert (1, _btRelic);	
		}


		
		itemCoupon = csCashItemInfoManager.GetInstance().GetItemCountCashInt(csCashItemInfoManager.CashStateType.CashStateType_GEM_M);	
		
		if(itemCoupon > 0)
		{
			_btRelic = new Dictionary<string, string> ();
			
			_btRelic.Add ("KEY","Gem_M");
			_btRelic.Add ("PID","Gem_M");
			
			mShowList.Insert (1, _btRelic);	
		}
		


		
		itemCoupon = csCashItemInfoManager.GetInstance().GetItemCountCashInt(csCashItemInfoManager.CashStateType.CashStateType_GEM_L);	
		
		if(itemCoupon > 0)
		{
			_btRelic = new Dictionary<string, string> ();
			
			_btRelic.Add ("KEY","Gem_L");
			_btRelic.Add ("PID","Gem_L");
			
			mShowList.Insert (1, _btRelic);	
		}



		// A slot past the end of the list gets empty key and PID, which the slot view takes as an
		// empty cell.
		for (int i = 0; i < mItemList.Count; i++) {

			if (mShowList.Count > (mStartindex + i)) {
				mItemList [i].ShowItem (mShowList [mStartindex + i] ["KEY"], mShowList [mStartindex + i] ["PID"]);	
			} else {
				mItemList [i].ShowItem (string.Empty, string.Empty);	
			}
		}

		RefreshPageText ();
	}

	/// <summary>
	/// Moves forward one page of 16. The page at index mMaxPage can be reached but is the locked
	/// one that RefreshPageText shows with a price. Page index 14 is a hard stop whatever mMaxPage
	/// is.
	/// </summary>
	public void ButtonActionNextPage()
	{

		if (mCurrentPageIndex >= 14) {
			return;
		}



		if (mCurrentPageIndex < mMaxPage) {

			csBGMManager.PlayEffect("Sound_Button00");

			mCurrentPageIndex++;
			mStartindex += 16;

			RefreshList ();
			RefreshPageText ();
		}
	}

	public void ButtonActionPrevPage()
	{
		if (mCurrentPageIndex > 0) {

			csBGMManager.PlayEffect("Sound_Button00");

			mCurrentPageIndex--;
			mStartindex-=16;

			RefreshList ();
			RefreshPageText ();
		}
	}


	/// <summary>
	/// Reads the stored page count again, so the arrows and the lock price match a purchase just
	/// made in Listener.
	/// </summary>
	void RefreshPageText()
	{
		


		string addPage = csPlayerSecure.GetInstance ().GetString("InventoryAddPage");
		
		if (addPage == string.Empty) {
			addPage = "0";
		}

		int _addCount = int.Parse (addPage);

		mMaxPage = 2 + _addCount;

		// On the last page the right arrow hides and the lock overlay appears. Its price is 50
		// plus 5 per page already bought: with 3 bought, mMaxPage is 5 and page 5 shows 65.
		if (mCurrentPageIndex == mMaxPage) {
			mRightArrow.SetActive (false);
		} else {
			mRightArrow.SetActive (true);
		}
	

		if (mCurrentPageIndex == 0) {
			mLeftArrow.SetActive (false);
		} else {
			mLeftArrow.SetActive (true);
		}

		if (mCurrentPageIndex == mMaxPage) {
			mLockObj.SetActive(true);
			mLockPrice.text = (50 + (_addCount * 5)).ToString();
		} else {
			mLockObj.SetActive(false);
		}

		// Runs after the mMaxPage checks so that the page-14 cap wins over them.
		if (mCurrentPageIndex >= 14) {
			mRightArrow.SetActive (false);
		}
	}

	/// <summary>
	/// Checks the gem count for the next page and opens a confirm popup. Gems are taken only when
	/// the popup reports "SlotBuy" back to Listener. Nothing after the sound happens once 13 pages
	/// have been bought.
	/// </summary>
	public void ButtonActionSlotOpen()
	{
		csBGMManager.PlayEffect ("Sound_Button00");

		string addPage = csPlayerSecure.GetInstance ().GetString("InventoryAddPage");
		
		if (addPage == string.Empty) {
			addPage = "0";
		}
		
		int _addCount = int.Parse (addPage);



		// With 13 bought, mMaxPage would be 15, beyond the page-14 cap in the page buttons.
		if (_addCount < 13) {

			int _price = 50 + (_addCount * 5);
			
			BigInteger mItemGem = csCashItemInfoManager.GetInstance ().GetItemCountCash (csCashItemInfoManager.CashStateType.CashStateType_GEM, true);
			
			if (mItemGem >= _price) {
				

				csPopupController.GetPopupController().ShowNoticeCashPopup("Text964","Text963","GemRuby",_price.ToString(),this,"SlotBuy");
			
			} else {
				
				csPopupController.GetPopupController().ShowSystemPopup("Text715");
			}
		}
	}

	/// <summary>
	/// Callback from the confirm popups opened in this class. The tag chooses the purchase:
	/// "SlotBuy" for an extra page, "KeyBuy" for box keys.
	/// </summary>
	public override	void Listener(string _tag, Dictionary<string, string> _info = null)
	{
		if (_tag == "SlotBuy") {

			string addPage = csPlayerSecure.GetInstance ().GetString("InventoryAddPage");
			
			if (addPage == string.Empty) {
				addPage = "0";
			}

			int _addCount = int.Parse (addPage);

			

			// The price is worked out again from the stored count at confirmation, using the same
			// formula as ButtonActionSlotOpen and RefreshPageText, so all three agree: 50 at 0
			// bought, 55 at 1.
			int _price = 50 + (_addCount * 5);
			
			csCashItemInfoManager.GetInstance ().SubItemCountCash (csCashItemInfoManager.CashStateType.CashStateType_GEM, _price, true);

			_addCount++;


			// The count is stored before RefreshList, which calls RefreshPageText, so the new
			// mMaxPage and the lock move to the next page at once.
			csPlayerSecure.GetInstance().SetString("InventoryAddPage",_addCount.ToString());

			RefreshList ();



		}else if(_tag == "KeyBuy"){
			
			// Honor is checked again here because the amount may have changed while the popup was
			// open; the trade is a fixed 300 honor for 10 box keys.
			BigInteger mItemHonor = csCashItemInfoManager.GetInstance().GetItemCountCash(csCashItemInfoManager.CashStateType.CashStateType_HONOR, false);
			
			if (mItemHonor >= 300) {
				
				csCashItemInfoManager.GetInstance().SubItemCountCash(csCashItemInfoManager.CashStateType.CashStateType_HONOR, 300, true);
				
				
				
				
				csCashItemInfoManager.GetInstance().AddItemCountCash(csCashItemInfoManager.CashStateType.CashStateType_BOXKEY, 10);
				
				RefreshList();
				
			}else{
				
				csPopupController.GetPopupController().ShowSystemPopup("Text976");
				
			}
		}
	}

	public void ButtonActionKeyBuy()
	{
		
		csBGMManager.PlayEffect("Sound_Button00");

		csPopupController.GetPopupController().ShowNoticeCashPopup("Text993","Text994","Honor","300",this,"KeyBuy");
	}

	/// <summary>
	/// Sorts the equipment into five grade buckets (EX, LEGEND, EPIC, RARE, NORMAL) by looking up
	/// each item's KEY in the equip table. Items whose grade is none of these are left out of every
	/// list. Each bucket is ordered by level, then all buckets are appended in that grade order to
	/// the all list and to the matching category list.
	/// </summary>
	void ItemSort(){

		Dictionary<string, Dictionary<string, string>> mEquipTable = csTableManager.GetInstance ().GetTableDataDic (csTableManager.TABLEKEY.TABLEKEY_Equip);

		List < Dictionary<string, string> > mEX = new List<Dictionary<string, string>>();
		List < Dictionary<string, string> > mLegend = new List<Dictionary<string, string>>();
		List < Dictionary<string, string> > mEpic = new List<Dictionary<string, string>>();
		List < Dictionary<string, string> > mRare = new List<Dictionary<string, string>>();
		List < Dictionary<string, string> > mNormal = new List<Dictionary<string, string>>();

		for (int i = 0; i < mItemListDic.Count; i++) {
			// Indexing the table by KEY throws if an item's key is not in the equip table.
			if(mEquipTable[mItemListDic[i]["KEY"]]["grade"] == "EX"){
				mEX.Add (mItemListDic[i]);
			}else if(mEquipTable[mItemListDic[i]["KEY"]]["grade"] == "LEGEND"){
				mLegend.Add (mItemListDic[i]);
			}else if(mEquipTable[mItemListDic[i]["KEY"]]["grade"] == "EPIC"){
				mEpic.Add (mItemListDic[i]);
			}else if(mEquipTable[mItemListDic[i]["KEY"]]["grade"] == "RARE"){
				mRare.Add (mItemListDic[i]);
			}else if(mEquipTable[mItemListDic[i]["KEY"]]["grade"] == "NORMAL"){
				mNormal.Add (mItemListDic[i]);
			}
		}

		mEX = ItemLevelSort (mEX);
		mLegend = ItemLevelSort (mLegend);
		mEpic = ItemLevelSort (mEpic);
		mRare = ItemLevelSort (mRare);
		mNormal = ItemLevelSort (mNormal);



		{
			#region All
			
			// All six lists are cleared together before refilling, so every category list stays a
			// subset of mItemSortAll in the same order.
			mItemSortAll.Clear();
			mItemSortSword.Clear();
			mItemSortBow.Clear();
			mItemSortStaff.Clear();
			mItemSortMail.Clear();
			mItemSortAcc.Clear();
			
			for (int i = 0; i < mEX.Count; i++) {
				
				mItemSortAll.Add(mEX[i]);

				Dictionary<string, string> mBTInfo = mEquipTable[mEX[i]["KEY"]];

				if (mBTInfo["category"] == "Sword"){
					mItemSortSword.Add(mEX[i]);
				}else if (mBTInfo["category"] == "Bow"){
					mItemSortBow.Add(mEX[i]);
				}else if (mBTInfo["category"] == "Staff"){
					mItemSortStaff.Add(mEX[i]);
				}else if (mBTInfo["category"] == "Mail"){
					mItemSortMail.Add(mEX[i]);
				}else if (mBTInfo["category"] == "Accesary"){
					mItemSortAcc.Add(mEX[i]);
				}
			}
			
			for (int i = 0; i < mLegend.Count; i++) {
				
				mItemSortAll.Add(mLegend[i]);
				
				Dictionary<string, string> mBTInfo = mEquipTable[mLegend[i]["KEY"]];
				
				if (mBTInfo["category"] == "Sword"){
					mItemSortSword.Add(mLegend[i]);
				}else if (mBTInfo["category"] == "Bow"){
					mItemSortBow.Add(mLegend[i]);
				}else if (mBTInfo["category"] == "Staff"){
					mItemSortStaff.Add(mLegend[i]);
				}else if (mBTInfo["category"] == "Mail"){
					mItemSortMail.Add(mLegend[i]);
				}else if (mBTInfo["category"] == "Accesary"){
					mItemSortAcc.Add(mLegend[i]);
				}
			}
			
			
			for (int i = 0; i < mEpic.Count; i++) {
				
				mItemSortAll.Add(mEpic[i]);
				
				
				Dictionary<string, string> mBTInfo = mEquipTable[mEpic[i]["KEY"]];
				
				if (mBTInfo["category"] == "Sword"){
					mItemSortSword.Add(mEpic[i]);
				}else if (mBTInfo["category"] == "Bow"){
					mItemSortBow.Add(mEpic[i]);
				}else if (mBTInfo["category"] == "Staff"){
					mItemSortStaff.Add(mEpic[i]);
				}else if (mBTInfo["category"] == "Mail"){
					mItemSortMail.Add(mEpic[i]);
				}else if (mBTInfo["category"] == "Accesary"){
					mItemSortAcc.Add(mEpic[i]);
				}
			}
			
			
			for (int i = 0; i < mRare.Count; i++) {
				
				mItemSortAll.Add(mRare[i]);
				
				Dictionary<string, string> mBTInfo = mEquipTable[mRare[i]["KEY"]];
				
				if (mBTInfo["category"] == "Sword"){
					mItemSortSword.Add(mRare[i]);
				}else if (mBTInfo["category"] == "Bow"){
					mItemSortBow.Add(mRare[i]);
				}else if (mBTInfo["category"] == "Staff"){
					mItemSortStaff.Add(mRare[i]);
				}else if (mBTInfo["category"] == "Mail"){
					mItemSortMail.Add(mRare[i]);
				}else if (mBTInfo["category"] == "Accesary"){
					mItemSortAcc.Add(mRare[i]);
				}
			}
			
			
			for (int i = 0; i < mNormal.Count; i++) {
				
				mItemSortAll.Add(mNormal[i]);
				
				Dictionary<string, string> mBTInfo = mEquipTable[mNormal[i]["KEY"]];
				
				if (mBTInfo["category"] == "Sword"){
					mItemSortSword.Add(mNormal[i]);
				}else if (mBTInfo["category"] == "Bow"){
					mItemSortBow.Add(mNormal[i]);
				}else if (mBTInfo["category"] == "Staff"){
					mItemSortStaff.Add(mNormal[i]);
				}else if (mBTInfo["category"] == "Mail"){
					mItemSortMail.Add(mNormal[i]);
				}else if (mBTInfo["category"] == "Accesary"){
					mItemSortAcc.Add(mNormal[i]);
				}
			}
			#endregion
		}
	}


	/// <summary>
	/// Returns the items ordered from highest LEV to lowest. Levels are collected, sorted ascending
	/// and reversed, then for each level the first remaining item with that level is moved to the
	/// result. Equal levels keep their input order: levels 3, 7, 3 give 7, then the first 3, then
	/// the second 3. The input list ends up empty, since each matched item is removed from it.
	/// </summary>
	List < Dictionary<string, string> > ItemLevelSort( List < Dictionary<string, string> > _temp)
	{
		List < int > mLevelList = new List<int>();

		for (int i = 0; i < _temp.Count; i++) {
			mLevelList.Add (int.Parse(_temp[i]["LEV"]));
		}

		mLevelList.Sort ();
		mLevelList.Reverse ();

		
		List < Dictionary<string, string> > mResult = new List<Dictionary<string, string>> ();

		for (int i = 0; i < mLevelList.Count; i++) {

			for(int k = 0; k < _temp.Count; k++){
				
				if(int.Parse(_temp[k]["LEV"]) == mLevelList[i]){
					mResult.Add(_temp[k]);
					// Removing the matched item means a later pass for an equal level finds the
					// next item with that level, not the same one again.
					_temp.RemoveAt(k);
					break;
				}
			}
		}

		return mResult;
	}

	

	/// <summary>
	/// Flips the sort arrow vertically to show the direction, and refreshes so the new order shows
	/// on the current page.
	/// </summary>
	public void ButtonActionItemSort()
	{
	
		if (mSortState == "Grade_Down") {
	
			mSortArrowObj.transform.localScale = Vector3.one;

			mSortState = "Grade_Up";
	
		}else if (mSortState == "Grade_Up") {
	
			mSortArrowObj.transform.localScale = new Vector3 (1.0f, -1, 1.0f);
			
			mSortState = "Grade_Down";
	
		}
		
		RefreshList ();
	}

	public void ButtonActionTypeSale()
	{
		mItemTypeSale.ShowSalePopup ();
	}

	/// <summary>
	/// Item effects are turned off while the spell info panel is open and back on when it closes,
	/// so effects don't draw over it.
	/// </summary>
	public void PoupSpellInfo(bool _state)
	{
		if (_state) {
			ItemListEffSetting(false);			
		} else {
			ItemListEffSetting(true);
		}
		
		mSpellInfoObj.SetActive (_state);
	}

	public void ItemListEffSetting(bool _state)
	{
		// Uses activeSelf, so the check looks at this object's own flag and not at whether its
		// parents are active.
		if (this.gameObject.activeSelf) {

			for (int i = 0; i < mItemList.Count; i++) {

				mItemList[i].EffActiveState(_state);
				
			}
		}
	}
}
