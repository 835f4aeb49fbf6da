/*
 * Shows the gold collected in a dungeon run against a capped maximum. On confirm it banks 80
 * percent of that gold, then counts the display down in steps every 0.05 seconds until the
 * collected figure reaches zero and the popup closes. ButtonActionGetGold credits the real balance
 * at once; GetGoldEff only animates the two texts from values captured in ShowGetGoldPopup.
 * IsInvoking checks keep a second confirm or a close from acting while a step is scheduled.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class csPopupImmediatelyGetGold : MonoBehaviour {

	public Image mBg;
	public csPopupDungeonInventory mInventoryCom;
	public Text mGetGoldText;
	public Text mCurrentGoldText;

 	/// <summary>
 	/// Collected figure shown left of the slash; the count-down lowers it to zero.
 	/// </summary>
 	private int mGetGold;
	/// <summary>
	/// Remaining 80 percent share whose steps are added to the displayed balance.
	/// </summary>
	private int mRealGetGold;

	private string mMaxGold = "0";

	private int mCurrentGold;

	public void ShowGetGoldPopup()
	{
		this.gameObject.SetActive(true);
		if (mInventoryCom != null) {
			mInventoryCom.ItemListEffSetting (false);
		}

		Dictionary<string, string> mapInfo = csStageController.GetSelectMap ();
		
		string type = mapInfo ["TYPE"];
		string stageKey = mapInfo ["STAGE"];

		mBg.sprite = csSpriteRESManager.GetInstance ().GetSprite ("Ui_Blur_Map" + type);

		string goldMax = csLabManager.GetLabItemValue ("lab_item_15");

		int gM = int.Parse (goldMax);
		// The destiny percent is scaled by 0.01 and raises the lab cap only when positive, e.g.
		// "20" adds about a fifth.
		double pM = double.Parse (csDestinyManager.GetDestinyValue ("gold_max_per")) * 0.01f;
		if(pM > 0)
		{
			gM += (int)(gM * pM);	
		}

		mMaxGold = gM.ToString();
		
		mGetGoldText.text = csStageController.mGetGold + "/" + mMaxGold;
		mGetGold = csStageController.mGetGold;
		// Truncated to an int, e.g. 123 collected gives 98.
		mRealGetGold = (int)(mGetGold * 0.8f);

		mCurrentGold = csCashItemInfoManager.GetInstance().GetItemCountCashInt( csCashItemInfoManager.CashStateType.CashStateType_GOLD);
		mCurrentGoldText.text = mCurrentGold.ToString();
	}

	public void ButtonActionGetGold()
	{
		// Blocks a second credit while the count-down is still scheduled.
		if(this.IsInvoking("GetGoldEff") == false)
		{
			// The credit comes from the "Dungeon_Get_Gold" item count, truncated to 80 percent.
			// That count and the stage's collected gold are both reset to zero afterwards.
			int currentGold = csCashItemInfoManager.GetInstance().GetItemCountInt("Dungeon_Get_Gold");
			currentGold = (int)(currentGold * 0.8f);
			csCashItemInfoManager.GetInstance().AddItemCountCash( csCashItemInfoManager.CashStateType.CashStateType_GOLD, currentGold);
			csCashItemInfoManager.GetInstance().SetItemCount("Dungeon_Get_Gold", 0);
			csStageController.mGetGold = 0;
			mInventoryCom.GoldRefresh();
			GetGoldEff ();
		}
	}

	private void GetGoldEff()
	{
		// Step is 10 percent once that reaches 100; otherwise it is the largest of 100, 50, 30, 10
		// or 1 below the remaining amount. With 500 left the steps run 100 four times, then 50,
		// 30, 10 and single units. A step never exceeds what remains, so the figure ends at
		// exactly 0.
		int index = (int)(mGetGold * 0.1f);

		if(index < 100)
		{
			if(mGetGold > 100)
			{
				index = 100;
			}
			else if(mGetGold > 50)
			{
				index = 50;
			}
			else if(mGetGold > 30)
			{
				index = 30;
			}
			else if(mGetGold > 10)
			{
				index = 10;
			}
			else if(mGetGold >= 1)
			{
				index = 1;
			}
		}
		
		mGetGold -= index;
		
		// The same step rule applies to the 80 percent share, and that step is what the displayed
		// balance grows by.
		index = (int)(mRealGetGold * 0.1f);

		if(index < 100)
		{
			if(mRealGetGold > 100)
			{
				index = 100;
			}
			else if(mRealGetGold > 50)
			{
				index = 50;
			}
			else if(mRealGetGold > 30)
			{
				index = 30;
			}
			else if(mRealGetGold > 10)
			{
				index = 10;
			}
			else if(mRealGetGold >= 1)
			{
				index = 1;
			}
		}

		mRealGetGold -= index;
		mCurrentGold += index;
		
		mGetGoldText.text = mGetGold + "/" + mMaxGold;
		mCurrentGoldText.text = mCurrentGold.ToString();

		if(mGetGold > 0)
		{
			this.Invoke("GetGoldEff" , 0.05f);
		}
		else
		{
			// By now the scheduled call has already fired, so IsInvoking is false and the close
			// goes through.
			this.ButtonActionClose();
		}
	}

	public void ButtonActionClose()
	{
		// Closing is ignored while a count-down step is scheduled.
		if(this.IsInvoking("GetGoldEff") == false)
		{
			if (mInventoryCom != null) {
				mInventoryCom.ItemListEffSetting (true);
			}
			
			// The text is replaced with the stored gold balance, so the animated figure never
			// remains as the final value.
			mCurrentGoldText.text = csCashItemInfoManager.GetInstance().GetItemCountCashInt( csCashItemInfoManager.CashStateType.CashStateType_GOLD).ToString();
			mInventoryCom.GoldRefresh();
			this.gameObject.SetActive(false);
		}
	}
}
