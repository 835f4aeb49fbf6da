/*
 * Opens the info panel of a tapped package. ShowPackage only routes through RefreshList, whose
 * body is empty.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class csPopupShopPackage : MonoBehaviour
{
	public csPopupShopController		mShopController ;

	public List<GameObject>				mPackageInfoObj		= new List< GameObject >() ;

	public void ShowPackage()
	{
		this.RefreshList();
	}

	public void RefreshList()
	{
	}

	public void ButtonActionShowInfo( int _index )
	{
		csBGMManager.PlayEffect("Sound_Button00");
		
		// _index must be a valid position in mPackageInfoObj, or the list indexer throws.
		this.mPackageInfoObj[ _index ].SetActive(true);
	}
}
