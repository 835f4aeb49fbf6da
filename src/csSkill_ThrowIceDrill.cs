/*
 * Piercing ice projectile built on csThrowBase. The base moves it and reports nearby hostile
 * objects every frame. This class hits each target once per shot, tracked in a list, and attaches
 * a "Skill_13" buff with an effect object to each new target. Flight ends when the base releases
 * the projectile at its goal.
 */
using UnityEngine;

using System.Collections.Generic;

public class csSkill_ThrowIceDrill : csThrowBase {

    public Animator mAnimator;
    public Transform mBody;

    //맞은 몬스터 목록(중복타격 방지)
    public List<GameObject> mHittedMonsterContainer = new List<GameObject>();


    public csSkill_ThrowIceDrill()
    {

    }

    public override void InitAndShot(GameObject _OwnerObject, Vector2 _beginPos, float _range, Direction _direction, Dictionary<string, string> _info)
    {
        base.InitAndShot(_OwnerObject, _beginPos, _range, _direction, _info);
        // Cleared on each shot, so a reused projectile can hit and buff the same targets again.
        this.mHittedMonsterContainer.Clear();

        if (_direction == Direction.Direction_Left)
        {
            // Mirrors left-facing shots with a 180° turn about Y; the base sets the goal.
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
            for (int i = 0; i < _targetContainer.Count; i++)
            {
                GameObject ohterObject = _targetContainer[i];
                // Reached once per target per shot, although the base reports the target on every
                // frame it is in range.
                if (mHittedMonsterContainer.Contains(ohterObject) == false)
                {
                    HitTheMonster(ohterObject);

                   
                    csCharacterBUFF otherBuff = ohterObject.GetComponent<csCharacterBUFF>();
                    // The effect is created for the projectile's own object, and the buff built
                    // from it goes onto the target.
                    GameObject monsterCenter = csSkillEffectManager.ShowSkill_13_1(gameObject);


                    csCharacterBUFF buff = ohterObject.GetComponent<csCharacterBUFF>();
                    // The buff is added without checking for an existing "Skill_13" entry.
                    buff.AddBuff(csCharacterBUFF.BuffContainer.CreateBuffInfo("Skill_13", monsterCenter, true, 10f, 0f));
                    


                    mHittedMonsterContainer.Add(ohterObject);
                }

            }
        }
    }

    //임시 테스트 함수
    void Action_Skill_13_1()
    {
        // Shows the same effect and adds the buff to a csCharacterBUFF on this object itself
        // rather than on a target.
        GameObject monsterCenter = csSkillEffectManager.ShowSkill_13_1(gameObject);
        csCharacterBUFF buff = gameObject.GetComponent<csCharacterBUFF>();
        buff.AddBuff(csCharacterBUFF.BuffContainer.CreateBuffInfo("Skill_13", monsterCenter, true, 10f, 0f));
    }

    public override void HitTheMonster(GameObject _monsterObject)
    {
        base.HitTheMonster(_monsterObject);
    }
}
