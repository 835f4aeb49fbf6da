/*
 * Arrow projectile built on csThrowBase. At launch it faces the shot direction and lifts its
 * visible body to a random height. On its first contact with targets it stops, hides the body,
 * damages only the first target and schedules its own Release.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class csArrowDefault : csThrowBase
{
    public Transform mBody;
    public bool mHeightOffset = true;

    //=========================================
    // Override functions
    //=========================================

    public override void InitAndShot(GameObject _OwnerObject, Vector2 _beginPos, float _range, Direction _direction, Dictionary<string, string> _info)
    {
        base.InitAndShot(_OwnerObject, _beginPos, _range, _direction, _info);

        // Rotation, height and body activation run only when mBody is assigned; without it the
        // arrow keeps whatever rotation it already had.
        if (mBody != null)
        {
            if (_direction == Direction.Direction_Left)
            {
                this.transform.rotation = Quaternion.Euler(0f, 180f, 0f);
            }
            else
            {
                this.transform.rotation = Quaternion.Euler(0f, 0f, 0f);
            }

            if (mHeightOffset)
            {
                // Random.Range with floats can return any value from 0.2 to 0.6, both ends
                // included.
                mBody.localPosition = new Vector2(0f, UnityEngine.Random.Range(0.2f, 0.6f));
            }

            mBody.gameObject.SetActive(true);
        }
    }

    public override void HitTarget(List<GameObject> _targetContainer)
    {
        base.HitTarget(_targetContainer);

        if (mIsEnableMove)
        {
            if (_targetContainer.Count > 0)
            {
                Stop();

                if (mBody != null)
                {
                    mBody.gameObject.SetActive(false);
                }

                HitTheMonster(_targetContainer[0]);

                // Unity calls Release by name after 5/12 ≈ 0.417 seconds.
                Invoke("Release", 5f / 12f);
            }
        }
    }
}
