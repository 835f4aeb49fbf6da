/*
 * Dungeon selection popup that shows progress labels for the wanted, box dungeon and pvp modes,
 * level-gates their entry buttons and shows currency balances. RefreshList runs each time the
 * object is enabled and again after ShowDungeonSelect stores the popup controller, and it ends by
 * calling RefreshCash. Button styling and the click handlers use the same thresholds on the total
 * main hero level: 3 for wanted, 30 for box and pvp. Because of this, the enabled or disabled look
 * matches what a click does.
 */
using UnityEngine;
using UnityEngine.UI;

public class csPopupDungeonSelect : csPopupBase
{	
	public Text mGoldText;
	public Text mGemText;
	public Text mRubyText;
	public Text mHonorText;
	public Image mBoxButton;
	public Image mPvpButton;
	public Image mWantedButton;
	public Text mWantedButtonText;
	public Text mBoxButtonText;
	public Text mPvpButtonText;
	public Text mWantedCount;
	public Text mBoxCount;
	public Text mPvpWanted;

	void OnEnable ()
	{
		RefreshList();
	}

	public void ShowDungeonSelect (csPopupController _popup)
	{		
		SetPopup(_popup);
		RefreshList();
	}

	void RefreshList ()
	{
		// pvp max wanted point
		int iWanted = csCashItemInfoManager.GetInstance().GetItemCountCashInt(csCashItemInfoManager.CashStateType.CashStateType_PVPWANTED);
		// A stored count of zero is shown as 8000 instead.
		if (iWanted == 0)
		{
			iWanted = 8000;
		}
		mPvpWanted.text = LO.UILabelString("Text1656") + " <color=#FFAD08FF>" + iWanted.ToString() + "</color>";

		// wanted count
		string[] sWanted = csPlayerSecure.GetInstance().GetString("Wanted_Clear_Index").Split('_');
		// The count is the number of '_'-separated parts minus one. For example, "_1_2_3" splits
		// into four parts and shows 3 / 50, and an empty string yields one part and shows 0.
		mWantedCount.text = LO.UILabelString("Text1467") + " : <color=#FFAF06FF>" + (sWanted.Length - 1).ToString() + "</color> / 50";
		// box count
		int lv =  csHeroInfoManager.GetTotalMainHeroLev();

		if (lv >= 30)
		{
			// Counting starts at 1 and grows for each consecutive BoxDungeon_Clear_i flag equal to
			// "Y", stopping at the first other value. Clears on floors 1 to 3 give 4 / 10, and all
			// ten clears give 11, which is clamped to 10.
			int iBoxCount = 1;
			for (int i = 1; i <= 10; i++)
			{
				string sClear = csPlayerSecure.GetInstance().GetString("BoxDungeon_Clear_" + i.ToString());
				if (sClear == "Y")
				{
					iBoxCount++; 
				}
				else
				{
					break;
				}
			}
			if (iBoxCount > 10)
			{
				iBoxCount = 10;
			}
			mBoxCount.text = LO.UILabelString("Text1467") + " : <color=#FFAF06FF>" + iBoxCount.ToString() + "</color> / 10";		
			mBoxButton.sprite = csSpriteRESManager.GetInstance().GetSprite("Ui_Button_10");
			mPvpButton.sprite = csSpriteRESManager.GetInstance().GetSprite("Ui_Button_10");
			mBoxButtonText.text = LO.UILabelString("Text803");
			mPvpButtonText.text = LO.UILabelString("Text803");
		}
		else
		{
			// Below level 30 the label shows the requirement with [VALUE] replaced by 30, and both
			// the box and pvp buttons switch to the locked sprite and Text804.
			mBoxCount.text = LO.UILabelString("Text1468").Replace("[VALUE]", "30");
			mBoxButton.sprite = csSpriteRESManager.GetInstance().GetSprite("Ui_Button_14");
			mPvpButton.sprite = csSpriteRESManager.GetInstance().GetSprite("Ui_Button_14");
			mBoxButtonText.text = LO.UILabelString("Text804");
			mPvpButtonText.text = LO.UILabelString("Text804");
		}

		if (lv >= 3)
		{
			mWantedButtonText.text = LO.UILabelString("Text803");
			mWantedButton.sprite = csSpriteRESManager.GetInstance().GetSprite("Ui_Button_10");
		}
		else
		{
			mWantedButtonText.text = LO.UILabelString("Text804");
			mWantedButton.sprite = csSpriteRESManager.GetInstance().GetSprite("Ui_Button_14");
		}

		RefreshCash();
	}

	public void ButtonActionSelectDungeon (string _type)
	{
		if (_type == "Wanted")
		{
			int lv = csHeroInfoManager.GetTotalMainHeroLev();
			if (lv >= 3)
			{
				// Wanted and box close this popup before opening the next one; the pvp branch
				// opens without closing.
				ButtonActionClose(false);
				mPopupController.ShowWantedPopup();
			}
			else
			{
				mPopupController.ShowSystemPopup(LO.UILabelString("Text966").Replace("[VALUE]", "3"));
			}
		}
		else if (_type == "Box")
		{
			int lv = csHeroInfoManager.GetTotalMainHeroLev();
			if (lv >= 30)
			{
				ButtonActionClose(false);
				mPopupController.ShowBoxDungeonPopup();
			}
			else
			{
				mPopupController.ShowSystemPopup(LO.UILabelString("Text966").Replace("[VALUE]", "30"));
			}
		}
		else if (_type == "Pvp")
		{
			int lv = csHeroInfoManager.GetTotalMainHeroLev();
			if (lv >= 30)
			{
				// Pvp also requires PvpPlayState to be true; otherwise Text1725 is shown.
				if (csHeroInfoManager.PvpPlayState())
				{
					mPopupController.ShowPvp();					
				}
				else
				{
					mPopupController.ShowSystemPopup("Text1725");
				}
			}
			else
			{
				mPopupController.ShowSystemPopup(LO.UILabelString("Text966").Replace("[VALUE]", "30"));
			}
		}
		
	}
	public void RefreshCash ()
	{
		mGoldText.text = csCashItemInfoManager.GetInstance().GetItemCountCash(csCashItemInfoManager.CashStateType.CashStateType_GOLD, false).ToString();
		BigInteger value = csCashItemInfoManager.GetInstance().GetItemCountCash(csCashItemInfoManager.CashStateType.CashStateType_GEM, false);
		BigInteger free = csCashItemInfoManager.GetInstance().GetItemCountCash(csCashItemInfoManager.CashStateType.CashStateType_GEMFREE, false);			
		// The ruby cap comes from a lab item value parsed as an int, which throws if the value is
		// not an integer. Rubies are shown as free/cap.
		int nMax = int.Parse(csLabManager.GetLabItemValue("lab_item_10"));
		mGemText.text = value.ToString();
		mRubyText.text = free.ToString() + "<color=#FFFFFFFF>/" + nMax.ToString() + "</color>";
		mHonorText.text = csCashItemInfoManager.GetInstance().GetItemCountCash(csCashItemInfoManager.CashStateType.CashStateType_HONOR, false).ToString();
	}

	public void ButtonActionShop (string _type)
	{
		// Gold and Gem open shop tab 2, and Honor and Ruby open tab 0. Any other type does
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
