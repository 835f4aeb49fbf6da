/*
 * Base for projectiles that fly horizontally toward a fixed goal. InitAndShot stores the owner and
 * stat table, activates the object and sets the goal. After that, each frame Update moves the
 * projectile, gathers hostile objects in a sphere, passes them to the overridable HitTarget, and
 * then calls CustomUpdate. Subclasses use HitTheMonster, which rolls damage with CreateDamageInfo,
 * shakes the camera for the main character and applies the hit through csHPBase.
 */
using UnityEngine;
using System.Collections.Generic;

public class csThrowBase : MonoBehaviour {

    public enum Direction
    {
        Direction_Left,
        Direction_Right
    }

    public GameObject mOwnerObject;
    /// <summary>
    /// Stat table from InitAndShot. CreateDamageInfo reads the damage keys from it directly, and
    /// HitTheMonster reads "knock_value" when it is present.
    /// </summary>
    public Dictionary<string, string> mInfo;

    //사거리
    public float mDetectionRange = 1.2f;
    //목표 위치
    public Vector2 mGoalPos = Vector2.zero;
    //이동 속도
    public float mSpeed = 5f;
    //방향
    Direction mDirection;
    /// <summary>
    /// True from InitAndShot until Stop. Subclasses check it before hitting, so a stopped
    /// projectile deals no more damage even though detection continues.
    /// </summary>
    public bool mIsEnableMove = false;
    /// <summary>
    /// Taken from the owner at InitAndShot and used to filter hostile targets.
    /// </summary>
    public csHPBase.CharacterType mOwnerType;
    //공격 대상
    string mTargetTag = string.Empty;

    //들어온 무기의 넉백값이 존재하지 않으면 그대로 공격을 적용
    public bool mIsAttackKnockBack = true;

    // Update is called once per frame
    void Update () {
        
        //해당 방향으로 이동
        if (mIsEnableMove)
        {
            // Until InitAndShot runs, movement is off and the goal is (0, 0).
            float distance = Vector2.Distance(transform.position, mGoalPos);

            //현재 거리에서 목표지점까지 거리가 0.1보다 낮으면 이동 종료
            if (distance < 0.1f)
            {
                // Destroy takes effect at the end of the frame, so the target check and
                // CustomUpdate below still run on this frame.
                Release();
            }
            else//계속 해당 방향으로 이동
            {
                // MoveTowards never overshoots the goal. At speed 5 and 60 fps, a step is about
                // 0.083 units, so the distance eventually drops below 0.1.
                Vector2 pos = Vector2.MoveTowards(transform.position, mGoalPos, Time.deltaTime * mSpeed);
                transform.position = pos;
            }
        }

        // Runs on every frame even after movement has stopped; each subclass decides whether to
        // act on the targets.
        List<GameObject> insightTarget = this.GetInsightTarget();



        if (insightTarget.Count > 0 )
        {
            this.HitTarget(insightTarget);
        }


        this.CustomUpdate();
    }

    //커스텀 업데이트
    public virtual void CustomUpdate()
    {

    }

    //초기화
    public virtual void InitAndShot(GameObject _OwnerObject, Vector2 _beginPos, float _range, Direction _direction, Dictionary<string, string> _info)
    {
        mInfo = _info;
        this.mOwnerObject = _OwnerObject;
        transform.position = _beginPos;

        // Activating the object here lets a pooled or disabled projectile start moving, and its
        // OnEnable subscribes to the delete-all event.
        this.gameObject.SetActive(true);
        mDetectionRange = _range;


        //방향 깂에 따라서, 목표 좌표 정하기
        mDirection = _direction;
        // The goal is a fixed world x of -15 or 15 at the starting height. For example, a right
        // shot from x = 3 travels 12 units.
        if (_direction == Direction.Direction_Left)
        {
            mGoalPos = new Vector2(-15.0f, _beginPos.y);
        }
        else
        {
            mGoalPos = new Vector2(15.0f, _beginPos.y);
        }

        //이동 가능으로 변경
        mIsEnableMove = true;

        // The owner must have a csHPBase; its type decides which targets GetInsightTarget keeps.
        this.mOwnerType = _OwnerObject.GetComponent<csHPBase>().GetCharacterType();

    }

