/*
 * Each LateUpdate, pins this UI element over a world object by converting its position to canvas
 * coordinates and resetting scale to one. While the target or canvas is null, the element stays
 * where it is.
 */
using UnityEngine;

public class csUIPositionTrackerIngame : MonoBehaviour
{
    public RectTransform mCurrentCanvas;
    public GameObject mTargetObject;
    public Camera mInGameCamera;
    // Use this for initialization
    void Start()
    {
    }

    void LateUpdate()
    {
        if (mTargetObject != null && mCurrentCanvas != null)
        {
            gameObject.GetComponent<RectTransform>().anchoredPosition = csUTILLHelper.WorldToCanvasPosition(mCurrentCanvas, mInGameCamera, mTargetObject.transform.position);
            gameObject.transform.localScale = Vector3.one;
        }

    }
}
