/*
 * Runs the destiny popup, which has a main list of 24 destiny rows and a buff overview list.
 * RefreshList rebuilds mBuffKeyList with owned destinies first and then unowned ones, each group
 * in numeric order. It then reloads the buff list, and reloads the main list when asked.
 * mBuffRefresh is shared with the buff rows, which redraw only while it is true. Level-up actions
 * from the rows or the "all" button call back into RefreshList.
 */
using OneP.InfinityScrollView;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class csPopupDestinyController : csPopupBase
{
    public InfinityScrollView mScrollView;

    public GameObject mNewIcon;

    public GameObject mBuffListObj;

    public InfinityScrollView mBuffListScrollView;

    /// <summary>
    /// Read by csPopupDestinyBuffList rows. It is false only while mBuffKeyList is being rebuilt.
    /// </summary>
    public bool mBuffRefresh;

    public List<string> mBuffKeyList = new List<string>();

    public void ShowDestiny(csPopupController _popup)
    {
        SetPopup(_popup);
        // Passing false skips the main scroll list reload here.
        RefreshList(false);
    }

    public void RefreshList(bool _refresh)
    {
        mNewIcon.SetActive(csDestinyManager.CheckDestinyNewIcon());
        mBuffRefresh = false;
        mBuffKeyList.Clear();
        List<string> list2 = new List<string>();
        for (int i = 1; i <= 24; i++)
        {
            // Builds keys with two-digit numbers: 7 becomes "destiny_07" and 12 stays
            // "destiny_12".
            string text = "destiny_" + i.ToString().PadLeft(2, '0');
            int itemCountInt = csCashItemInfoManager.GetInstance().GetItemCountInt(text);
            if (itemCountInt > 0)
            {
                mBuffKeyList.Add(text);
            }
            else
            {
                list2.Add(text);
            }
        }
        // Unowned keys are appended after the owned ones. With destinies 03 and 10 owned, the
        // order is 03, 10, 01, 02, 04 and so on.
        mBuffKeyList.AddRange(list2);
        mBuffRefresh = true;
        mBuffListScrollView.ResetList();
        mBuffListScrollView.Setup(24);
        mBuffListScrollView.InternalReload();
        // Row level-ups pass false because they refresh their own row. The "all" action passes
        // true so that every main row redraws.
        if (_refresh)
        {
            mScrollView.ResetList();
            mScrollView.Setup(24);
            mScrollView.InternalReload();
        }
    }

    public void ButtonActionAllLvUp()
    {
        csBGMManager.PlayEffect("Sound_Button00");
        int num = 0;
        for (int i = 1; i <= 24; i++)
        {
            string key = "destiny_" + i.ToString().PadLeft(2, '0');
            // Counts only the destinies for which SetMaxDestinyLev returned true. That count fills
            // [VALUE] in the message, which is skipped when the count is zero.
            if (csDestinyManager.SetMaxDestinyLev(key))
            {
                num++;
            }
        }
        if (num > 0)
        {
            mPopupController.ShowSystemPopup(LO.UILabelString("Text1436").Replace("[VALUE]", num.ToString()));
        }
        RefreshList(true);
    }

    public void ButtonActionOneView()
    {
        csBGMManager.PlayEffect("Sound_Button00");
        // Set again before the panel opens, so the buff rows redraw on InternalReload.
        mBuffRefresh = true;
        mBuffListObj.SetActive(true);
        mBuffListScrollView.InternalReload();
    }

    public void ButtonActionOneViewClose()
    {
        csBGMManager.PlayEffect("Sound_Button00");
        mBuffListObj.SetActive(false);
    }
}
