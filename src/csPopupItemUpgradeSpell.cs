/*
 * Lets the player choose a spell for an item upgrade and shows a count for each slot. Only slot 0
 * reads a real count, from SPELL_20. Slots 1 and 2 are fixed at 0 and rejected with their own
 * message before any count is checked. Choosing slot 0 with a positive count passes the index to
 * mItemInfoCom.SelectSpell and closes the popup.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class csPopupItemUpgradeSpell : MonoBehaviour
{
	public csPopupInventoryInfo mItemInfoCom;
	public List<Text> mSpellCountText = new List<Text>();

	private List<int> mSpellCount = new List<int>();

	public void ShowUpgradeSpell()
	{
		this.gameObject.SetActive(true);

		mSpellCount.Clear();

		mSpellCount.Add(csCashItemInfoManager.GetInstance().GetItemCountCashInt(csCashItemInfoManager.CashStateType.CashStateType_SPELL_20));
		mSpellCount.Add(0);
		mSpellCount.Add(0);

		for(int i=0;i<mSpellCount.Count;i++)
		{
			mSpellCountText[i].text = mSpellCount[i].ToString();
		}

	}

	public void ButtonActionSelectSpell(int _index)
	{

        if (_index == 1 || _index == 2)
        {
            csPopupController.GetPopupController().ShowSystemPopup("Text1438");
            return;
        }

		if(mSpellCount[_index] > 0)
		{
			mItemInfoCom.SelectSpell (_index);
            ButtonActionClose();
		}
		else
		{
			csPopupController.GetPopupController().ShowSystemPopup("Text1437");
		}
	}

	public void ButtonActionClose()
	{
		this.gameObject.SetActive(false);
	}
}
