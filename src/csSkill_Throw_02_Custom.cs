/*
 * Accelerating piercing projectile built on csThrowBase. InitAndShotCustom randomizes the body
 * height, the scale and the per-frame acceleration before running the normal shot setup and
 * setting the starting speed. The base moves the projectile and reports nearby hostile objects
 * every frame. CustomUpdate raises the speed each frame, and HitTarget hits each target once per
 * shot.
 */
using UnityEngine;

using System.Collections.Generic;

public class csSkill_Throw_02_Custom : csThrowBase {

    public Animator mAnimator;
    public Transform mBody;

    //맞은 몬스터 목록(중복타격 방지)
    public List<GameObject> mHittedMonsterContainer = new List<GameObject>();

    /// <summary>
    /// Speed added on every frame by CustomUpdate; InitAndShotCustom rerolls it for each shot.
    /// </summary>
    float mAddSpeed = 0.1f;


    public csSkill_Throw_02_Custom()
    {

    }


    //커스드 초기화 함수
    public void InitAndShotCustom(GameObject _OwnerObject, Vector2 _beginPos, float _range, Direction _direction, Dictionary<string, string> _info, float _defaultSpd, float _scale)
    {
        // Float Random.Range returns a value between the two bounds, so the body sits 0.3 to 0.6
        // below the root.
        mBody.transform.localPosition = new Vector2(0, Random.Range(-0.3f,-0.6f));
        transform.localScale = new Vector2(_scale, _scale);
        // Each shot accelerates at its own random rate between 0.1 and 0.5 per frame.
        mAddSpeed = Random.Range(0.1f, 0.5f);

        this.InitAndShot(_OwnerObject, _beginPos, _range, _direction, _info);
        // Starting speed; from here CustomUpdate adds mAddSpeed to it on every frame.
        mSpeed = _defaultSpd;
    }


    public override void InitAndShot(GameObject _OwnerObject, Vector2 _beginPos, float _range, Direction _direction, Dictionary<string, string> _info)
    {
        base.InitAndShot(_OwnerObject, _beginPos, _range, _direction, _info);
        this.mHittedMonsterContainer.Clear();

        if (_direction == Direction.Direction_Left)
        {
            transform.rotation = Quaternion.Euler(0, 180, 0);
        }
        else
        {
            transform.rotation = Quaternion.Euler(0, 0, 0);
        }
    }

    //내부에서 가속
    public override void CustomUpdate()
    {
        base.CustomUpdate();
        // The acceleration is per frame, not per second. Starting at 5 with mAddSpeed 0.3, the
        // speed is 8 after 10 frames, so a higher frame rate speeds the projectile up sooner.
        mSpeed += mAddSpeed;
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
                // The list makes each target take one hit per shot, even though it is reported on
                // every frame it stays in range.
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