    //정지 함수
    public void Stop()
    {
        // Stops movement and, through mIsEnableMove, the hits made by subclasses; it does not
        // release the object.
        mIsEnableMove = false;
    }

    //속도 조절
    public void SettingSpeed(float _speed)
    {
        mSpeed = _speed;
    }

    //강제로 오브젝트 제거
    public void Release()
    {
        // Destroys the object whether or not it has reached its goal.
        Destroy(gameObject);
    }

    //타겟 공격
    public virtual void HitTarget(List<GameObject> _targetContainer)
    {

    }

    //충돌체크하는 컨테이너
    /// <summary>
    /// return : GameObject Array
    /// </summary>
    public List<GameObject> GetInsightTarget()
    {
        List<GameObject> monsterContainer = new List<GameObject>();
        Vector3 checkPos = transform.position;
        // The centre is raised by the radius, so the sphere's bottom touches this object. With
        // range 1.2, it reaches from the object up to 2.4 above it.
        checkPos.y += mDetectionRange;
        Collider[] insightContainer = Physics.OverlapSphere(checkPos, mDetectionRange);

        for (int i =0; i < insightContainer.Length; i++)
        {
            // Colliders without a csHPBase are skipped. A monster owner keeps every non-monster;
            // any other owner drops its own type and the salary box type.
            Collider insight = insightContainer[i];
            //탐색된 오브젝트에 CharacterType이 없다면 패스
            if (insight.GetComponent<csHPBase>() == null)
            {
                continue;
            }


            //스킬 방향에 몬스터 = > 몬스터 타입에 추가
            csHPBase.CharacterType characterType = insight.GetComponent<csHPBase>().GetCharacterType();

            //몬스터가 토템을 공격할 수 있다
            if (mOwnerType == csHPBase.CharacterType.CharacterType_Monster)
            {
                //스킬 방향에 몬스터라면 몬스터 타입에 추가
                if (characterType != mOwnerType)
                {
                    // An object with several colliders in range is added once per collider.
                    monsterContainer.Add(insight.gameObject);
                }
            }
            else
            {
                //스킬 방향에 몬스터가 아니면서, 월급박스가 아니라면 몬스터 타입에 추가
                if (characterType != mOwnerType && characterType != csHPBase.CharacterType.CharacterType_SalaryBox)
                {
                    monsterContainer.Add(insight.gameObject);
                }
            }
                
        }

        return monsterContainer;

    }

    /// <summary>
    /// Draws the same sphere that GetInsightTarget queries, so the detection area can be seen in
    /// the editor.
    /// </summary>
    void OnDrawGizmos()
    {
        Vector3 checkPos = transform.position;
        checkPos.y += mDetectionRange;
        Gizmos.color = Color.green;
        Gizmos.DrawWireSphere(checkPos, mDetectionRange);
    }


    /// <summary>
    /// Example: with total_cri_per 10, a roll of 7 is critical. A critical draw of 400 with
    /// total_skill_per 150 then gives 400 × 150 / 100 = 600.
    /// </summary>
    public Dictionary<string,string> CreateDamageInfo()
    {
        Dictionary<string, string> infoDamage = new Dictionary<string, string>();

        float cri_per = float.Parse(mInfo["total_cri_per"]);
        // Float Random.Range includes both ends, so a chance of 100 or more always gives a
        // critical.
        if (Random.Range(0f, 100f) <= cri_per)
        {
            double cri_damage = csStringUtill.GetRandomNumber(double.Parse(mInfo["total_cri_dmg_min"]), double.Parse(mInfo["total_cri_dmg_max"]));

            if (mInfo.ContainsKey("total_skill_per"))
            {
                cri_damage = (cri_damage * double.Parse(mInfo["total_skill_per"])) / 100f;
            }

            infoDamage["STATE"] = "CRI";
            infoDamage["DAMAGE"] = cri_damage.ToString();
        }
        else
        {
            double damage = csStringUtill.GetRandomNumber(double.Parse(mInfo["total_att_min"]), double.Parse(mInfo["total_att_max"]));

            if (mInfo.ContainsKey("total_skill_per"))
            {
                damage = (damage * double.Parse(mInfo["total_skill_per"])) / 100f;
            }

            infoDamage["STATE"] = "NORMAL";
            infoDamage["DAMAGE"] = damage.ToString();
        }

        infoDamage["ADD_DAMAGE"] = mInfo["ADD_DAMAGE"];
        return infoDamage;
    }

