/*
 * Fireball projectile that faces its shot direction and fires the Idle trigger at launch. On
 * contact it fires Attack, stops, damages only the first target and releases itself after 5/12 ≈
 * 0.417 seconds.
 */
using UnityEngine;
using System.Collections.Generic;

public class csFireBallDefault : csThrowBase
{
    public Animator mAnimator;
    public Transform mBody;

    //=========================================
    // Override functions
    //=========================================

    public override void InitAndShot(GameObject _OwnerObject, Vector2 _beginPos, float _range, Direction _direction, Dictionary<string, string> _info)
    {
        base.InitAndShot(_OwnerObject, _beginPos, _range, _direction, _info);

        // Unlike the arrow, rotation here does not depend on mBody.
        if (_direction == Direction.Direction_Left)
        {
            this.transform.rotation = Quaternion.Euler(0f, 180f, 0f);
        }
        else
        {
            this.transform.rotation = Quaternion.Euler(0f, 0f, 0f);
        }

        // mAnimator must be assigned, or this call and the Attack trigger fail.
        mAnimator.SetTrigger("Idle");
    }

    public override void HitTarget(List<GameObject> _targetContainer)
    {
        base.HitTarget(_targetContainer);

        if (mIsEnableMove)
        {
            if (_targetContainer.Count > 0)
            {
                mAnimator.SetTrigger("Attack");

                Stop();

                HitTheMonster(_targetContainer[0]);

                Invoke("Release", 5f / 12f);
            }
        }
    }

    public override void HitTheMonster(GameObject _monsterObject)
    {
        base.HitTheMonster(_monsterObject);
    }
}
