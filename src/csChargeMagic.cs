/*
 * Piercing projectile that damages every target it touches, then blocks repeat hits on the same
 * target for 0.1 seconds. HitTarget records each damaged target with a remaining cooldown in
 * mHittedMonsterContainer. CustomUpdate counts those cooldowns down and removes expired entries,
 * and HitTheMonster turns the damage info into a call on the target's csHPBase.
 */
using UnityEngine;
using System.Collections.Generic;

public class csChargeMagic : csThrowBase
{
    public Animator mAnimator;
    public Transform mBody;

    public Dictionary<GameObject, float> mHittedMonsterContainer = new Dictionary<GameObject, float>();

    //=========================================
    // Override functions
    //=========================================

    public override void InitAndShot(GameObject _OwnerObject, Vector2 _beginPos, float _range, Direction _direction, Dictionary<string, string> _info)
    {
        base.InitAndShot(_OwnerObject, _beginPos, _range, _direction, _info);

        // Clearing drops entries left from before this launch. Speed is set after the base call,
        // so it replaces any speed the base chose.
        mHittedMonsterContainer.Clear();
        mSpeed = 3f;
    }

    public override void HitTarget(List<GameObject> _targetContainer)
    {
        base.HitTarget(_targetContainer);

        if (mIsEnableMove)
        {
            if (_targetContainer.Count > 0)
            {
                for (int i = 0; i < _targetContainer.Count; i++)
                {
                    GameObject monsterObject = _targetContainer[i];
                    if (!mHittedMonsterContainer.ContainsKey(monsterObject))
                    {
                        HitTheMonster(monsterObject);
                        mHittedMonsterContainer[monsterObject] = 0.1f;
                    }
                }
            }
        }
    }

    public override void CustomUpdate()
    {
        base.CustomUpdate();

        List<GameObject> deleteContainer = new List<GameObject>();
        // Keys are copied because writing to the dictionary while enumerating its Keys invalidates
        // the enumeration. Removals are likewise deferred to the loop below.
        List<GameObject> containerKeyList = new List<GameObject>(mHittedMonsterContainer.Keys);
        foreach (GameObject monsterObject in containerKeyList)
        {
            if (monsterObject != null)
            {
                float remainTime = mHittedMonsterContainer[monsterObject];
                // Example: 0.1 with 0.04 s frames goes 0.06, 0.02, then -0.02. The entry is
                // removed on the third update, and the target can be hit again.
                remainTime -= Time.deltaTime;

                if (remainTime <= 0)
                {
                    deleteContainer.Add(monsterObject);
                }
                else
                {
                    mHittedMonsterContainer[monsterObject] = remainTime;
                }
            }
        }

        for (int i = 0; i < deleteContainer.Count; i++)
        {
            mHittedMonsterContainer.Remove(deleteContainer[i]);
        }
    }

    public override void HitTheMonster(GameObject _monsterObject)
    {
        Dictionary<string, string> dmgInfo = CreateDamageInfo();
        bool bCritical = (dmgInfo["STATE"] == "CRI") ? true : false;
        //========================
        //add shaking
        HitMainCharShaking(bCritical);
        //========================

        csHPBase monsterHPComponent = _monsterObject.GetComponent<csHPBase>();
        // DAMAGE is parsed as a double and ADD_DAMAGE as a base-10 BigInteger. A missing key, or a
        // target without csHPBase, throws.
        monsterHPComponent.Hit(this.gameObject, csStringUtill.DoubleToBigInteger(double.Parse(dmgInfo["DAMAGE"])), bCritical, new BigInteger(dmgInfo["ADD_DAMAGE"], 10), true, 12f, false, false);
    }
}
