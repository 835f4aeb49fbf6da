/*
 * Projectile that faces the shot direction at launch when a body transform is set. On contact it
 * stops, hides the body, damages only the first target and schedules Release after 5/12 ≈ 0.417
 * seconds.
 */
using UnityEngine;
using System.Collections.Generic;

public class csHaideAttackDefault : csThrowBase
{
    public Transform mBody;
    public bool mHeightOffset = true;

    //=========================================
    // Override functions
    //=========================================

    public override void InitAndShot(GameObject _OwnerObject, Vector2 _beginPos, float _range, Direction _direction, Dictionary<string, string> _info)
    {
        base.InitAndShot(_OwnerObject, _beginPos, _range, _direction, _info);
        
        // Without mBody the rotation is left unchanged, so a left shot is not mirrored.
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
                    // The body is hidden at once, while the object itself stays alive until
                    // Release runs.
                    mBody.gameObject.SetActive(false);
                }

                HitTheMonster(_targetContainer[0]);

                Invoke("Release", 5f / 12f);
            }
        }
    }
}
