/*
 * Drives one row of a shop list, fills it in for one of five kinds of stock (Gem, Ad, Equip, Auto,
 * Pvp), and carries out that row's purchases. RefreshListItem reads the stored player strings and
 * game managers, then sets the row's texts, sprites and buttons, and records the row's type, index
 * and limits in fields. The button handlers read those fields, so RefreshListItem must run on a
 * row before any of its buttons are used. Purchases that need confirmation open a popup with this
 * object as listener, and the confirmed action comes back through Listener by tag. Each successful
 * purchase refreshes the row again and asks the controller to refresh the shown currencies.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.UI;

/// <summary>
/// One list entry; as a csEventListener it receives both popup confirmations and the end-of-ad
/// callback, and decides what to do with them from the tag plus its own stored type and index.
/// </summary>
public class csPopupShopItemList : csEventListener
{
	/// <summary>
	/// Parent shop controller, used to refresh the currency display and, in some branches, to show
	/// system popups.
	/// </summary>
	public csPopupShopController mController;

	/// <summary>
	/// Detail popup opened by ButtonActionItemInfo for equipment rows.
	/// </summary>
	public csPopupShopEquipInfo mItemInfoPopup;

	public Text mItemName;

	public Text mGrade;

	public Image mItemImage;

	public Image mDiaImage;

	public Text mItemCount;

	public Text mAdCount;

	public Text mLevel;

	public Image mEquipGrade;

	/// <summary>
	/// Marker shown only on Equip rows when the 80% price applies.
	/// </summary>
	public GameObject mDisObj;

	public Text mAutoSpdText;

	public GameObject mInGameCashButton;

	public Image mIcon;

	public Text mInGamePrice;

	public GameObject mAdButton;

	public Text mAdText;

	public GameObject mCashButton;

	public Text mCashPrice;

	/// <summary>
	/// Position of this row within its type; together with mType it selects the row's content and
	/// is the suffix of every stored player key this row reads or writes.
	/// </summary>
	private int mItemIndex;

	/// <summary>
	/// Row kind set by RefreshListItem; the button handlers and Listener branch on it.
	/// </summary>
	private string mType = string.Empty;

	/// <summary>
	/// Ad view limit for the current row: RefreshListItem resets it to 3 and lowers it to 1 for
	/// Equip and Stat rewards, and ButtonActionAd compares against whatever value the last refresh
	/// left here.
	/// </summary>
	private int mAdMaxCount = 3;

	/// <summary>
	/// Equipment table key of an Equip row, read from storage on refresh; used for the purchase and
	/// the info popup.
	/// </summary>
	private string mItemKey = string.Empty;

	/// <summary>
	/// Grade from the equipment table, kept for the purchase call in Listener.
	/// </summary>
	private string mItemGrade = string.Empty;

	/// <summary>
	/// Pvp purchase limit for the current row, set per index by RefreshListItem (5 for indices 0, 2
	/// and 5, otherwise 1) and checked by ButtonActionInGame.
	/// </summary>
	private int mPvpBuyMaxCount = 5;

	/// <summary>
	/// Rebuilds the whole row for the given type and index. It first hides the optional widgets,
	/// then each type branch turns on only the widgets it uses and fills them in. An unknown type,
	/// or an index a branch does not handle, leaves the row in this reset state.
	/// </summary>
	public void RefreshListItem(string _type, int _index)
	{
		mType = _type;
		mItemIndex = _index;
		mItemImage.gameObject.SetActive(false);
		// mDiaImage and mAutoSpdText are hidden here only when they are assigned.
		if (mDiaImage != null)
		{
			mDiaImage.gameObject.SetActive(false);
		}
		if (mAutoSpdText != null)
		{
			mAutoSpdText.gameObject.SetActive(false);
		}
		mDisObj.SetActive(false);
		mEquipGrade.gameObject.SetActive(false);
		if (mType == "Gem")
		{
			mDiaImage.gameObject.SetActive(true);
			mGrade.gameObject.SetActive(false);
			mAdCount.gameObject.SetActive(false);
			mLevel.gameObject.SetActive(false);
			mAdButton.SetActive(false);
			mInGameCashButton.SetActive(false);
			mItemCount.gameObject.SetActive(false);
			mCashButton.SetActive(true);
			// Indices 0 to 2 are real-money packs: the cash button shows the store's price string
			// for the product id. Indices 3 and 4 swap to the in-game price button instead.
			if (mItemIndex == 0)
			{
				mItemName.text = "80+16 " + LO.UILabelString("Text717");
				mDiaImage.sprite = csSpriteRESManager.GetInstance().GetSprite("Ui_Shop_Dia2");
				mCashPrice.text = csSolrofenInAppManager.GetInstance().GetPriceInfo("salarykeeper_inapp_3300");
			}
			else if (mItemIndex == 1)
			{
				mItemName.text = "1000+200 " + LO.UILabelString("Text717");
				mDiaImage.sprite = csSpriteRESManager.GetInstance().GetSprite("Ui_Shop_Dia3");
				mCashPrice.text = csSolrofenInAppManager.GetInstance().GetPriceInfo("salarykeeper_inapp_33000");
			}
			else if (mItemIndex == 2)
			{
				mItemName.text = "3500+700 " + LO.UILabelString("Text717");
				mDiaImage.sprite = csSpriteRESManager.GetInstance().GetSprite("Ui_Shop_Dia4");
				mCashPrice.text = csSolrofenInAppManager.GetInstance().GetPriceInfo("salarykeeper_inapp_110000");
			}
			else if (mItemIndex == 3)
			{
				// In-game exchange of 60 GemRuby; the amounts actually moved are fixed in
				// Listener's GoldBuy branch, not read from this label.
				mItemName.text = "8000 " + LO.UILabelString("Text716");
				mDiaImage.sprite = csSpriteRESManager.GetInstance().GetSprite("Ui_Shop_Coin1");
				mCashButton.SetActive(false);
				mInGameCashButton.SetActive(true);
				mInGameCashButton.GetComponent<Image>().sprite = csSpriteRESManager.GetInstance().GetSprite("Ui_Button_10");
				mInGamePrice.text = "60";
				mIcon.sprite = csSpriteRESManager.GetInstance().GetSprite(csStringUtill.CashTypeConverterIcon("GemRuby"));
			}
			else if (mItemIndex == 4)
			{
				// In-game exchange paid in Honor; Listener's KeyBuy branch applies the 15000 cost
				// on its own.
				mItemName.text = LO.UILabelString("Text1466");
				mDiaImage.sprite = csSpriteRESManager.GetInstance().GetSprite("Ui_Shop_Key");
				mCashButton.SetActive(false);
				mInGameCashButton.SetActive(true);
				mInGameCashButton.GetComponent<Image>().sprite = csSpriteRESManager.GetInstance().GetSprite("Ui_Button_10");
				mInGamePrice.text = "15000";
				mIcon.sprite = csSpriteRESManager.GetInstance().GetSprite(csStringUtill.CashTypeConverterIcon("Honor"));
			}
		}
		else if (mType == "Ad")
		{
			mItemImage.gameObject.SetActive(true);
			mGrade.gameObject.SetActive(false);
			mLevel.gameObject.SetActive(false);
			mCashButton.SetActive(false);
			mInGameCashButton.SetActive(false);
			mItemCount.gameObject.SetActive(true);
			mAdButton.SetActive(true);
			mAdCount.gameObject.SetActive(true);
			// The stored view count must already be a numeric string, because it is parsed with no
			// fallback. Remaining views = limit - count, so a count of 1 against the default 3
			// shows "2/3".
			int num = int.Parse(csPlayerSecure.GetInstance().GetString("Ad_Item_Count_" + mItemIndex));
			mAdMaxCount = 3;
			int num2 = mAdMaxCount - num;
			// The reward kind of each ad slot comes from storage, so the same index can show
			// different rewards for different players.
			string @string = csPlayerSecure.GetInstance().GetString("Ad_Item_" + mItemIndex);
			if (@string == "Gold")
			{
				mItemImage.sprite = csSpriteRESManager.GetInstance().GetSprite("Icon_Item_Gold");
				mItemName.text = LO.UILabelString("Text716");
				mAdCount.text = num2 + "/3";
				int itemCountCashInt = csCashItemInfoManager.GetInstance().GetItemCountCashInt(csCashItemInfoManager.CashStateType.CashStateType_INCOME);
				// The gold reward grows with income: an income count of 50 gives 50 * 20 + 1000 =
				// 2000, the same formula Listener pays out.
				mItemCount.text = "x" + (itemCountCashInt * 20 + 1000);
			}
			else if (@string == "Gem")
			{
				mItemImage.sprite = csSpriteRESManager.GetInstance().GetSprite("Icon_Item_Ruby");
				mItemName.text = LO.UILabelString("Text1381");
				mAdCount.text = num2 + "/3";
				mItemCount.text = "x3";
			}
			else if (@string == "Honor")
			{
				mItemImage.sprite = csSpriteRESManager.GetInstance().GetSprite("Icon_Item_Honor");
				mItemName.text = LO.UILabelString("Text1021");
				mAdCount.text = num2 + "/3";
				mItemCount.text = "x100 - 500";
			}
			else if (@string == "Equip")
			{
				// Equip and Stat ad rewards allow one view, so the limit is lowered to 1 before
				// the remaining count is recomputed.
				mEquipGrade.gameObject.SetActive(true);
				mAdMaxCount = 1;
				num2 = mAdMaxCount - num;
				// With a count of 2 against a limit of 1 the remainder would be -1; it is clamped
				// so the label reads "0/1".
				if (num2 < 0)
				{
					num2 = 0;
				}
				mItemImage.sprite = csSpriteRESManager.GetInstance().GetSprite("Icon_Item_Random_Equip");
				mItemName.text = LO.UILabelString("Text1022");
				mAdCount.text = num2 + "/1";
				mItemCount.text = "x1";
			}
			else if (@string == "Stat")
			{
				mAdMaxCount = 1;
				num2 = mAdMaxCount - num;
				mItemImage.sprite = csSpriteRESManager.GetInstance().GetSprite("Icon_Item_Statbook2");
				mItemName.text = LO.UILabelString("Text1375");
				mAdCount.text = num2 + "/1";
				mItemCount.text = "x1";
			}
			else if (@string == "Key")
			{
				mItemImage.sprite = csSpriteRESManager.GetInstance().GetSprite("Icon_Item_Key");
				mItemName.text = LO.UILabelString("Text1020");
				mAdCount.text = num2 + "/3";
				mItemCount.text = "x20";
			}
			// The button looks active only when the slot's state flag is "Y" and views remain;
			// otherwise it gets the other sprite and label, although ButtonActionAd still runs its
			// own checks.
			string string2 = csPlayerSecure.GetInstance().GetString("Ad_Item_State_" + mItemIndex);
			if (string2 == "Y" && num < mAdMaxCount)
			{
				mAdButton.GetComponent<Image>().sprite = csSpriteRESManager.GetInstance().GetSprite("Ui_Button_10");
				mAdText.text = LO.UILabelString("Text1025");
			}
			else
			{
				mAdButton.GetComponent<Image>().sprite = csSpriteRESManager.GetInstance().GetSprite("Ui_Button_14");
				mAdText.text = LO.UILabelString("Text1026");
			}
		}
		else if (mType == "Equip")
		{
			mItemImage.gameObject.SetActive(true);
			mCashButton.SetActive(false);
			mAdButton.SetActive(false);
			mAdCount.gameObject.SetActive(false);
			mGrade.gameObject.SetActive(true);
			mLevel.gameObject.SetActive(true);
			mItemCount.gameObject.SetActive(true);
			mInGameCashButton.SetActive(true);
			// Price, sale state, key and currency for each equipment slot all come from per-index
			// stored strings.
			string string3 = csPlayerSecure.GetInstance().GetString("Shop_Equip_Price_" + mItemIndex);
			string string4 = csPlayerSecure.GetInstance().GetString("LifeTime_Buy_State");
			// The lifetime flag applies a 20% discount, truncated toward zero: 1250 becomes 1000,
			// and 999 becomes 799 (799.2 cut down).
			if (string4 == "Y")
			{
				mDisObj.SetActive(true);
				int num3 = int.Parse(string3);
				num3 = (int)((float)num3 * 0.8f);
				string3 = num3.ToString();
			}
			else
			{
				mDisObj.SetActive(false);
			}
			string string5 = csPlayerSecure.GetInstance().GetString("Shop_Equip_Buy_State_" + mItemIndex);
			// Only a slot still marked "Y" shows a number in the price text; otherwise that text
			// becomes a localized label. Listener checks the same flag again before parsing the
			// text as a price.
			if (string5 == "Y")
			{
				mInGameCashButton.GetComponent<Image>().sprite = csSpriteRESManager.GetInstance().GetSprite("Ui_Button_10");
				mInGamePrice.text = string3;
			}
			else
			{
				mInGameCashButton.GetComponent<Image>().sprite = csSpriteRESManager.GetInstance().GetSprite("Ui_Button_14");
				mInGamePrice.text = LO.UILabelString("Text1027");
			}
			mItemKey = csPlayerSecure.GetInstance().GetString("Shop_Equip_Key_" + mItemIndex);
			// The Spell_20 key is not looked up in the equipment table; it gets fixed art and
			// hides the grade and level.
			if (mItemKey == "Spell_20")
			{
				mItemImage.sprite = csSpriteRESManager.GetInstance().GetSprite("Icon_Item_Sheet2");
				mItemName.text = LO.UILabelString("Text1433");
				mGrade.gameObject.SetActive(false);
				mLevel.gameObject.SetActive(false);
				mItemCount.text = "x1";
				// The currency icon is chosen from the stored price type, and its sprite name is
				// later read back by Listener to work out which balance to charge.
				mIcon.sprite = csSpriteRESManager.GetInstance().GetSprite(csStringUtill.CashTypeConverterIcon(csPlayerSecure.GetInstance().GetString("Shop_Equip_PriceType_" + mItemIndex)));
			}
			else
			{
				// The table row must contain grade, icon, name and level entries, because each one
				// is read by indexer.
				Dictionary<string, string> dicItem = csTableManager.GetInstance().GetTableDataDic(csTableManager.TABLEKEY.TABLEKEY_Equip, mItemKey);
				mItemGrade = dicItem["grade"];
				mItemImage.sprite = csSpriteRESManager.GetInstance().GetSprite(dicItem["icon"]);
				mItemName.text = LO.UILabelString(dicItem["name"]);
				mGrade.text = csStringUtill.GradeConverterOne(dicItem["grade"]);
				mLevel.text = dicItem["level"];
				mItemCount.text = "x1";
				mIcon.sprite = csSpriteRESManager.GetInstance().GetSprite(csStringUtill.CashTypeConverterIcon(csPlayerSecure.GetInstance().GetString("Shop_Equip_PriceType_" + mItemIndex)));
			}
		}
		else if (mType == "Auto")
		{
			mAutoSpdText.gameObject.SetActive(true);
			mItemImage.gameObject.SetActive(true);
			mCashButton.SetActive(false);
			mAdButton.SetActive(false);
			mAdCount.gameObject.SetActive(false);
			mGrade.gameObject.SetActive(false);
			mLevel.gameObject.SetActive(false);
			mItemCount.gameObject.SetActive(false);
			mInGameCashButton.SetActive(true);
			mItemImage.sprite = csSpriteRESManager.GetInstance().GetSprite("Icon_Item_SpeedUp");
			mItemName.text = LO.UILabelString("Text1033");
			// Auto-speed levels 0 to 9 each have a fixed price and multiplier; level 3, for
			// example, costs 60 GemRuby and shows x1.4.
			int autoSpdLv = csLabManager.GetAutoSpdLv();
			// At level 10 or higher the row shows the other button sprite and label and returns
			// early, so price and currency icon stay as set by an earlier refresh.
			if (autoSpdLv >= 10)
			{
				mInGameCashButton.GetComponent<Image>().sprite = csSpriteRESManager.GetInstance().GetSprite("Ui_Button_14");
				mInGamePrice.text = LO.UILabelString("Text1027");
				mAutoSpdText.text = "x2.0";
				return;
			}
			mInGameCashButton.GetComponent<Image>().sprite = csSpriteRESManager.GetInstance().GetSprite("Ui_Button_10");
			string text = string.Empty;
			string text2 = string.Empty;
			if (autoSpdLv == 0)
			{
				text = "300";
				text2 = "Gold";
				mAutoSpdText.text = "x1.1";
			}
			else if (autoSpdLv == 1)
			{
				text = "1200";
				text2 = "Gold";
				mAutoSpdText.text = "x1.2";
			}
			else if (autoSpdLv == 2)
			{
				text = "5000";
				text2 = "Gold";
				mAutoSpdText.text = "x1.3";
			}
			else if (autoSpdLv == 3)
			{
				text = "60";
				text2 = "GemRuby";
				mAutoSpdText.text = "x1.4";
			}
			else if (autoSpdLv == 4)
			{
				text = "70";
				text2 = "GemRuby";
				mAutoSpdText.text = "x1.5";
			}
			else if (autoSpdLv == 5)
			{
				text = "80";
				text2 = "GemRuby";
				mAutoSpdText.text = "x1.6";
			}
			else if (autoSpdLv == 6)
			{
				text = "90";
				text2 = "GemRuby";
				mAutoSpdText.text = "x1.7";
			}
			else if (autoSpdLv == 7)
			{
				text = "100";
				text2 = "GemRuby";
				mAutoSpdText.text = "x1.8";
			}
			else if (autoSpdLv == 8)
			{
				text = "300";
				text2 = "GemRuby";
				mAutoSpdText.text = "x1.9";
			}
			else if (autoSpdLv == 9)
			{
				text = "300";
				text2 = "GemRuby";
				mAutoSpdText.text = "x2.0";
			}
			else if (autoSpdLv == 10)
			{
				text = "Max";
				text2 = "Gold";
				mAutoSpdText.text = "x2.0";
			}
			// The price written here is the cost that Listener's AutoBuy branch parses and
			// charges, so it must stay numeric for every level below 10.
			mInGamePrice.text = text;
			mIcon.sprite = csSpriteRESManager.GetInstance().GetSprite(csStringUtill.CashTypeConverterIcon(text2));
		}
		else if (mType == "Pvp")
		{
			mGrade.gameObject.SetActive(false);
			mLevel.gameObject.SetActive(false);
			mItemImage.gameObject.SetActive(true);
			mCashButton.SetActive(false);
			mAdButton.SetActive(false);
			mAdCount.gameObject.SetActive(true);
			mDisObj.SetActive(false);
			mItemCount.gameObject.SetActive(true);
			mInGameCashButton.SetActive(true);
			// Every Pvp item is priced in the Pvp currency, so the icon is set once for all
			// indices.
			mIcon.sprite = csSpriteRESManager.GetInstance().GetSprite(csStringUtill.CashTypeConverterIcon("Pvp"));
			// A missing purchase counter reads as empty and is treated as zero bought.
			string empty = csPlayerSecure.GetInstance().GetString("PvpShop_Item_Buy_Count_" + mItemIndex);
			if (empty == string.Empty)
			{
				empty = "0";
			}
			int num4 = int.Parse(empty);
			// Each index hard-codes its reward label, price, limit and remaining text. The reward
			// actually granted is hard-coded again in Listener's Pvp branch, so both places must
			// change together.
			if (mItemIndex == 0)
			{
				mItemName.text = LO.UILabelString("Text1600").Replace("[VALUE]", "150");
				mPvpBuyMaxCount = 5;
				if (num4 >= 5)
				{
					mInGameCashButton.GetComponent<Image>().sprite = csSpriteRESManager.GetInstance().GetSprite("Ui_Button_14");
				}
				else
				{
					mInGameCashButton.GetComponent<Image>().sprite = csSpriteRESManager.GetInstance().GetSprite("Ui_Button_10");
				}
				mInGamePrice.text = "10";
				mItemCount.text = "x150";
				mItemImage.sprite = csSpriteRESManager.GetInstance().GetSprite("Icon_Item_Honor");
				// Remaining purchases are shown as limit minus bought: 2 bought of 5 shows "3/5".
				mAdCount.text = 5 - num4 + "/5";
			}
			else if (mItemIndex == 1)
			{
				mItemName.text = LO.UILabelString("Text1600").Replace("[VALUE]", "1500");
				mPvpBuyMaxCount = 1;
				if (num4 >= 1)
				{
					mInGameCashButton.GetComponent<Image>().sprite = csSpriteRESManager.GetInstance().GetSprite("Ui_Button_14");
				}
				else
				{
					mInGameCashButton.GetComponent<Image>().sprite = csSpriteRESManager.GetInstance().GetSprite("Ui_Button_10");
				}
				mInGamePrice.text = "100";
				mItemCount.text = "x1500";
				mItemImage.sprite = csSpriteRESManager.GetInstance().GetSprite("Icon_Item_Honor");
				mAdCount.text = 1 - num4 + "/1";
			}
			else if (mItemIndex == 2)
			{
				mItemName.text = "5 " + LO.UILabelString("Text1020");
				mPvpBuyMaxCount = 5;
				if (num4 >= 5)
				{
					mInGameCashButton.GetComponent<Image>().sprite = csSpriteRESManager.GetInstance().GetSprite("Ui_Button_14");
				}
				else
				{
					mInGameCashButton.GetComponent<Image>().sprite = csSpriteRESManager.GetInstance().GetSprite("Ui_Button_10");
				}
				mInGamePrice.text = "10";
				mItemCount.text = "x5";
				mItemImage.sprite = csSpriteRESManager.GetInstance().GetSprite("Icon_Item_Key");
				mAdCount.text = 5 - num4 + "/5";
			}
			else if (mItemIndex == 3)
			{
				mItemName.text = "30 " + LO.UILabelString("Text1020");
				mPvpBuyMaxCount = 1;
				if (num4 >= 1)
				{
					mInGameCashButton.GetComponent<Image>().sprite = csSpriteRESManager.GetInstance().GetSprite("Ui_Button_14");
				}
				else
				{
					mInGameCashButton.GetComponent<Image>().sprite = csSpriteRESManager.GetInstance().GetSprite("Ui_Button_10");
				}
				mInGamePrice.text = "60";
				mItemCount.text = "x30";
				mItemImage.sprite = csSpriteRESManager.GetInstance().GetSprite("Icon_Item_Key");
				mAdCount.text = 1 - num4 + "/1";
			}
			else if (mItemIndex == 4)
			{
				mItemName.text = LO.UILabelString("Text1460");
				mPvpBuyMaxCount = 1;
				if (num4 >= 1)
				{
					mInGameCashButton.GetComponent<Image>().sprite = csSpriteRESManager.GetInstance().GetSprite("Ui_Button_14");
				}
				else
				{
					mInGameCashButton.GetComponent<Image>().sprite = csSpriteRESManager.GetInstance().GetSprite("Ui_Button_10");
				}
				mInGamePrice.text = "100";
				mItemCount.text = "x1";
				mItemImage.sprite = csSpriteRESManager.GetInstance().GetSprite("Icon_Item_SkillBook");
				mAdCount.text = 1 - num4 + "/1";
			}
			else if (mItemIndex == 5)
			{
				mItemName.text = LO.UILabelString("Text1433");
				mPvpBuyMaxCount = 5;
				if (num4 >= 5)
				{
					mInGameCashButton.GetComponent<Image>().sprite = csSpriteRESManager.GetInstance().GetSprite("Ui_Button_14");
				}
				else
				{
					mInGameCashButton.GetComponent<Image>().sprite = csSpriteRESManager.GetInstance().GetSprite("Ui_Button_10");
				}
				mInGamePrice.text = "20";
				mItemCount.text = "x1";
				mItemImage.sprite = csSpriteRESManager.GetInstance().GetSprite("Icon_Item_Sheet2");
				mAdCount.text = 5 - num4 + "/5";
			}
			else if (mItemIndex == 6)
			{
				mItemName.text = "30 " + LO.UILabelString("Text1635");
				mPvpBuyMaxCount = 1;
				if (num4 >= 1)
				{
					mInGameCashButton.GetComponent<Image>().sprite = csSpriteRESManager.GetInstance().GetSprite("Ui_Button_14");
				}
				else
				{
					mInGameCashButton.GetComponent<Image>().sprite = csSpriteRESManager.GetInstance().GetSprite("Ui_Button_10");
				}
				mInGamePrice.text = "500";
				mItemCount.text = "x30";
				mItemImage.sprite = csSpriteRESManager.GetInstance().GetSprite("Icon_Item_UpgradeStone");
				mAdCount.text = 1 - num4 + "/1";
			}
		}
	}

	/// <summary>
	/// Ad button. It re-reads the stored count against the mAdMaxCount left by the last refresh; if
	/// views remain and the slot is ready, it starts the ad with this object as listener under the
	/// AdEnd tag. The reward is paid later in Listener, not here.
	/// </summary>
	public void ButtonActionAd()
	{
		csBGMManager.PlayEffect("Sound_Button00");
		// This parses the same stored count as RefreshListItem, with no empty-string fallback.
		int num = int.Parse(csPlayerSecure.GetInstance().GetString("Ad_Item_Count_" + mItemIndex));
		int num2 = mAdMaxCount - num;
		if (num2 > 0)
		{
			string @string = csPlayerSecure.GetInstance().GetString("Ad_Item_State_" + mItemIndex);
			bool flag = true;
			string @string2 = csPlayerSecure.GetInstance().GetString("Ad_Item_" + mItemIndex);
			// Gem ads are refused when 3 more free gems would go over the lab value lab_item_10:
			// with 98 free gems and a value of 100, 98 + 3 = 101 is more than 100, so the ad is
			// blocked.
			if (@string2 == "Gem")
			{
				int itemCountCashInt = csCashItemInfoManager.GetInstance().GetItemCountCashInt(csCashItemInfoManager.CashStateType.CashStateType_GEMFREE);
				int num3 = int.Parse(csLabManager.GetLabItemValue("lab_item_10"));
				if (itemCountCashInt + 3 <= num3)
				{
					flag = true;
				}
				else
				{
					flag = false;
				}
			}
			// A slot whose state is not "Y" gets Text1028, unless the gem cap failed, in which
			// case Text526 is shown instead.
			if (@string == "Y" && flag)
			{
				if (csUnityAdsController.GetUnityAdsController().IsReady())
				{
					csUnityAdsController.GetUnityAdsController().ShowAD("AdEnd", this);
				}
				else
				{
					csPopupController.GetPopupController().ShowSystemPopup("Text1030");
				}
			}
			else if (!flag)
			{
				csPopupController.GetPopupController().ShowSystemPopup("Text526");
			}
			else
			{
				csPopupController.GetPopupController().ShowSystemPopup("Text1028");
			}
			// This refresh runs right after the ad is requested; the count and reward change only
			// when AdEnd arrives, which refreshes the row again.
			RefreshListItem(mType, mItemIndex);
		}
		else
		{
			csPopupController.GetPopupController().ShowSystemPopup("Text1028");
		}
	}

	/// <summary>
	/// Real-money purchase, used only by Gem indices 0 to 2; the other indices do nothing here.
	/// </summary>
	public void ButtonActionCash()
	{
		csBGMManager.PlayEffect("Sound_Button00");
		if (mItemIndex == 0)
		{
			csSolrofenInAppManager.GetInstance().PurchaseItem("salarykeeper_inapp_3300");
		}
		else if (mItemIndex == 1)
		{
			csSolrofenInAppManager.GetInstance().PurchaseItem("salarykeeper_inapp_33000");
		}
		else if (mItemIndex == 2)
		{
			csSolrofenInAppManager.GetInstance().PurchaseItem("salarykeeper_inapp_110000");
		}
	}

	/// <summary>
	/// In-game currency button. Depending on the row type it checks availability and opens a
	/// confirmation popup whose tag returns to Listener, or shows a refusal popup directly. No
	/// currency moves here.
	/// </summary>
	public void ButtonActionInGame()
	{
		csBGMManager.PlayEffect("Sound_Button00");
		if (mType == "Equip")
		{
			string @string = csPlayerSecure.GetInstance().GetString("Shop_Equip_Buy_State_" + mItemIndex);
			if (@string == "Y")
			{
				// IsEnableReceiveItem(1) returning true blocks the purchase with Text1023; only a
				// false result opens the confirmation.
				if (!csEquipItemManager.IsEnableReceiveItem(1))
				{
					csPopupController.GetPopupController().ShowNoticePopup("Text1035", "Text1034", this, "Equip", string.Empty, false);
				}
				else
				{
					csPopupController.GetPopupController().ShowSystemPopup("Text1023");
				}
			}
			else
			{
				csPopupController.GetPopupController().ShowSystemPopup("Text1029");
			}
		}
		else if (mType == "Auto")
		{
			int autoSpdLv = csLabManager.GetAutoSpdLv();
			// Below level 10 a confirmation opens; at 10 or higher only a notice is shown.
			if (autoSpdLv < 10)
			{
				csPopupController.GetPopupController().ShowNoticePopup("Text1033", "Text1032", this, "AutoBuy", string.Empty, false);
			}
			else
			{
				csPopupController.GetPopupController().ShowSystemPopup("Text946");
			}
		}
		else if (mType == "Gem")
		{
			if (mItemIndex == 3)
			{
				// Indices 3 and 4 map to the GoldBuy and KeyBuy tags handled in Listener; other
				// Gem indices do nothing here.
				csPopupController.GetPopupController().ShowNoticeCashPopup("Text1035", "Text1323", "GemRuby", "60", this, "GoldBuy", string.Empty);
			}
			else if (mItemIndex == 4)
			{
				csPopupController.GetPopupController().ShowNoticeCashPopup("Text993", "Text1465", "Honor", "15000", this, "KeyBuy", string.Empty);
			}
		}
		else if (mType == "Pvp")
		{
			string empty = csPlayerSecure.GetInstance().GetString("PvpShop_Item_Buy_Count_" + mItemIndex);
			if (empty == string.Empty)
			{
				empty = "0";
			}
			int num = int.Parse(empty);
			// mPvpBuyMaxCount must come from a refresh of this same index, or the wrong limit is
			// compared.
			if (num < mPvpBuyMaxCount)
			{
				bool flag = true;
				// Indices 4 to 6 also check the receiver for their reward type; a true result from
				// IsEnableCashReceiverItem blocks the purchase with Text1023.
				if (mItemIndex == 4)
				{
					flag = !csEquipItemManager.IsEnableCashReceiverItem(csCashItemInfoManager.CashStateType.CashStateType_SKILL_S);
				}
				else if (mItemIndex == 5)
				{
					flag = !csEquipItemManager.IsEnableCashReceiverItem(csCashItemInfoManager.CashStateType.CashStateType_SPELL_20);
				}
				else if (mItemIndex == 6)
				{
					flag = !csEquipItemManager.IsEnableCashReceiverItem(csCashItemInfoManager.CashStateType.CashStateType_SUPERSTONE);
				}
				if (flag)
				{
					// The displayed price text is passed to the popup and later parsed again as
					// the cost in Listener.
					csPopupController.GetPopupController().ShowNoticeCashPopup("Text1035", "Text1323", "Pvp", mInGamePrice.text, this, "Pvp", string.Empty);
				}
				else
				{
					csPopupController.GetPopupController().ShowSystemPopup("Text1023");
				}
			}
			else
			{
				csPopupController.GetPopupController().ShowSystemPopup("Text1029");
			}
		}
	}

	/// <summary>
	/// Receives the tagged callbacks this row registered: AdEnd from the ad controller, and
	/// AutoBuy, Equip, GoldBuy, KeyBuy and Pvp from confirmation popups. Costs are read back from
	/// the row's own price text and currency icon, so the row must not be refreshed to other
	/// content between the popup and its confirmation.
	/// </summary>
	public override void Listener(string _tag, Dictionary<string, string> _info = null)
	{
		if (_tag == "AdEnd")
		{
			// The view is counted and saved before the reward is granted; the Equip branch undoes
			// this when it cannot deliver.
			int num = int.Parse(csPlayerSecure.GetInstance().GetString("Ad_Item_Count_" + mItemIndex));
			num++;
			csPlayerSecure.GetInstance().SetString("Ad_Item_Count_" + mItemIndex, num.ToString());
			string @string = csPlayerSecure.GetInstance().GetString("Ad_Item_" + mItemIndex);
			if (@string == "Gold")
			{
				int num2 = csCashItemInfoManager.GetInstance().GetItemCountCashInt(csCashItemInfoManager.CashStateType.CashStateType_INCOME) * 20 + 1000;
				csCashItemInfoManager.GetInstance().AddItemCountCash(csCashItemInfoManager.CashStateType.CashStateType_GOLD, (BigInteger)num2);
			}
			else if (@string == "Gem")
			{
				csCashItemInfoManager.GetInstance().AddItemCountCash(csCashItemInfoManager.CashStateType.CashStateType_GEMFREE, (BigInteger)3);
			}
			else if (@string == "Honor")
			{
				// The Honor amount is drawn with UnityEngine.Random.Range for ints, which includes
				// 100 and excludes 500.
				int num3 = Random.Range(100, 500);
				csCashItemInfoManager.GetInstance().AddItemCountCash(csCashItemInfoManager.CashStateType.CashStateType_HONOR, (BigInteger)num3);
			}
			else if (@string == "Equip")
			{
				string grade = "EPIC";
				// When the receive check passes, one item is drawn with the grade bounds both set
				// to EPIC and all probability weight on the third entry.
				if (!csEquipItemManager.IsEnableReceiveItem(1))
				{
					string[] probabilitys = new string[4]
					{
						"0",
						"0",
						"100",
						"0"
					};
					csEquipItemManager.GetRandomEquipItem("All", grade, grade, probabilitys, false, string.Empty);
				}
				else
				{
					// The item could not be received, so the count goes back down and the method
					// returns early, skipping the success popup and the currency refresh.
					num--;
					csPlayerSecure.GetInstance().SetString("Ad_Item_Count_" + mItemIndex, num.ToString());
					csPopupController.GetPopupController().ShowSystemPopup("Text1023");
					RefreshListItem(mType, mItemIndex);
					return;
				}
			}
			else if (@string == "Stat")
			{
				Debug.Log("StatBook");
				// A true result from the receiver check sends the stat reward by local mail
				// instead of adding it directly.
				if (!csEquipItemManager.IsEnableCashReceiverItem(csCashItemInfoManager.CashStateType.CashStateType_STAT_S))
				{
					csCashItemInfoManager.GetInstance().AddItemCountCash(csCashItemInfoManager.CashStateType.CashStateType_STAT_S, (BigInteger)1);
				}
				else
				{
					Dictionary<string, string> dictionary = new Dictionary<string, string>();
					dictionary.Add("Key", "Stat_S");
					dictionary.Add("Type", "Stat_S");
					dictionary.Add("Count", "1");
					csMailController.GetMailController().SendLocalMail(null, dictionary, "Text1134", "Text1098", "ShopItemList");
				}
			}
			else if (@string == "Key")
			{
				csCashItemInfoManager.GetInstance().AddItemCountCash(csCashItemInfoManager.CashStateType.CashStateType_BOXKEY, (BigInteger)20);
			}
			// Every ad reward that got this far ends with the same success popup, a row refresh
			// that shows the new count, and a currency refresh.
			mController.mPopupController.ShowSystemPopup("Text1348");
			RefreshListItem(mType, mItemIndex);
			mController.RefreshCash();
		}
		else if (_tag == "AutoBuy")
		{
			// The price text must parse as an integer, which RefreshListItem ensures for levels
			// below 10.
			int num4 = int.Parse(mInGamePrice.text);
			BigInteger zero = (BigInteger)0;
			string name = mIcon.sprite.name;
			csCashItemInfoManager.CashStateType cashStateType = csCashItemInfoManager.CashStateType.CashStateType_GOLD;
			// The currency is recovered from the icon sprite name. A name that matches none of
			// these leaves the balance at 0, with gold as the type, so the purchase fails with the
			// gold message.
			if (name == "Ui_Icon_Coin1")
			{
				cashStateType = csCashItemInfoManager.CashStateType.CashStateType_GOLD;
				zero = csCashItemInfoManager.GetInstance().GetItemCountCash(cashStateType, false);
			}
			else if (name == "Ui_Icon_Honor")
			{
				cashStateType = csCashItemInfoManager.CashStateType.CashStateType_HONOR;
				zero = csCashItemInfoManager.GetInstance().GetItemCountCash(cashStateType, false);
			}
			else if (name == "Ui_Icon_Diaruby")
			{
				cashStateType = csCashItemInfoManager.CashStateType.CashStateType_GEM;
				zero = csCashItemInfoManager.GetInstance().GetItemCountCash(cashStateType, true);
			}
			// On success the speed level rises by one before the charge, and the refresh then
			// shows the next level's price.
			if (zero >= (BigInteger)num4)
			{
				csLabManager.AddAutoSpd((BigInteger)1);
				csCashItemInfoManager.GetInstance().SubItemCountCash(cashStateType, (BigInteger)num4, true);
				RefreshListItem(mType, mItemIndex);
				mController.RefreshCash();
			}
			else if (cashStateType == csCashItemInfoManager.CashStateType.CashStateType_GEM)
			{
				csPopupController.GetPopupController().ShowSystemPopup("Text999");
			}
			else if (cashStateType == csCashItemInfoManager.CashStateType.CashStateType_GOLD)
			{
				csPopupController.GetPopupController().ShowSystemPopup("Text689");
			}
			else if (cashStateType == csCashItemInfoManager.CashStateType.CashStateType_HONOR)
			{
				csPopupController.GetPopupController().ShowSystemPopup("Text976");
			}
		}
		else if (_tag == "Equip")
		{
			// The buy state is checked again, because the slot may have been bought since the
			// popup opened; only a "Y" slot has a numeric price text to parse.
			string string2 = csPlayerSecure.GetInstance().GetString("Shop_Equip_Buy_State_" + mItemIndex);
			if (string2 == "Y")
			{
				if (mItemKey == "Spell_20")
				{
					// Spell_20 is granted as a counted cash item rather than as equipment, so it
					// uses its own receiver check.
					if (!csEquipItemManager.IsEnableCashReceiverItem(csCashItemInfoManager.CashStateType.CashStateType_SPELL_20))
					{
						int num5 = int.Parse(mInGamePrice.text);
						BigInteger zero2 = (BigInteger)0;
						string name2 = mIcon.sprite.name;
						csCashItemInfoManager.CashStateType cashStateType2 = csCashItemInfoManager.CashStateType.CashStateType_GOLD;
						if (name2 == "Ui_Icon_Coin1")
						{
							cashStateType2 = csCashItemInfoManager.CashStateType.CashStateType_GOLD;
						}
						else if (name2 == "Ui_Icon_Honor")
						{
							cashStateType2 = csCashItemInfoManager.CashStateType.CashStateType_HONOR;
						}
						else if (name2 == "Ui_Icon_Diaruby")
						{
							cashStateType2 = csCashItemInfoManager.CashStateType.CashStateType_GEM;
						}
						// Unlike the AutoBuy branch, every currency here is read with the true
						// flag.
						zero2 = csCashItemInfoManager.GetInstance().GetItemCountCash(cashStateType2, true);
						if (zero2 >= (BigInteger)num5)
						{
							csCashItemInfoManager.GetInstance().SubItemCountCash(cashStateType2, (BigInteger)num5, true);
							// Marking the slot "N" before the refresh makes the row show the sold
							// state and blocks a repeat purchase.
							csPlayerSecure.GetInstance().SetString("Shop_Equip_Buy_State_" + mItemIndex, "N");
							csCashItemInfoManager.GetInstance().AddItemCountCash(csCashItemInfoManager.CashStateType.CashStateType_SPELL_20, (BigInteger)1);
							csPopupController.GetPopupController().ShowSystemPopup("Text1024");
							RefreshListItem(mType, mItemIndex);
							mController.RefreshCash();
						}
						else if (cashStateType2 == csCashItemInfoManager.CashStateType.CashStateType_GEM)
						{
							csPopupController.GetPopupController().ShowSystemPopup("Text999");
						}
						else if (cashStateType2 == csCashItemInfoManager.CashStateType.CashStateType_GOLD)
						{
							csPopupController.GetPopupController().ShowSystemPopup("Text689");
						}
						else if (cashStateType2 == csCashItemInfoManager.CashStateType.CashStateType_HONOR)
						{
							csPopupController.GetPopupController().ShowSystemPopup("Text976");
						}
					}
					else
					{
						csPopupController.GetPopupController().ShowSystemPopup("Text1023");
					}
				}
				else if (!csEquipItemManager.IsEnableReceiveItem(1))
				{
					int num6 = int.Parse(mInGamePrice.text);
					BigInteger zero3 = (BigInteger)0;
					string name3 = mIcon.sprite.name;
					csCashItemInfoManager.CashStateType cashStateType3 = csCashItemInfoManager.CashStateType.CashStateType_GOLD;
					if (name3 == "Ui_Icon_Coin1")
					{
						cashStateType3 = csCashItemInfoManager.CashStateType.CashStateType_GOLD;
					}
					else if (name3 == "Ui_Icon_Honor")
					{
						cashStateType3 = csCashItemInfoManager.CashStateType.CashStateType_HONOR;
					}
					else if (name3 == "Ui_Icon_Diaruby")
					{
						cashStateType3 = csCashItemInfoManager.CashStateType.CashStateType_GEM;
					}
					zero3 = csCashItemInfoManager.GetInstance().GetItemCountCash(cashStateType3, true);
					if (zero3 >= (BigInteger)num6)
					{
						csCashItemInfoManager.GetInstance().SubItemCountCash(cashStateType3, (BigInteger)num6, true);
						csPlayerSecure.GetInstance().SetString("Shop_Equip_Buy_State_" + mItemIndex, "N");
						csEquipItemManager.SelectItemAdd(mItemKey, mItemGrade, 1);
						csPopupController.GetPopupController().ShowSystemPopup("Text1024");
						RefreshListItem(mType, mItemIndex);
						mController.RefreshCash();
					}
					else if (cashStateType3 == csCashItemInfoManager.CashStateType.CashStateType_GEM)
					{
						csPopupController.GetPopupController().ShowSystemPopup("Text999");
					}
					else if (cashStateType3 == csCashItemInfoManager.CashStateType.CashStateType_GOLD)
					{
						csPopupController.GetPopupController().ShowSystemPopup("Text689");
					}
					else if (cashStateType3 == csCashItemInfoManager.CashStateType.CashStateType_HONOR)
					{
						csPopupController.GetPopupController().ShowSystemPopup("Text976");
					}
				}
				else
				{
					csPopupController.GetPopupController().ShowSystemPopup("Text1023");
				}
			}
			else
			{
				csPopupController.GetPopupController().ShowSystemPopup("Text1029");
			}
		}
		else if (_tag == "GoldBuy")
		{
			// The GoldBuy exchange is fixed: 60 gems for 8000 gold, independent of the row's
			// displayed texts.
			BigInteger itemCountCash = csCashItemInfoManager.GetInstance().GetItemCountCash(csCashItemInfoManager.CashStateType.CashStateType_GEM, true);
			if (itemCountCash >= (BigInteger)60)
			{
				csCashItemInfoManager.GetInstance().SubItemCountCash(csCashItemInfoManager.CashStateType.CashStateType_GEM, (BigInteger)60, true);
				csCashItemInfoManager.GetInstance().AddItemCountCash(csCashItemInfoManager.CashStateType.CashStateType_GOLD, (BigInteger)8000);
				mController.RefreshCash();
			}
			else
			{
				mController.mPopupController.ShowSystemPopup("Text999");
			}
		}
		else if (_tag == "KeyBuy")
		{
			// The KeyBuy exchange is fixed: 15000 Honor for 500 box keys.
			BigInteger itemCountCash2 = csCashItemInfoManager.GetInstance().GetItemCountCash(csCashItemInfoManager.CashStateType.CashStateType_HONOR, false);
			if (itemCountCash2 >= (BigInteger)15000)
			{
				csCashItemInfoManager.GetInstance().SubItemCountCash(csCashItemInfoManager.CashStateType.CashStateType_HONOR, (BigInteger)15000, true);
				csCashItemInfoManager.GetInstance().AddItemCountCash(csCashItemInfoManager.CashStateType.CashStateType_BOXKEY, (BigInteger)500);
				mController.RefreshCash();
			}
			else
			{
				mController.mPopupController.ShowSystemPopup("Text976");
			}
		}
		else if (_tag == "Pvp")
		{
			// The Pvp balance is compared as an int against the price parsed from the row's own
			// text.
			int itemCountCashInt = csCashItemInfoManager.GetInstance().GetItemCountCashInt(csCashItemInfoManager.CashStateType.CashStateType_PVPPOINT);
			int num7 = int.Parse(mInGamePrice.text);
			if (itemCountCashInt >= num7)
			{
				csCashItemInfoManager.GetInstance().SubItemCountCash(csCashItemInfoManager.CashStateType.CashStateType_PVPPOINT, (BigInteger)num7, true);
				// The rewards per index must match the labels set in RefreshListItem's Pvp branch:
				// for example, index 0 gives 150 Honor and index 6 gives 30 upgrade stones.
				if (mItemIndex == 0)
				{
					csCashItemInfoManager.GetInstance().AddItemCountCash(csCashItemInfoManager.CashStateType.CashStateType_HONOR, (BigInteger)150);
				}
				else if (mItemIndex == 1)
				{
					csCashItemInfoManager.GetInstance().AddItemCountCash(csCashItemInfoManager.CashStateType.CashStateType_HONOR, (BigInteger)1500);
				}
				else if (mItemIndex == 2)
				{
					csCashItemInfoManager.GetInstance().AddItemCountCash(csCashItemInfoManager.CashStateType.CashStateType_BOXKEY, (BigInteger)5);
				}
				else if (mItemIndex == 3)
				{
					csCashItemInfoManager.GetInstance().AddItemCountCash(csCashItemInfoManager.CashStateType.CashStateType_BOXKEY, (BigInteger)30);
				}
				else if (mItemIndex == 4)
				{
					csCashItemInfoManager.GetInstance().AddItemCountCash(csCashItemInfoManager.CashStateType.CashStateType_SKILL_S, (BigInteger)1);
				}
				else if (mItemIndex == 5)
				{
					csCashItemInfoManager.GetInstance().AddItemCountCash(csCashItemInfoManager.CashStateType.CashStateType_SPELL_20, (BigInteger)1);
				}
				else if (mItemIndex == 6)
				{
					csCashItemInfoManager.GetInstance().AddItemCountCash(csCashItemInfoManager.CashStateType.CashStateType_SUPERSTONE, (BigInteger)30);
				}
				// The purchase counter is increased only after payment and reward, and an empty
				// counter is treated as zero as in the other Pvp reads.
				string empty = csPlayerSecure.GetInstance().GetString("PvpShop_Item_Buy_Count_" + mItemIndex);
				if (empty == string.Empty)
				{
					empty = "0";
				}
				int num8 = int.Parse(empty);
				num8++;
				csPlayerSecure.GetInstance().SetString("PvpShop_Item_Buy_Count_" + mItemIndex, num8.ToString());
				csPopupController.GetPopupController().ShowSystemPopup("Text1677");
				RefreshListItem(mType, mItemIndex);
			}
			else
			{
				mController.mPopupController.ShowSystemPopup("Text1676");
			}
			// The currency display is refreshed whether or not the purchase went through.
			mController.RefreshCash();
		}
	}

	/// <summary>
	/// Opens the detail popup only for equipment rows holding a table key; Spell_20 rows and every
	/// other type do nothing and play no sound.
	/// </summary>
	public void ButtonActionItemInfo()
	{
		if (mType == "Equip" && mItemKey != "Spell_20")
		{
			mItemInfoPopup.ShowEquipInfo(mItemKey);
			csBGMManager.PlayEffect("Sound_Button00");
		}
	}
}
