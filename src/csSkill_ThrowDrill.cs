/*
 * Piercing projectile built on csThrowBase. The base moves it toward its goal and reports nearby
 * hostile objects every frame. This class hits each reported target once per shot and remembers it
 * in a list, and the projectile keeps flying until the base releases it at the goal.
 */
using UnityEngine;

using System.Collections.Generic;

public class csSkill_ThrowDrill : csThrowBase {

    public Animator mAnimator;
    public Transform mBody;

    //맞은 몬스터 목록(중복타격 방지)
    public List<GameObject> mHittedMonsterContainer = new List<GameObject>();


    public csSkill_ThrowDrill()
    {

    }

    public override void InitAndShot(GameObject _OwnerObject, Vector2 _beginPos, float _range, Direction _direction, Dictionary<string, string> _info)
    {
        base.InitAndShot(_OwnerObject, _beginPos, _range, _direction, _info);
        // Cleared on every shot, so a reused projectile can hit targets it struck on its previous
        // shot.
        this.mHittedMonsterContainer.Clear();

        if (_direction == Direction.Direction_Left)
        {
            // Left-facing shots are mirrored by a 180° turn about Y. The movement goal itself is
            // set by the base.
            transform.rotation = Quaternion.Euler(0, 180, 0);
        }
        else
        {
            transform.rotation = Quaternion.Euler(0, 0, 0);
        }
    }
    
    //화살이 적중했을때
    public override void HitTarget(List<GameObject> _targetContainer)
    {
        base.HitTarget(_targetContainer);

        //아직 목표에 이동중이고, 컨테이너에 객체가 있다면
        if (mIsEnableMove && _targetContainer.Count > 0)
        {
            // The base calls this every frame while targets are in range. Without the list check,
            // the same target would be hit on every frame.
            for (int i = 0; i < _targetContainer.Count; i++)
            {
                GameObject ohterObject = _targetContainer[i];
                if (mHittedMonsterContainer.Contains(ohterObject) == false)
                {
                    HitTheMonster(ohterObject);
                    mHittedMonsterContainer.Add(ohterObject);
                }

            }
        }
    }

    public override void HitTheMonster(GameObject _monsterObject)
    {
        base.HitTheMonster(_monsterObject);
    }
}
