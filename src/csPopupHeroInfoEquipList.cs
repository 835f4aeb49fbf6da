/*
 * Handles taps on one hero equipment slot, numbered by the string mIndex, and hands the slot to
 * the controller's EquipItemSetting once it is open. Taps count only while tab panel 1 is shown
 * and mOn is set.
 */
using UnityEngine;
using System.Collections.Generic;

public class csPopupHeroInfoEquipList : csEventListener {

	public csPopupHeroInfoController	mController;
	
	public GameObject 					mNoneObj;

	public string						mIndex	= "0";

	bool								mOn		= true;


	public void EquipItem() 
	{
		if(mController.mTapPopupObj[1].activeSelf && mOn)
		{
			// Slots 1, 3 and 5 check unlock flags 0, 1 and 2. Slots 0, 2 and 4 pass without any
			// flag.
			string _key = "0";
			if(mIndex == "1"){
				_key = "0";
			}
			if(mIndex == "3"){
				_key = "1";
			}
			if(mIndex == "5"){
				_key = "2";
			}

			string _open = csPlayerSecure.GetInstance().GetString(mController.mHeroKey + "_Equip_Slot_Open_"+_key);

			if(_open == "Y" || mIndex == "0" || mIndex == "2" || mIndex == "4")
			{
				if(mIndex == "1")
				{
					string _weaponKey = csPlayerSecure.GetInstance().GetString(mController.mHeroKey+"_ITEM_SLOT_1");
					if(_weaponKey == string.Empty){
						mController.EquipItemSetting(mIndex);
					}else{
						// When the weapon slot is already filled, a confirmation is shown first;
						// its "WeaponEquip" tag comes back to Listener.
						mController.mPopupController.ShowNoticePopup("Text683","Text684",this,"WeaponEquip",string.Empty,false);
					}
				}
				else
				{
					mController.EquipItemSetting(mIndex);
				}
			}else{
				mController.mPopupController.ShowSystemPopup("Text690");
			}
		}
		
	}

	public override void Listener (string _tag, Dictionary<string, string> _info = null)
	{
		if(_tag == "WeaponEquip"){
			mController.EquipItemSetting(mIndex);
		}
	}

	public void DragOn()
	{
		if(mController.mTapPopupObj[1].activeSelf)
		{
			mOn 			= true;
			if(IsInvoking("DragOff")){
				CancelInvoke("DragOff");
			}
			Invoke("DragOff",0.5f);
		}
	}

	void DragOff()
	{
		mOn	= false;
	}

}
