/*
 * Runs a timed attack whose targets come from whole-map lists rather than from positions.
 * StartAttack stores the caster's stat table and type, then starts a coroutine that ticks every
 * half second sixteen times and then destroys the object. On each tick it chooses the target list
 * by map type and owner, rolls damage per target with CreateDamageInfo, and hits through csHPBase
 * without knockback. It also adds a "Skill_15" buff to any target that lacks one. While a stage
 * exists, the object destroys itself when csSkillEffectCenter raises OnDeleteAllEffect.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class csSkillBlizzard : MonoBehaviour {

    public csHPBase.CharacterType mOwnerType;
    public csMonsterFactoryController mMonsterFactory;
    public GameObject mOwnerObject;


    //공격 스탯 정보
    Dictionary<string, string> mInfo = new Dictionary<string, string>();



    // Use this for initialization
    void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {


    }

    /// <summary>
    /// Subscribes only while a stage controller exists, so that clearing all effects destroys this
    /// object.
    /// </summary>
    public void OnEnable()
    {
        //게임 스테이지 존재할때만 세팅
        if (csStageController.GetInstance() != null)
            csSkillEffectCenter.GetInstance().OnDeleteAllEffect += new csSkillEffectCenter.DeleteAllEffect(OnDeleteAllEffect);
    }

    /// <summary>
    /// The new delegate wraps the same method and instance, so it compares equal to the one added
    /// and removes it.
    /// </summary>
    public void OnDisable()
    {
        //게임 스테이지 존재할때만 세팅
        if (csStageController.GetInstance() != null)
            csSkillEffectCenter.GetInstance().OnDeleteAllEffect -= new csSkillEffectCenter.DeleteAllEffect(OnDeleteAllEffect);
    }

    /// <summary>
    /// Must be called once to start the ticks. The owner needs a csHPBase, because its type picks
    /// the PVP target list.
    /// </summary>
    public void StartAttack(GameObject _ownerObject, Dictionary<string, string> _info)
    {
        mInfo = _info;
        mOwnerObject = _ownerObject;
        mOwnerType = _ownerObject.GetComponent<csHPBase>().GetCharacterType();

        if (mMonsterFactory == null)
        {
            // The factory supplies the targets on non-PVP maps. It is fetched only when it was not
            // already assigned.
            mMonsterFactory = csMonsterFactoryController.GetMonsterFactoryController();
        }

        StartCoroutine(this.AttackMonster());
    }


    /// <summary>
    /// Scales NextDouble from [0, 1) into [minimum, maximum). For example, with 10 and 20 and a
    /// draw of 0.25, the result is 0.25 × 10 + 10 = 12.5.
    /// </summary>
    public double GetRandomNumber(double minimum, double maximum)
    {
        System.Random random = new System.Random();
        return random.NextDouble() * (maximum - minimum) + minimum;
    }

    //적에게 공격을 시작한다
    IEnumerator AttackMonster()
    {
        int nCount = 0;

        // 16 ticks of 0.5 s: the first hit lands at 0.5 s and the last at 8 s, after which the
        // object is destroyed.
        while (nCount < 16)
        {
            yield return new WaitForSeconds(0.5f);
            nCount++;

            // Starts empty, so in PVP an owner that is neither the player nor the PVP enemy hits
            // nothing on that tick.
            List<GameObject> monsterContainer = new List<GameObject>();
            // The map type is read again on every tick, from the selected map's "TYPE" entry.
            if (csStageController.GetSelectMap()["TYPE"] == "PVP")
            {
                //PVP라면 최초 소환한 사람이 플레이어의 경우
                if (mOwnerType == csHPBase.CharacterType.CharacterType_Player)
                {
                    // A player-cast attack hits the list of active PVP enemies.
                    monsterContainer = csPlayerController.GetInstance().mPVPEnemyActiveContainer;
                }
                else if (mOwnerType == csHPBase.CharacterType.CharacterType_PVP_Enermy)
                {
                    //PVP라면 최초 소환한 사람이 PVP_Enermy적 경우
                    monsterContainer = csPlayerController.GetInstance().mPVPMyActiveContainer;
                }
            }
            else
            {
                // Outside PVP, every monster the factory lists is hit, with no range check.
                monsterContainer = mMonsterFactory.GetMonsterList();
            }



            for (int i = 0; i < monsterContainer.Count; i++)
            {
                GameObject ohterObject = monsterContainer[i];
                // Damage is rolled separately for each target, so within one tick some targets may
                // take critical hits and others not.
                Dictionary<string, string> infoDamage = CreateDamageInfo();

                //여기 데미지 계산(기획계산에서 해당데미지 OK)
                csHPBase otherHP = ohterObject.GetComponent<csHPBase>();
                // Knockback is always off here; the 20 is still passed along with it.
                otherHP.Hit(gameObject, csStringUtill.DoubleToBigInteger(double.Parse(infoDamage["DAMAGE"])), infoDamage["STATE"] == "CRI" ? true : false, new BigInteger(infoDamage["ADD_DAMAGE"]), false, 20f);


                csCharacterBUFF otherBuff = ohterObject.GetComponent<csCharacterBUFF>();


                // The buff is added only when absent, so repeated ticks keep one effect per
                // target. It is added again on the first tick after the buff ends.
                if (otherBuff.IsContainBuff("Skill_15") == false)
                {
                    GameObject monsterCenter = csSkillEffectManager.ShowSkill_15_1(ohterObject);
                    otherBuff.AddBuff(csCharacterBUFF.BuffContainer.CreateBuffInfo("Skill_15", monsterCenter, true, 10f, 0f));
                }
            }
            

        }

        //강제 파괴
        this.ReleaseObject();
    }

    void ReleaseObject()
    {
        // Destroying the object ends the coroutine and triggers OnDisable, which unsubscribes.
        Destroy(this.gameObject);
    }

    /// <summary>
    /// Box query with half extents (4, 1, 0), centred 0.5 above this object. It keeps objects with
    /// a csHPBase whose type is hostile to the owner.
    /// </summary>
    public List<GameObject> CheckMonsterSight()
    {
        Vector3 boxHalf = new Vector3(4f, 1f, 0f);
        Vector3 checkPos = transform.position;
        checkPos.y += 0.5f;

        //OverlapBox : 박스 모양의 사각형 충돌체크 방식
        Collider[] insightContainer =Physics.OverlapBox(checkPos, boxHalf);
        List<GameObject> monsterContainer = new List<GameObject>();

        // An object with several colliders in the box is added once per collider.
        for (int i = 0; i < insightContainer.Length; i++)
        {
            Collider insight = insightContainer[i];

            //탐색된 오브젝트에 CharacterType이 없다면 패스
            if (insight.GetComponent<csHPBase>() == null )
            {
                continue;
            }
            

            csHPBase.CharacterType characterType = insight.GetComponent<csHPBase>().GetCharacterType();
            //몬스터가 토템을 공격할 수 있다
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
    /// Example: a critical draw of 250 from a 200–300 range, with no "total_skill_per", stays 250.
    /// With total_skill_per 80 it becomes 250 × 80 / 100 = 200.
    /// </summary>
    public Dictionary<string,string> CreateDamageInfo()
    {
        Dictionary<string, string> infoDamage = new Dictionary<string, string>();
        float cri_per = float.Parse(mInfo["total_cri_per"]);
        // Random.Range on floats includes 100, so a chance of 100 or more makes every roll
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

        // ADD_DAMAGE is passed through unchanged whether or not the hit is critical.
        infoDamage["ADD_DAMAGE"] = mInfo["ADD_DAMAGE"];
        return infoDamage;
    }

    /// <summary>
    /// Single-target hit with knockback always on at strength 20.
    /// </summary>
    public virtual void HitTheMonster(GameObject _monsterObject)
    {
        Dictionary<string, string> infoDamage = CreateDamageInfo();

        //여기 데미지 계산(기획계산에서 해당데미지 OK)
        csHPBase otherHP = _monsterObject.GetComponent<csHPBase>();
        otherHP.Hit(gameObject, csStringUtill.DoubleToBigInteger(double.Parse(infoDamage["DAMAGE"])), infoDamage["STATE"] == "CRI" ? true : false, new BigInteger(infoDamage["ADD_DAMAGE"]), true, 20f);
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
