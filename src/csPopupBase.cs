/*
 * Base class for popups: it keeps the owning csPopupController and closes through it. Subclasses
 * call SetPopup when shown and override the virtual hooks as needed.
 */
using UnityEngine;
using UnityEngine.Events;

public class csPopupBase : csEventListener
{
    public csPopupController mPopupController;
    public bool mIsBig;
    public bool mCloseState = false;
    public bool mIsTime = true;

    public virtual void StartPopup()
    {

    }

    protected virtual void SetPopup(csPopupController _popupController)
    {
        mPopupController = _popupController;
    }

    /// <summary>
    /// Nothing happens until SetPopup has given a controller and mCloseState is true. mIsBig and
    /// mIsTime are passed on to CloseObject.
    /// </summary>
    public virtual void ButtonActionClose(bool _popup = false)
    {
        if (mPopupController != null)
        {
            if (mCloseState == true)
            {
                csBGMManager.PlayEffect("Sound_Button00");
                mPopupController.CloseObject(gameObject, mIsBig, mIsTime);
            }
        }
    }

    public virtual void ObjectVisibleDone()
    {

    }

    void Update()
    {

    }

}
