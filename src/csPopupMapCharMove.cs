/*
 * Walks a map character in local space toward a target given to MoveSetting, moving at most 1 unit
 * per frame in Update. Within 0.1 of the target it sets the "Default" trigger, stops and calls
 * mMapInfo.CharMoveEnd. MoveReset stops movement without that callback.
 */
using UnityEngine;

public class csPopupMapCharMove : MonoBehaviour
{
    public Animator mAnim = null;
    public csPopupMapInfo mMapInfo = null;

    private bool mMoveState = false;
    private Vector3 mTargetPos = Vector3.zero;

    public void MoveSetting(Vector3 _tarPos)
    {
        mTargetPos = _tarPos;
        mMoveState = true;

        mAnim.SetTrigger("Move");
    }

    public void MoveReset()
    {
        mMoveState = false;
    }

    void Update()
    {
        if(mMoveState == true)
        {
            MoveChar();
        }
    }

    private void MoveChar()
    {
        // The step is a fixed 1 unit per frame and is not scaled by frame time.
        Vector3 _updatePos = Vector3.MoveTowards(transform.localPosition, mTargetPos, 1.0f);
        transform.localPosition = _updatePos;

        float _dist = Vector3.Distance(transform.localPosition, mTargetPos);

        if(_dist<=0.1f)
        {
            mAnim.SetTrigger("Default");
            mMoveState = false;

            mMapInfo.CharMoveEnd();
        }
    }
}
