/*
 * Projectile that stops on its first contact, damages only the first target and calls Release at
 * once, without the delay the other projectiles use. InitAndShot and HitTheMonster only defer to
 * the base class.
 */
using UnityEngine;
using System.Collections.Generic;

public class csMagicEnergyBall : csThrowBase
{
    public override void InitAndShot(GameObject _OwnerObject, Vector2 _beginPos, float _range, Direction _direction, Dictionary<string, string> _info)
    {
        base.InitAndShot(_OwnerObject, _beginPos, _range, _direction, _info);
    }

    public override void HitTarget(List<GameObject> _targetContainer)
    {
        base.HitTarget(_targetContainer);

        if (mIsEnableMove)
        {
            if (_targetContainer.Count > 0)
            {
                Stop();

                HitTheMonster(_targetContainer[0]);

                Release();
            }
        }
    }

    public override void HitTheMonster(GameObject _monsterObject)
    {
        base.HitTheMonster(_monsterObject);
    }
}
