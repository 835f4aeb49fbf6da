/*
 * Controls a bottom bar of hero cells and team markers. RefreshState redraws every
 * csUIVillageBottomCell, then turns on only the mTeamOnList marker whose index equals the team
 * read from csHeroInfoManager. The button handlers play a click sound and open popups.
 * ButtonActionSelectTeam stores a new team and refreshes the bar.
 */
using UnityEngine;
using CymeDor;
using System.Collections.Generic;

public class csUIVillageBottom : MonoBehaviour 
{
	public List<csUIVillageBottomCell> mItemContainer = new List<csUIVillageBottomCell>();

    public List<GameObject> mTeamOnList = new List<GameObject>();
	
	public void RefreshState()
	{

		for (int i = 0; i < mItemContainer.Count; i++)
		{
			csUIVillageBottomCell tCell = mItemContainer[i];
			tCell.RefreshState();
		}

        // The team number is compared with list positions, so team 0 lights mTeamOnList[0]. A team
        // outside the list turns every marker off.
        int tCurrentTeam = csHeroInfoManager.GetCurrentSelectTeam();
        for (int i = 0; i < mTeamOnList.Count; i++)
        {
            if (i == tCurrentTeam)
            {
                mTeamOnList[i].SetActive(true);
            }
            else
            {
                mTeamOnList[i].SetActive(false);

            }
        }
	}

	public void ButtonActionHeroPickPopup()
	{
        csBGMManager.PlayEffect("Sound_Button00");

        csPopupController.GetPopupController().ShowHeroPickPopup();

    }

	public void ButtonActionMainInfo()
	{
        csBGMManager.PlayEffect("Sound_Button00");

        csPopupController.GetPopupController().ShowHeroListPopup(true, string.Empty);
    }

    public void ButtonActionDicList()
    {
        csBGMManager.PlayEffect("Sound_Button00");
        csPopupController.GetPopupController().ShowDicList();
    }
        
    public void ButtonActionSelectTeam(int _index)
    {
        csBGMManager.PlayEffect("Sound_Button00");
        // 팀 변겅
        for (int i = 0; i < mTeamOnList.Count; i++)
        {
            if (i == _index)
            {
                mTeamOnList[i].SetActive(true);
            }
            else
            {
                mTeamOnList[i].SetActive(false);
            }
        }
        // The team index is passed as a string, so 2 becomes "2".
        csHeroInfoManager.SetCurrentSeletTeam(_index.ToString());
        RefreshState();

    }
}
