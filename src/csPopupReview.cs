/*
 * Review prompt that records the review as done and opens the app's store page.
 */
using UnityEngine;

public class csPopupReview : csPopupBase
{
    public void ShowReview(csPopupController _popup)
    {
        SetPopup(_popup);    
    }

    public void ButtonActionReview()
    {
        // The flag is written before leaving the app.
        csPlayerSecure.GetInstance().SetString("Review_State","END");        
        csAndroidPlugInManager.GetInstance().MoveOtherProcess("https://play.google.com/store/apps/details?id=com.solrofen.salarykeeper&hl=kr_KR");
        ButtonActionClose(false);
    }
}
