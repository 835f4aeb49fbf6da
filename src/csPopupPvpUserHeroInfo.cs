/*
 * Edits the six-slot PvP party stored as team 20, with a grade-sorted scroll list of heroes and
 * six party slots. csPopupPvpUserHeroList rows read mPartyKeyList and mListOpenIndex. Each list
 * cell reads mPartyBattleKey, where an empty string marks a free slot, to mark heroes already in
 * battle. Adding and removing go through csHeroInfoManager first, then update the local slots,
 * reload the scroll view and redraw the slots. Closing commits the party only when all six slots
 * are filled.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using OneP.InfinityScrollView;

public class csPopupPvpUserHeroInfo : MonoBehaviour
{
	public csPopupPvpController mController;

	public InfinityScrollView mScrollView;
	public GameObject mSortOrderArrow;
	public List<Image> mTapImage = new List<Image>();

	public List<GameObject> mPartyListObj = new List<GameObject>();
	public List<Image> mGradeList = new List<Image>();
	public List<Image> mPartyHeroImage = new List<Image>();
	public List<Image> mPartyHeroExpGauge = new List<Image>();
	public List<Text> mPartyHeroLevel = new List<Text>();

	private List<string> mMainHeroKey = new List<string>();
	private int mMainSelectIndex;

	public int mListOpenIndex;

	/// <summary>
	/// Team number passed to csHeroInfoManager when adding or removing; RefresPopup loads the slots
	/// from the same number 20.
	/// </summary>
	private int mSelectTeamIndex = 20;

	public List<string> mPartyKeyList = new List<string>();
	public List<string> mPartyBattleKey = new List<string>(){string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty};
	private string mSelectKey = string.Empty;

	public void ShowUserPvpHeroInfo()
	{
		gameObject.SetActive(true);		
		RefresPopup ();
	}

	public void ButtonActionSortType(string _type)
	{
		csBGMManager.PlayEffect("Sound_Button00");
		// Tab 0 is lit for any type other than Sword, Bow or Staff. The lit tab gets full alpha
		// and the rest get 0.5.
		int tIndex = 0;
		if(_type == "Sword")
			tIndex = 1;
		else if(_type == "Bow")
			tIndex = 2;
		else if(_type == "Staff")
			tIndex = 3;

		for(int i=0; i<mTapImage.Count; i++)
		{
			if(i == tIndex)
				mTapImage[i].color = new Color(1f, 1f, 1f, 1f);
			else
				mTapImage[i].color = new Color(1f, 1f, 1f, 0.5f);
		}
			
		mPartyKeyList = csHeroInfoManager.GetEnableHeroKeyList(true, _type);
		mPartyKeyList.AddRange(csHeroInfoManager.GetEnableHeroKeyList(false, _type));

		// Main heroes are added first, but sorting regroups by grade, so they stay ahead only
		// within their own grade.
		SortHeroKey ();
		mScrollView.Setup (mListOpenIndex);
		mScrollView.PumbaAllReload ();
	}

	public void ButtonActionSortOrder()
	{
		csBGMManager.PlayEffect("Sound_Button00");
		// Reversing flips the current order, so EX first becomes NORMAL first; the arrow's y scale
		// is mirrored to match.
		mPartyKeyList.Reverse ();
		mScrollView.Setup (mListOpenIndex);
		mScrollView.PumbaAllReload ();		

		Vector3 temp = mSortOrderArrow.transform.localScale;
		temp.y *= -1f;
		mSortOrderArrow.transform.localScale = temp;
	}

	public void RefresPopup()
	{
		//我的英雄部分
		mMainHeroKey = csHeroInfoManager.GetEnableHeroKeyList(true, string.Empty);
		string tHeroKey = csHeroInfoManager.GetSelectedMainHeroKey();

		// If the selected key is not in the list, mMainSelectIndex keeps its earlier value.
		for(int i=0; i<mMainHeroKey.Count; i++)
		{
			if(tHeroKey == mMainHeroKey[i])
			{
				mMainSelectIndex = i;
			}
		}

		//下面英雄部分
		mPartyKeyList = new List<string>(mMainHeroKey);
		mPartyKeyList.AddRange (csHeroInfoManager.GetEnableHeroKeyList(false, string.Empty));

		mPartyBattleKey = csHeroInfoManager.GetKeyFromBattleHeroKey(20);
		SortHeroKey ();
		// Only rows with an index below 13 are filled by the list rows, so at most 13 × 6 = 78
		// heroes are shown.
		mListOpenIndex = 13;

		mScrollView.Setup (mListOpenIndex);
		mScrollView.PumbaAllReload ();

		PartyRefresh ();
	}

	public void ButtonActionClose()
	{
		if(!mPartyBattleKey.Contains(string.Empty))
		{
			mController.SettingUserHeroInfo(mPartyBattleKey,true,true);
		}
		else
		{
			mController.mPopupController.ShowSystemPopup("Text1673");
		}
	}

	public void CLOSEOBJECT()
	{
		gameObject.SetActive (false);
	}

	public void ButtonActionSelectPartyIndex(int _index)
	{
		csBGMManager.PlayEffect("Sound_Button00");
		// Tapping an empty slot does nothing. A filled slot is cleared in the manager and locally,
		// and the reload removes that hero's in-battle mark.
		if (mPartyBattleKey [_index] != string.Empty) {
			csHeroInfoManager.RemovePartyHeroSlot (mSelectTeamIndex, _index);
			mPartyBattleKey [_index] = string.Empty;
			mScrollView.PumbaAllReload ();
			PartyRefresh ();
		}
	}

	public void SetPartyHero(string _key)
	{
		// The manager returns the slot index on success. -20 and -30 each show their own message,
		// and any other negative value is ignored.
		int tIndex = csHeroInfoManager.SetKeyPartyHeroSlot (mSelectTeamIndex, _key, true);

		if (tIndex > -1) {
			mPartyBattleKey [tIndex] = _key;
			mScrollView.PumbaAllReload ();
			PartyRefresh ();
		} else if(tIndex == -20) {
            mController.mPopupController.ShowSystemPopup("Text1674");
		} else if(tIndex == -30){
            mController.mPopupController.ShowSystemPopup("Text1675");
		}
	}

	private void PartyRefresh()
	{
		// Assumes mPartyBattleKey and every slot UI list hold at least six entries.
		for(int i=0; i<6; i++)
		{
			string tHeroKey = mPartyBattleKey[i];

			if(tHeroKey != string.Empty)
			{
				Dictionary<string,string> dicInfo = csHeroInfoManager.GetHeroInfo(tHeroKey);
				mPartyListObj[i].SetActive(true);
				mGradeList[i].sprite = csSpriteRESManager.GetInstance().GetSprite(
					csStringUtill.GradeConverterIcon(csTableManager.GetInstance().GetTableDataValue(csTableManager.TABLEKEY.TABLEKEY_Hero, tHeroKey, "grade")));
				mPartyHeroImage[i].sprite = csSpriteRESManager.GetInstance().GetSprite(
					csStringUtill.GradeConverterIcon(csTableManager.GetInstance().GetTableDataValue(csTableManager.TABLEKEY.TABLEKEY_Hero, tHeroKey, "icon")));
				
				int _MaxExp = int.Parse(csHeroInfoManager.GetHeroInfoValue(tHeroKey, "LEV"));
				mPartyHeroLevel[i].text = "LV." + dicInfo["LEV"].ToString() + "<color=#FFFFFFFF>(" + dicInfo["ReinforceLEV"].ToString() + ")</color>";
			}
			else
			{
				mPartyListObj[i].SetActive(false);
			}
		}
	}

	/// <summary>
	/// Buckets keys by table grade and joins them in the order EX, LEGEND, EPIC, RARE, NORMAL,
	/// keeping list order within each bucket. A key whose grade is none of these is left out of
	/// mPartyKeyList.
	/// </summary>
	private void SortHeroKey()
	{
		List<string> tList = new List<string> ();
		List<string> ex_list = new List<string> ();
		List<string> lg_list = new List<string> ();
		List<string> ep_list = new List<string> ();
		List<string> rr_list = new List<string> ();
		List<string> nn_list = new List<string> ();

		for (int i = 0; i < mPartyKeyList.Count; i++) {
			string tGrade = csTableManager.GetInstance ().GetTableDataValue (csTableManager.TABLEKEY.TABLEKEY_Hero, mPartyKeyList [i], "grade");
			if (tGrade == "NORMAL")
				nn_list.Add (mPartyKeyList [i]);
			else if (tGrade == "RARE")
				rr_list.Add (mPartyKeyList [i]);
			else if (tGrade == "EPIC")
				ep_list.Add (mPartyKeyList [i]);
			else if (tGrade == "LEGEND")
				lg_list.Add (mPartyKeyList [i]);
			else if (tGrade == "EX")
				ex_list.Add (mPartyKeyList [i]);
		}

		for (int i = 0; i < ex_list.Count; i++) {
			tList.Add (ex_list [i]);
		}

		for (int i = 0; i < lg_list.Count; i++) {
			tList.Add (lg_list [i]);
		}

		for (int i = 0; i < ep_list.Count; i++) {
			tList.Add (ep_list [i]);
		}

		for (int i = 0; i < rr_list.Count; i++) {
			tList.Add (rr_list [i]);
		}

		for (int i = 0; i < nn_list.Count; i++) {
			tList.Add (nn_list [i]);
		}



		mPartyKeyList = new List<string> (tList);

	}
}
