/*
 * Shows the achievement popup. Each row reads its table entry "achievement_2_NN" and draws the
 * title, progress, reward count and claim-button sprite, then the currency bar is redrawn. A claim
 * checks progress and triples the reward when the triple state is "Y". Free gems are added only if
 * the total stays within the cap from lab_item_10; a successful claim resets that achievement and
 * redraws the popup. The stored triple state decides whether the triple button and panel appear.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class csPopupAchieveController : csPopupBase 
{
	public Text mGoldText;
	public Text mGemText;
	public Text mHonorText;
	public Text mRubyText;

	public GameObject mTripleButton;
	public GameObject mTripleObj;
	public Text mTriplePriceText;

	public List<Text> mTitle = new List<Text>();
	public List<Text> mCount = new List<Text>();
	public List<Image> mCountGauge = new List<Image>();
	public List<Image> mRewardImage = new List<Image>();
	public List<Text> mRewardCount = new List<Text>();

	public List<Image> mGetButton = new List<Image>();


	public void ShowAchievePopup(csPopupController _popup)
	{
		SetPopup (_popup);
		RefreshList ();

	}

	public void RefreshList()
	{
		//업적 팝업창이 켜졌을때 New 표시 갱신
		csPlayerSecure.GetInstance().SetString("AchieveNewIconState","N");


		// Once the stored triple state is "Y" the purchase button is hidden; any other value,
		// including unset, keeps it visible.
		string tTirpleState = csPlayerSecure.GetInstance ().GetString ("Achieve_Triple_State");
		if (tTirpleState == "Y") {
			mTripleButton.SetActive (false);
		} else {
			mTripleButton.SetActive (true);
		}

		for (int i = 0; i < mTitle.Count; i++) {
			// Row i maps to a two-digit table index: i = 0 gives "achievement_2_01" and i = 9
			// gives "achievement_2_10". ButtonActionGetItem expects the same padded form.
			string tTableIndex = "achievement_2_" + (i + 1).ToString ().PadLeft (2, '0');

            Dictionary<string, string> tDic = csTableManager.GetInstance().GetTableDataDic(csTableManager.TABLEKEY.TABLEKEY_Achievement_2, tTableIndex);


			mTitle [i].text = LO.UILabelString (tDic ["name"]);

			int tValue = csAchieveManager.GetAchieveValue (tTableIndex);
			if (i == 0)
			{
				// Only the first row is shown divided by 60, with integer division, so a raw 7230
				// shows as 120. The claim check multiplies the max by 60 instead.
				tValue /= 60;
			}

			int tMaxValue = csAchieveManager.GetAchieveMaxValue (tTableIndex);


			mCount [i].text = tValue.ToString () + " / " + tMaxValue.ToString ();
			float tGauge = (float)tValue / (float)tMaxValue;
			mCountGauge [i].fillAmount = tGauge;			

			mRewardCount [i].text = "x" + tDic ["reward_cnt"];

			if (tValue >= tMaxValue) {
				mGetButton [i].sprite = csSpriteRESManager.GetInstance ().GetSprite ("Ui_Button_10");
			} else {
				mGetButton [i].sprite = csSpriteRESManager.GetInstance ().GetSprite ("Ui_Button_14");
			}
		}

		RefreshCash ();
	}

	private string RewardSpriteConverter(string _type)
	{
		if (_type == "gem") {
			return "Ui_Icon_Diamond";
		}

		return string.Empty;
	}
		
	public void ButtonActionGetItem(string _index)
	{
		csBGMManager.PlayEffect("Sound_Button00");
		string tKey = "achievement_2_" + _index;
		int tValue = csAchieveManager.GetAchieveValue (tKey);
		int tMaxValue = csAchieveManager.GetAchieveMaxValue (tKey);

		// Row "01" keeps its raw value, so the max is scaled up instead: a max of 100 needs a raw
		// value of 6000.
		if (_index == "01")
		{
			tMaxValue *= 60;
		}

		if (tValue >= tMaxValue) {
			int tRewardValue = int.Parse (csTableManager.GetInstance ().GetTableDataValue (csTableManager.TABLEKEY.TABLEKEY_Achievement_2, tKey, "reward_cnt"));

			string tState = csPlayerSecure.GetInstance ().GetString ("Achieve_Triple_State");
			if (tState == "Y") {
				tRewardValue *= 3;
			}

			int tRubyValue = csCashItemInfoManager.GetInstance ().GetItemCountCashInt (csCashItemInfoManager.CashStateType.CashStateType_GEMFREE);
			int tMaxRubyValue = int.Parse (csLabManager.GetLabItemValue ("lab_item_10"));

			// Example: 90 free gems held, reward 10 tripled to 30, cap 100 gives 120 > 100, so the
			// popup shows and nothing is added or reset.
			if (tRubyValue + tRewardValue <= tMaxRubyValue) {
				csCashItemInfoManager.GetInstance ().AddItemCountCash (csCashItemInfoManager.CashStateType.CashStateType_GEMFREE, tRewardValue);
				// The reset comes after the add, so progress is cleared only when gems were
				// granted.
				csAchieveManager.ResetAchieveValue (tKey);
				RefreshList ();			
			} else {
				mPopupController.ShowSystemPopup("Text526");
			}
		} else {
			mPopupController.ShowSystemPopup("Text1102");
		}
	}

	/// <summary>
	/// When the triple is already bought, the panel is forced closed whatever _state asks.
	/// Otherwise _state opens or hides it and the price text is refreshed.
	/// </summary>
	public void ButtonActionTriple(bool _state)
	{
		string tTriple = csPlayerSecure.GetInstance ().GetString ("Achieve_Triple_State");
		if (tTriple != "Y") {
			csBGMManager.PlayEffect("Sound_Button00");
			mTripleObj.SetActive (_state);

			string tPrice = csSolrofenInAppManager.GetInstance ().GetPriceInfo ("salarykeeper_inapp_event_achievement");
			mTriplePriceText.text = tPrice;
		}else {
			mTripleObj.SetActive (false);
		}
	}

	public void ButtonActionTirpleBuy()
	{
		csBGMManager.PlayEffect("Sound_Button00");
		csSolrofenInAppManager.GetInstance().PurchaseItem("salarykeeper_inapp_event_achievement");
		// The panel is hidden right after the purchase call; Achieve_Triple_State is not written
		// here.
		mTripleObj.SetActive (false);
	}

	public void RefreshCash()
	{
		mGoldText.text = csCashItemInfoManager.GetInstance ().GetItemCountCash (csCashItemInfoManager.CashStateType.CashStateType_GOLD, false).ToString();

		BigInteger tGemCount = csCashItemInfoManager.GetInstance ().GetItemCountCash (csCashItemInfoManager.CashStateType.CashStateType_GEM, false);
		BigInteger tRubyCount = csCashItemInfoManager.GetInstance ().GetItemCountCash (csCashItemInfoManager.CashStateType.CashStateType_GEMFREE, false);
		int tMaxRuby = int.Parse(csLabManager.GetLabItemValue ("lab_item_10"));

		mGemText.text = tGemCount.ToString();
		// Free gems show as count/cap, with the "/cap" part wrapped in a white color tag.
		mRubyText.text = tRubyCount.ToString () + "<color=#FFFFFFFF>/" + tMaxRuby.ToString () + "</color>";

		mHonorText.text = csCashItemInfoManager.GetInstance ().GetItemCountCash (csCashItemInfoManager.CashStateType.CashStateType_HONOR, false).ToString();
	}

	public void ButtonActionShop(string _type)
	{
		// Gold and Gem open shop tab 2, Honor and Ruby open tab 0; any other string opens nothing.
		if(_type == "Gold" || _type == "Gem")
			mPopupController.ShowShopPopup(2);
		else if(_type == "Honor" || _type == "Ruby")
			mPopupController.ShowShopPopup(0);
	}
		
}
