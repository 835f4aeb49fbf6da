/*
 * Confirmation popup for swapping one equipment item for another. ShowChangeItem fills both sides
 * from the equip table, chooses a description from the slot index and sets a gold price from the
 * current item's grade. It stores a callback that is later told whether the player confirmed. The
 * popup only checks gold and reports the choice; it doesn't take any currency itself.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public class csPopupHeroItemChange : MonoBehaviour
{
	/// <summary>
	/// Called with true when the player confirms with enough gold and with false on close; the
	/// caller does the swap itself.
	/// </summary>
	public delegate void ItemChange(bool _confirmation);

	public Text mGoldText;
	public Text mGemText;
	public Text mHonorText;
	public Text mRubyText;

	string mCurrentKey = string.Empty;
	string mChangeKey = string.Empty;

	ItemChange mChangeState;

	public Text mCurrentGrade;
	public Image mCurrentImage;
	public Text mCurrentLev;


	public Text mChangeGrade;
	public Image mChangeImage;
	public Text mChangeLev;

	public Text mDecText;
	public Text mPriceText;


	public void ShowChangeItem(string _currentKey, string _lev, string _changeKey, string _changeLev, string	_index,  ItemChange _listener)
	{

		this.gameObject.SetActive (true);
		mChangeState = _listener;

		mCurrentKey = _currentKey;
		mChangeKey = _changeKey;


		mCurrentGrade.text = csStringUtill.GradeConverterOne (csTableManager.GetInstance ().GetTableDataValue (csTableManager.TABLEKEY.TABLEKEY_Equip, mCurrentKey, "grade"));
		mCurrentImage.sprite = csSpriteRESManager.GetInstance ().GetSprite(csTableManager.GetInstance ().GetTableDataValue (csTableManager.TABLEKEY.TABLEKEY_Equip, mCurrentKey, "icon"));
		mCurrentLev.text = "+" + _lev;



		mChangeGrade.text = csStringUtill.GradeConverterOne (csTableManager.GetInstance ().GetTableDataValue (csTableManager.TABLEKEY.TABLEKEY_Equip, mChangeKey, "grade"));
		mChangeImage.sprite = csSpriteRESManager.GetInstance ().GetSprite (csTableManager.GetInstance ().GetTableDataValue (csTableManager.TABLEKEY.TABLEKEY_Equip, mChangeKey, "icon"));
		mChangeLev.text = "+" + _changeLev;


		// The index chooses which label fills the [VALUE] slot of Text1100; indices 2–3 and 4–5
		// share a label. Any other index leaves the text from the previous showing.
		if (_index == "0") {
			mDecText.text = LO.UILabelString ("Text1100").Replace ("[VALUE]", LO.UILabelString ("Text1135"));
		} else if (_index == "1") {
			mDecText.text = LO.UILabelString ("Text1100").Replace ("[VALUE]", LO.UILabelString ("Text1136"));
		} else if (_index == "2" || _index == "3") {
			mDecText.text = LO.UILabelString ("Text1100").Replace ("[VALUE]", LO.UILabelString ("Text1137"));
		}  else if (_index == "4" || _index == "5") {
			mDecText.text = LO.UILabelString ("Text1100").Replace ("[VALUE]", LO.UILabelString ("Text1138"));
		}

		// The price comes from the current item's grade, not the new one: RARE 300, EPIC 1000,
		// LEGEND 8000, and 50 for any other grade.
		string _price = "50";

		if (csTableManager.GetInstance ().GetTableDataValue (csTableManager.TABLEKEY.TABLEKEY_Equip, mCurrentKey, "grade").Equals ("RARE")) {
			_price = "300";
		} else if (csTableManager.GetInstance ().GetTableDataValue (csTableManager.TABLEKEY.TABLEKEY_Equip, mCurrentKey, "grade").Equals ("EPIC")) {
			_price = "1000";
		} else if (csTableManager.GetInstance ().GetTableDataValue (csTableManager.TABLEKEY.TABLEKEY_Equip, mCurrentKey, "grade").Equals ("LEGEND")) {
			_price = "8000";
		} 

		mPriceText.text = _price;

		RefreshCash ();
	}


	public void ButtonActionOk()
	{

		csBGMManager.PlayEffect("Sound_Button00");

		BigInteger mCash = csCashItemInfoManager.GetInstance().GetItemCountCash(csCashItemInfoManager.CashStateType.CashStateType_GOLD, false);

		// The price is read back from the displayed text, so it is always the value ShowChangeItem
		// set.
		int _price = int.Parse (mPriceText.text);


		// On too little gold the popup stays open and the callback isn't called, so the player can
		// still close it or buy gold.
		if (mCash >= _price) {
			
			mChangeState (true);
			this.gameObject.SetActive (false);

		} else {

			csPopupController.GetPopupController().ShowSystemPopup("Text689");

		}
	}

	public void ButtonActionClose()
	{

		csBGMManager.PlayEffect("Sound_Button00");

		mChangeState (false);
		this.gameObject.SetActive (false);
	}

	public void RefreshCash()
	{
		mGoldText.text = csCashItemInfoManager.GetInstance().GetItemCountCash(csCashItemInfoManager.CashStateType.CashStateType_GOLD, false).ToString();

		BigInteger mCash = csCashItemInfoManager.GetInstance().GetItemCountCash(csCashItemInfoManager.CashStateType.CashStateType_GEM, false);
		BigInteger mFreeCash = csCashItemInfoManager.GetInstance().GetItemCountCash(csCashItemInfoManager.CashStateType.CashStateType_GEMFREE, false);
		int _rubyMax = int.Parse (csLabManager.GetLabItemValue ("lab_item_10"));




		mGemText.text = mCash.ToString();
		// Shows the free gem count against a cap read from the lab value "lab_item_10", drawn as
		// count/cap.
		mRubyText.text = mFreeCash.ToString()+"<color=#FFFFFFFF>/"+_rubyMax.ToString()+"</color>";

		mHonorText.text = csCashItemInfoManager.GetInstance().GetItemCountCash(csCashItemInfoManager.CashStateType.CashStateType_HONOR, false).ToString();
	}

	/// <summary>
	/// Gold and Gem open shop tab 2, Honor and Ruby open tab 0; any other string does nothing.
	/// </summary>
	public void ButtonActionShop(string _type)
	{
		if (_type == "Gold" || _type == "Gem") {
			csPopupController.GetPopupController().ShowShopPopup(2);
		} else if (_type == "Honor" || _type == "Ruby") {
			csPopupController.GetPopupController().ShowShopPopup(0);
		}
	}
}
