/*
 * One-shot effect placed on a target. InitData positions and orients it, stores an optional
 * callback and schedules Release. Release reports the target to that callback and then destroys
 * the effect object.
 */
using UnityEngine;

public class csAttackEffectBase : MonoBehaviour
{
    public enum Direction
    {
        Direction_Left,
        Direction_Right, 
    }

    public delegate void Listener(GameObject _targetObject);
    public Listener OnListener;

    public GameObject mTargetObject;
    public float mDestroyFrame = 60f;
    private float mGameFrame = 60f;

    //=========================================
    // Common functions
    //=========================================

    public void InitData(GameObject _targetObject, Direction _direction, Listener _listener = null) 
    {
        mTargetObject = _targetObject;

        // _targetObject must be non-null here, or reading its transform throws.
        this.transform.position = mTargetObject.transform.position;

        if(_direction == Direction.Direction_Left)
        {
            this.transform.rotation = Quaternion.Euler(0f, 180f, 0f);
        }
        else
        {
            this.transform.rotation = Quaternion.Euler(0f, 0f, 0f);
        }

        OnListener = _listener;

        // Lifetime in seconds is mDestroyFrame / 60, so the default 60 gives 1 second and 30 would
        // give 0.5.
        Invoke("Release", mDestroyFrame / mGameFrame);

        this.gameObject.SetActive(true);
    }

    public void Release()
    {
        // Unity's overloaded null check also skips a target destroyed before Release runs.
        if (OnListener != null && mTargetObject != null)
        {
            OnListener(mTargetObject);
        }

        Destroy(this.gameObject);
    }
}
