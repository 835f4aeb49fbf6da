/*
 * Runs a timed area attack around this object. StartAttack stores the caster's stat table and
 * type, then starts a coroutine that strikes every half second for a fixed number of ticks and
 * then destroys the object. On each tick, CheckMonsterSight picks hostile objects from a box
 * around the object. CreateDamageInfo then rolls normal or critical damage for each one, the
 * target's csHPBase takes the hit, and a "Skill_10" buff is added if the target lacks it. While a
 * stage exists, the object also destroys itself when csSkillEffectCenter raises OnDeleteAllEffect.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class csSkillArrowShawer : MonoBehaviour {

    public csHPBase.CharacterType mOwnerType;
    public csMonsterFactoryController mMonsterFactory;
    public GameObject mOwnerObject;
    /// <summary>
    /// Number of half-second ticks: 10 ticks make the attack last about 5 seconds before the object
    /// destroys itself.
    /// </summary>
    const int ATTACK_COUNT = 10;


    //공격 스탯 정보
    Dictionary<string, string> mInfo = new Dictionary<string, string>();



    // Use this for initialization
    void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {


    }

    /// <summary>
    /// Nothing else starts the attack, so this must be called once after the object is placed. The
    /// owner must carry a csHPBase, because its character type decides which targets the box query
    /// keeps.
    /// </summary>
    public void StartAttack(GameObject _ownerObject, Dictionary<string, string> _info)
    {
        mInfo = _info;
        mOwnerObject = _ownerObject;
        mOwnerType = _ownerObject.GetComponent<csHPBase>().GetCharacterType();

        if (mMonsterFactory == null)
        {
            // Looked up only when the field was not already assigned, for example in the
            // inspector.
            mMonsterFactory = csMonsterFactoryController.GetMonsterFactoryController();
        }

        StartCoroutine(this.AttackMonster());
    }

    //적에게 공격을 시작한다
    IEnumerator AttackMonster()
    {
        int nCount = 0;

        // The wait comes before the strike, so the first hit lands 0.5 s after StartAttack and the
        // tenth lands at 5 s.
        while (nCount < ATTACK_COUNT)
        {
            yield return new WaitForSeconds(0.5f);
            nCount++;

            //예전에 사용해서 적체크(OnTrigger) - > 지금은 OverlapBox 박스모양의 충돌 체크 사용
            List<GameObject> monsterContainer = this.CheckMonsterSight();
            // Parsed once per tick and shared by every target. A positive value turns knockback on
            // with that strength; zero or less turns it off.
            float knockValue = float.Parse(mInfo["knock_value"]);

            for (int i = 0; i < monsterContainer.Count; i++)
            {
                GameObject ohterObject = monsterContainer[i];
                Dictionary<string, string> infoDamage = CreateDamageInfo();

                //여기 데미지 계산(기획계산에서 해당데미지 OK)
                csHPBase otherHP = ohterObject.GetComponent<csHPBase>();
                

                if (infoDamage == null)
                {
                    continue;
                }

                // The damage string is parsed back to double and converted to BigInteger. The
                // critical flag is true only when the state is "CRI".
                otherHP.Hit(gameObject, csStringUtill.DoubleToBigInteger(double.Parse(infoDamage["DAMAGE"])),
                    infoDamage["STATE"] == "CRI" ? true : false, new BigInteger(infoDamage["ADD_DAMAGE"]), (knockValue > 0 ) ? true : false, knockValue);


                csCharacterBUFF otherBuff = ohterObject.GetComponent<csCharacterBUFF>();

                // The buff is added only when it is absent, so a target keeps a single effect
                // however many ticks hit it. Once the buff has ended, the next tick adds it again.
                if (otherBuff.IsContainBuff("Skill_10") == false)
                {
                    GameObject monsterCenter = csSkillEffectManager.ShowSkill_15_1(ohterObject);
                    otherBuff.AddBuff(csCharacterBUFF.BuffContainer.CreateBuffInfo("Skill_10", monsterCenter, true, 10f, 0f));
                }
            }
            

        }

        //강제 파괴
        this.ReleaseObject();
    }

    void ReleaseObject()
    {
        // Runs after the last tick. Destroying the object also ends the coroutine, and the
        // resulting OnDisable unsubscribes from the delete-all event.
        Destroy(this.gameObject);
    }

    /// <summary>
    /// Collects hostile objects in a box with half extents (4, 1, 0): 8 wide, 2 tall, no depth,
    /// centred 0.5 above this object. For example, at (0, 0) it covers x from -4 to 4 and y from
    /// -0.5 to 1.5.
    /// </summary>
    public List<GameObject> CheckMonsterSight()
    {
        Vector3 boxHalf = new Vector3(4f, 1f, 0f);
        Vector3 checkPos = transform.position;
        checkPos.y += 0.5f;

        //OverlapBox : 박스 모양의 사각형 충돌체크 방식
        Collider[] insightContainer =Physics.OverlapBox(checkPos, boxHalf);
        List<GameObject> monsterContainer = new List<GameObject>();

        // An object with several colliders inside the box is added once per collider, so it is hit
        // once per collider on each tick.
        for (int i = 0; i < insightContainer.Length; i++)
        {
            Collider insight = insightContainer[i];

            //탐색된 오브젝트에 CharacterType이 없다면 패스
            if (insight.GetComponent<csHPBase>() == null )
            {
                continue;
            }
            

            csHPBase.CharacterType characterType = insight.GetComponent<csHPBase>().GetCharacterType();

            // A monster-owned attack keeps everything with a csHPBase that is not a monster. Any
            // other owner keeps every type except its own type and the salary box type.
            if (mOwnerType == csHPBase.CharacterType.CharacterType_Monster)
            {
                //스킬 방향에 몬스터라면 몬스터 타입에 추가
                if (characterType != mOwnerType)
                {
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
    /// Rolls one hit. A critical draws from the critical min/max range, otherwise the draw comes
    /// from the attack range, and "total_skill_per" scales it as a percentage when present.
    /// Example: a normal draw of 150 with total_skill_per 120 gives 150 × 120 / 100 = 180.
    /// </summary>
    public Dictionary<string,string> CreateDamageInfo()
    {
        Dictionary<string, string> infoDamage = new Dictionary<string, string>();

        float cri_per = float.Parse(mInfo["total_cri_per"]);
        // Random.Range on floats includes both ends. A chance of 25 makes rolls from 0 to 25
        // critical, and 100 or more makes every roll critical.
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
        // ADD_DAMAGE is copied unchanged into every hit, whatever the state.
        infoDamage["ADD_DAMAGE"] = mInfo["ADD_DAMAGE"];

        return infoDamage;
    }

    /// <summary>
    /// Single-target hit that always applies knockback at strength 20, whatever "knock_value"
    /// holds.
    /// </summary>
    public virtual void HitTheMonster(GameObject _monsterObject)
    {
        Dictionary<string, string> infoDamage = CreateDamageInfo();

        //여기 데미지 계산(기획계산에서 해당데미지 OK)
        csHPBase otherHP = _monsterObject.GetComponent<csHPBase>();
        otherHP.Hit(gameObject, csStringUtill.DoubleToBigInteger(double.Parse(infoDamage["DAMAGE"])), infoDamage["STATE"] == "CRI" ? true : false, new BigInteger(infoDamage["ADD_DAMAGE"]), true, 20f);
    }


    /// <summary>
    /// Subscribes only while a stage controller exists, so that clearing all effects in
    /// csSkillEffectCenter destroys this object.
    /// </summary>
    public void OnEnable()
    {
        //게임 스테이지 존재할때만 세팅
        if (csStageController.GetInstance() != null)
            csSkillEffectCenter.GetInstance().OnDeleteAllEffect += new csSkillEffectCenter.DeleteAllEffect(OnDeleteAllEffect);
    }

    /// <summary>
    /// A delegate wrapping the same method on the same instance compares equal to the one added, so
    /// this removes the subscription.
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

    public void Release()
    {
        Destroy(gameObject);
    }
}
