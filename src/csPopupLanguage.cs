/*
 * Lets the player switch the game language. ShowLanguagePopup marks a choice by toggling paired on
 * and off objects. ButtonActionSelect stores the chosen code, saves, reinitialises LO and reloads
 * from the intro scene.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;


/// <summary>
/// csPopupLanguage
/// 언어변경
/// </summary>

public class csPopupLanguage : csPopupBase
{
	public List<GameObject> mOnList = new List<GameObject>();
	public List<GameObject> mOffList = new List<GameObject>();

	private int mSelectIndex = 0;

	public void ShowLanguagePopup(csPopupController _popup)
	{
        SetPopup(_popup);

		// The highlight always starts on index 0, whatever language is currently stored.
		mSelectIndex = 0;

		for(int i=0;i<mOnList.Count;i++)
		{
			if(i == mSelectIndex)
			{
				mOnList[i].SetActive(true);
				mOffList[i].SetActive(false);
			}
			else
			{
				mOnList[i].SetActive(false);
				mOffList[i].SetActive(true);
			}
		}
	}
	
	/// <summary>
	/// 언어선택 (KR, EN, JP, TW)
	/// </summary>
	/// <param name="_index">Index.</param>
	public void ButtonActionSelect(int _index)
	{
		// An index outside 0 to 3 stores an empty language code.
		mSelectIndex = _index;

		string lang = string.Empty;

		if(mSelectIndex == 0)
		{
			lang = "kr";
		}
		else if(mSelectIndex == 1)
		{
			lang = "en";
		}
		else if(mSelectIndex == 2)
		{
			lang = "jp";
		}
		else if(mSelectIndex == 3)
		{
			lang = "tw";
		}

        // The code is stored and flushed before LO is reinitialised and the scene changes, so the
        // choice is saved before the reload.
        csPlayerSecure.GetInstance().SetString("CURRENT_PLAYER_LANGUAGE", lang);

        csDataReadWriteManager.GetInstance().FlushData(null);

        LO.GetInstance().CustomInit();


        csVillageGameController.GetVillageContrller().MoveScene("SceneIntro");
	}
}