    /// <summary>
    /// The attacker passed on is the owner while it exists, otherwise the projectile itself.
    /// </summary>
    public virtual void HitTheMonster(GameObject _monsterObject)
    {
        Dictionary<string, string> infoDamage = CreateDamageInfo();
        bool isCri = infoDamage["STATE"] == "CRI" ? true : false;
        // The shake happens before the hit, using the same critical roll.
        HitMainCharShaking(isCri);

        //여기 데미지 계산(기획계산에서 해당데미지 OK)
        csHPBase otherHP = _monsterObject.GetComponent<csHPBase>();

        // When "knock_value" is present, knockback is on only for a positive value, with that
        // value as strength.
        if (mInfo.ContainsKey("knock_value"))
        {
            float knockValue = float.Parse(mInfo["knock_value"]);
            otherHP.Hit(mOwnerObject != null ? mOwnerObject : gameObject, 
                csStringUtill.DoubleToBigInteger(double.Parse(infoDamage["DAMAGE"])), isCri, new BigInteger(infoDamage["ADD_DAMAGE"]), (knockValue > 0) ? true : false, knockValue, false, true);
        }
        else
        {
            // Without "knock_value", knockback follows mIsAttackKnockBack with strength 0.
            otherHP.Hit(mOwnerObject != null ? mOwnerObject : gameObject, 
                csStringUtill.DoubleToBigInteger(double.Parse(infoDamage["DAMAGE"])), isCri, new BigInteger(infoDamage["ADD_DAMAGE"]), mIsAttackKnockBack, 0, false, true);
        }

        
    }

    /// <summary>
    /// Shakes the camera only when the owner still exists and has a csNewCharacterController marked
    /// as the main character. Criticals use the "ShakeAttackCri" preset.
    /// </summary>
    public void HitMainCharShaking(bool _isCri)
    {
        if (mOwnerObject != null && (mOwnerObject.GetComponent<csNewCharacterController>() != null && mOwnerObject.GetComponent<csNewCharacterController>().mIsMainChar))
        {
            if (_isCri)
            {
                csPlayGameController.GetGameController().mCameraController.mProcamera2dShake.Shake("ShakeAttackCri");
            }
            else
            {
                csPlayGameController.GetGameController().mCameraController.mProcamera2dShake.Shake("ShakeAttack");
            }
        }
        
    }

    /// <summary>
    /// Subscribes only while a stage exists, so clearing all effects destroys the projectile.
    /// </summary>
    public void OnEnable()
    {
        //게임 스테이지 존재할때만 세팅
        if (csStageController.GetInstance() != null)
            csSkillEffectCenter.GetInstance().OnDeleteAllEffect += new csSkillEffectCenter.DeleteAllEffect(OnDeleteAllEffect);
    }

    /// <summary>
    /// Removes the same method's delegate, which compares equal to the one that was added.
    /// </summary>
    public void OnDisable()
    {
        //게임 스테이지 존재할때만 세팅
        if (csStageController.GetInstance() != null)
            csSkillEffectCenter.GetInstance().OnDeleteAllEffect -= new csSkillEffectCenter.DeleteAllEffect(OnDeleteAllEffect);
    }

    public void OnDeleteAllEffect()
    {
        Release();
    }

    //나를 소환한 주인 가져오기
    public GameObject GetOwnerObject()
    {
        // Also returns null when the owner has been destroyed, since destroyed Unity objects
        // compare equal to null.
        if (mOwnerObject == null)
            return null;

        return mOwnerObject;
    }
}
