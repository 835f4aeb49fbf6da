/*
 * Single-target projectile built on csThrowBase. It flies like the base until the first frame any
 * hostile object is in range. On that frame it stops, hides its body, hits the first reported
 * target and schedules its own release shortly afterwards.
 */
using UnityEngine;

using System.Collections.Generic;

public class csWaterMagicEffect : csThrowBase {

    public Transform mBody;


    public csWaterMagicEffect()
    {

    }

    public override void InitAndShot(GameObject _OwnerObject, Vector2 _beginPos, float _range, Direction _direction, Dictionary<string, string> _info)
    {
        // The base activates the object and sets the goal and owner type; this override only adds
        // the facing.
        base.InitAndShot(_OwnerObject, _beginPos, _range, _direction, _info);

        if (_direction == Direction.Direction_Left)
        {
            // Left shots are mirrored by a 180° turn about Y.
            transform.rotation = Quaternion.Euler(0, 180, 0);
        }
        else
        {
            transform.rotation = Quaternion.Euler(0, 0, 0);
        }
    }

    //충돌했을때
    public override void HitTarget(List<GameObject> _targetContainer)
    {
        base.HitTarget(_targetContainer);

        // Stop clears mIsEnableMove, so later frames skip this branch and only one hit lands. The
        // release then follows after 25 / 60 ≈ 0.42 s.
        if (mIsEnableMove == true && _targetContainer.Count > 0)
        {
            //진행중지
            Stop();

            //Body안보이게
            mBody.gameObject.SetActive(false);

            //적 타격
            this.HitTheMonster(_targetContainer[0]);

            //25프레임(60fps 기준) 후 메모리 해제
            Invoke("Release", 25.0f / 60.0f);
        }

    }

    /// <summary>
    /// Adds nothing to the base hit, so damage, knockback and camera shake follow csThrowBase.
    /// </summary>
    public override void HitTheMonster(GameObject _monsterObject)
    {
        base.HitTheMonster(_monsterObject);
    }
}
