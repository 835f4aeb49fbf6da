/*
 * Runs one party hero as a fighter that acts on its own. InitCharacter loads the hero's stats from
 * a string dictionary. DetectTarget, MoveToTarget and TryToAttack then hand control to each other
 * through movement, animation and timer callbacks. DetectTarget picks the nearest monster from the
 * monster factory. It attacks that monster inside the hero's range and walks toward it inside the
 * detecting range. Otherwise the hero wanders through IdleAction and checks again every 0.1
 * seconds. After each attack animation the hero deals melee, projectile or area damage by its
 * equip and thrown types, then waits out the attack delay and checks the target again. These steps
 * share mCurrentStatus, mTargetObject and the attacking flag on csCharacterMove. Die and
 * RealDieProcess end this loop, and MoveNextMap and ResumeToBattle pause and restart it.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class csPartyMemberAI : csHeroBase
{
    public enum PartyStatus{
        PartyStatus_Idle,
        PartyStatus_FollowTarget,
        PartyStatus_Attack,
        PartyStatus_Attack_Waiting,
        PartyStatus_WaitingDie,
        PartyStatus_Die,
        PartyStatus_MoveNextMap,
        PartyStatus_IdleWait,
    }

    public csPlayerController mPlayerController;
    /// <summary>
    /// The current monster. Unity's null check also treats a destroyed monster as null, and that is
    /// how every callback below notices that a monster is gone.
    /// </summary>
    public GameObject mTargetObject;
    public Transform Body;
    public GameObject mHpProgressPivot;
    public csDefaultHPProgress mHpProgress;
    public GameObject mTombObject;

    /// <summary>
    /// Stat strings keyed by name. Most methods parse values from it on each call, so a missing key
    /// throws KeyNotFoundException and a malformed number throws FormatException.
    /// </summary>
    public Dictionary<string,string> mHeroInfoContainer = new Dictionary<string,string>();

    /// <summary>
    /// InitCharacter overwrites this from "range". It sets the length of the area-skill box and the
    /// gizmo size, while the distance checks read "range" from the dictionary directly.
    /// </summary>
    public float mAttackRange = 2f;
    public float mDetectingRange = 5f;

    /// <summary>
    /// Only IdleWait lets IdleAction start a wander move. The other values this class sets are
    /// Idle, WaitingDie, Die and MoveNextMap, and callers read them through GetCharacterState.
    /// </summary>
    PartyStatus mCurrentStatus = PartyStatus.PartyStatus_IdleWait;

    float mMonsterDetectInterval = 0.1f;

    /// <summary>
    /// Must run before the AI loop, since nearly every method reads the dictionary it stores.
    /// "range", "detecting_range" and "total_hp" are required. "total_move_spd" is optional and is
    /// applied only when a csCharacterMove component is present.
    /// </summary>
    public void InitCharacter(string _heroKey, Dictionary<string,string> _heroIfno) {
        mHeroInfoContainer = _heroIfno;

        csCharacterMove move = gameObject.GetComponent<csCharacterMove>();
        if(move != null) {
            if(mHeroInfoContainer.ContainsKey("total_move_spd")) {
                move.SettingMoveSpeed(float.Parse(mHeroInfoContainer["total_move_spd"]) );
            }
        }
        mAttackRange = float.Parse(mHeroInfoContainer["range"]);
        mDetectingRange = float.Parse(mHeroInfoContainer["detecting_range"]);

        mCurrentStatus = PartyStatus.PartyStatus_IdleWait;

        // BigInteger takes an integer string, so only the part before the first dot is kept:
        // "1520.75" becomes "1520".
        string hp = mHeroInfoContainer["total_hp"];
        if(hp.Contains(".")) {
            hp = hp.Split('.')[0];
        }
        InitHP(new BigInteger(hp));

        Debug.Log( _heroKey + " HP : " + hp);

        mTombObject.gameObject.SetActive(false);

        // Starts the detect, move and attack loop. The HP bar is created only after this call
        // returns.
        DetectTarget();
        mHpProgress = csDefaultHPProgress.CreatePartyProgressObject(mHpProgressPivot.transform);
    }

    /// <summary>
    /// Seconds between attacks, as the reciprocal of "total_ats": "2" gives 0.5 and "0.8" gives
    /// 1.25. An empty stat dictionary falls back to 5 seconds.
    /// </summary>
    float GetAttackDelay() {
        if(mHeroInfoContainer.Count == 0) {
            return 5f;
        }
        string attackDelay = mHeroInfoContainer["total_ats"];

        float Speed = 1f / float.Parse(attackDelay);

        return Speed;
    }

    /// <summary>
    /// Keeps the current target if it still exists, otherwise takes the nearest monster. Example
    /// with detecting_range 5 and range 2: distance 1.5 attacks, 3 walks closer, and 6 drops the
    /// target and idles. Each path that neither attacks nor moves calls this method again in 0.1
    /// seconds, which is the polling loop while no monster is near.
    /// </summary>
    public void DetectTarget() {
        if(mTargetObject == null) {
            mTargetObject = FindTargetObject();
        } 
        if(mTargetObject != null) {
            csCharacterMove move = gameObject.GetComponent<csCharacterMove>();
            float detectingRange = float.Parse(mHeroInfoContainer["detecting_range"]);
            float attackRange = float.Parse(mHeroInfoContainer["range"]);
            // Vector2.Distance ignores depth, so only the x/y layout counts.
            float distance = Vector2.Distance(transform.position, mTargetObject.transform.position);
            if(distance < detectingRange) {
                if(distance < attackRange) {
                    TryToAttack(mTargetObject);
                } else {
                    MoveToTarget(mTargetObject);
                }
            } else {
                mTargetObject = null;
                IdleAction();
                Invoke("DetectTarget", 0.1f );
            }
            
        } else {
            IdleAction();
            Invoke("DetectTarget", 0.1f );
        }
    }

    /// <summary>
    /// Picks a random x between -9 and 9 at y 0. On arrival it goes back to IdleWait and calls
    /// itself, which makes an endless wander loop. Switching to Idle first means the repeated calls
    /// from DetectTarget's 0.1-second polling do nothing while a wander move is under way. If
    /// csCharacterMove is not idle, the status stays Idle and no wander starts until something sets
    /// IdleWait again.
    /// </summary>
    public void IdleAction() {
        if(mCurrentStatus == PartyStatus.PartyStatus_IdleWait) {
            mCurrentStatus = PartyStatus.PartyStatus_Idle;
            csCharacterMove move = gameObject.GetComponent<csCharacterMove>();

            csCharacterMove.MoveType currentMove = move.GetCurrentState();
            if(currentMove == csCharacterMove.MoveType.MoveType_Idle) {
                Vector2 view = transform.position;
                view.x = UnityEngine.Random.Range(-9f, 9f);
                view.y = 0f;
                move.MoveToPosition(view,0.5f, ()=>{
                    Debug.Log("MoveToPositionMoveToPosition  ");
                    mCurrentStatus = PartyStatus.PartyStatus_IdleWait;
                    IdleAction();
                });

                // Avoids restarting a walk cycle that MoveAnim is already looping.
                csCharacterRenderer renderer = gameObject.GetComponent<csCharacterRenderer>();
                if(renderer.GetAnimState() != csCharacterRenderer.AnimState.AnimState_Walk) {
                    MoveAnim();
                }
            }
        } else if(mCurrentStatus == PartyStatus.PartyStatus_Idle) {

        }
    }

    private void RunningIdle() {

    }

    /// <summary>
    /// Finds the nearest monster in the factory list. A single candidate skips the sort. With more,
    /// a copy is sorted by ascending distance, so the factory's own list order stays as it is.
    /// </summary>
    GameObject FindTargetObject() {
        List<GameObject> list = csMonsterFactoryController.GetMonsterFactoryController().GetMonsterList();

        if(list.Count <= 0) {
            return null;
        } else if(list.Count == 1) {
            return list[0];
        } else {
            var orderList = new List<GameObject>(list);
            orderList.Sort(delegate(GameObject _item1, GameObject _item2) {
                    float distance1 = Vector2.Distance(_item1.transform.position,transform.position);
                    float distance2 = Vector2.Distance(_item2.transform.position,transform.position);

                    if(distance1 > distance2) {
                        return 1;
                    } else if(distance1 < distance2) {
                        return -1;
                    } else {
                        return 0;
                    }
                });
            return orderList[0];
        }
    }

    void Update(){

    }

    /// <summary>
    /// Every HP change refreshes the party HP bar from mCurrentHp and mMaxHp, so mHpProgress has to
    /// exist by the time HP changes.
    /// </summary>
    public override void SetHP(BigInteger _hp) {
        base.SetHP(_hp);
        float hp = csStringNumberConverter.GetDevideBigInteger(mCurrentHp,mMaxHp,2);
        mHpProgress.SetValue(hp);
    }

    /// <summary>
    /// Swaps the body for the tomb and disables the CharacterController, csCharacterMove and
    /// csCharacterRenderer. Final removal waits 10 seconds, and the IsInvoking check keeps a second
    /// Die call from queuing it twice.
    /// </summary>
    public override void Die() {
        base.Die();
        mTombObject.SetActive(true);
        Body.gameObject.SetActive(false);

        gameObject.GetComponent<CharacterController>().enabled = false;
        gameObject.GetComponent<csCharacterMove>().enabled = false;
        gameObject.GetComponent<csCharacterRenderer>().enabled = false;

        mCurrentStatus = PartyStatus.PartyStatus_WaitingDie;

        

        if(!IsInvoking("RealDieProcess")) {
            Invoke("RealDieProcess", 10f);
        }
    }

    /// <summary>
    /// Can run from the timer or be called directly. Cancelling the pending invoke first keeps a
    /// direct call from being followed by a second run later.
    /// </summary>
    public void RealDieProcess() {
        if(IsInvoking("RealDieProcess")) {
            CancelInvoke("RealDieProcess");
        }

        Destroy(mHpProgress.gameObject);

        mCurrentStatus = PartyStatus.PartyStatus_Die;
        csPlayerController.GetInstance().PlayerObjectIsDie(gameObject, false);
    }

    /// <summary>
    /// Walks toward mTargetObject and stops at a random distance between 0 and the "range" stat, so
    /// each approach ends at a different spot. On arrival it attacks, or searches for a new target
    /// if the monster was destroyed on the way.
    /// </summary>
    public void MoveToTarget(GameObject _targetObject) {
        if(IsDIE()) {
            return;
        }

        csCharacterMove move = gameObject.GetComponent<csCharacterMove>();
        float attackRange = float.Parse(mHeroInfoContainer["range"]);
        move.MoveToTargetObject(mTargetObject, UnityEngine.Random.Range(0f, attackRange), ()=>{
            if(mTargetObject == null) {
                DetectTarget();
            } else {
                TryToAttack(mTargetObject);
            }
        });
        MoveAnim();
    }

    /// <summary>
    /// Loops the walk animation: each time a walk sequence ends, it plays again while
    /// csCharacterMove is not idle, so it stops once the move finishes.
    /// </summary>
    public void MoveAnim() {

        if(IsDIE()) {
            return;
        }

        gameObject.GetComponent<csCharacterRenderer>().AnimWalk (_seqTime => {
            csCharacterMove move = gameObject.GetComponent<csCharacterMove>();
            if(move.GetCurrentState() != csCharacterMove.MoveType.MoveType_Idle) {
                MoveAnim();
            }
        });
    }

    /// <summary>
    /// The attacking flag on csCharacterMove blocks overlapping attacks, such as a delayed
    /// re-attack arriving while an attack animation is still playing. The flag is cleared as soon
    /// as the animation callback runs.
    /// </summary>
    public void TryToAttack(GameObject _targetMonster) {
        if(IsDIE()) {
            return;
        }

        csCharacterMove playMove = gameObject.GetComponent<csCharacterMove>();
        if(playMove.GetAttackingState()) {
            Debug.Log("테스트 1");
            return;
        }
        playMove.SetAttackingState(true);

        if(mTargetObject != null) {


            // Flips the body to face the target: x scale -1 when the target is to the left, 1
            // otherwise. The projectile and area-effect directions below are read back from this
            // scale.
            Vector2 targetDirection = new Vector2(transform.position.x > mTargetObject.transform.position.x ?  -1 : 1, 1);
            Body.transform.localScale = targetDirection;
        }

        csCharacterRenderer renderer = gameObject.GetComponent<csCharacterRenderer>();
        renderer.AnimAttack(_seqTime=> {
            playMove.SetAttackingState(false);
            // A monster destroyed during the animation takes no damage and gets no re-attack, and
            // the hero goes straight back to target search.
            if(_targetMonster == null) {
                mTargetObject = null;

                DetectTarget();
            } else {
                string equipType = mHeroInfoContainer["equip_type"];

                // Staff and Bow heroes attack by thrown_type, and any other equip type hits
                // mTargetObject directly in melee. A Staff or Bow thrown_type not listed here
                // fires nothing but still takes the re-attack path below.
                if(equipType == "Staff" || equipType == "Bow") {

                    string thrownType = mHeroInfoContainer["thrown_type"];

                    if(thrownType == "Skill_DefaultMagicEffect") {
                        // Projectile types pass the raw stat strings from
                        // CreateInfoThrowSkillType, not a rolled damage value, and aim by the
                        // body's facing.
                        Dictionary<string,string> damageInfo = CreateInfoThrowSkillType();
                        csSkillEffectManager.ShotTheThown(gameObject, "Skill_DefaultMagicEffect", 
                            (Body.transform.localScale.x  > 0 ? csThrowBase.Direction.Direction_Right :csThrowBase.Direction.Direction_Left), 
                            damageInfo, "Monster");
                    } else if(thrownType == "Skill_ArrowBase") {
                        Dictionary<string,string> damageInfo = CreateInfoThrowSkillType();
                        csSkillEffectManager.ShotTheThown(gameObject, "Skill_ArrowBase", 
                            (Body.transform.localScale.x  > 0 ? csThrowBase.Direction.Direction_Right :csThrowBase.Direction.Direction_Left), 
                            damageInfo, "Monster");
                    } else if(thrownType == "Skill_SueAtk") {
                        // The area skills pick the nearest monster inside the facing box of
                        // mAttackRange, which can differ from mTargetObject. With nothing in the
                        // box they poll again in 0.1s instead of the re-attack scheduling below.
                        List<GameObject> targetMonsters = GetEnableAttackInsight("Monster", mAttackRange);
                        if(targetMonsters.Count == 0) {
                            Debug.Log("이펙트 공격 할 몬스터가 없다.");
                            Invoke("DetectTarget", 0.1f );
                            return;
                        }
                        if(targetMonsters.Count > 1) {
                            targetMonsters.Sort(delegate(GameObject _item1, GameObject _item2) {
                                    float distance1 = Vector3.Distance(transform.position,_item1.transform.position);
                                    float distance2 = Vector3.Distance(transform.position,_item2.transform.position);

                                    if(distance1 > distance2) {
                                        return 1;
                                    } else if(distance1 < distance2) {
                                        return -1;
                                    } else {
                                        return 0;
                                    }
                                });
                        }
                        // The nearest monster in the box takes the hit, even when several are
                        // inside.
                        GameObject targetMonsterObject = targetMonsters[0];
                        csMonsterBase baseObject = targetMonsterObject.GetComponent<csMonsterBase>();
                        Dictionary<string,string> damageInfo = CreateDamageInfo();
                        // Damage is applied at once, before the visual effect, and the effect
                        // callback does nothing.
                        baseObject.Hit(gameObject, csStringUtill.DoubleToBigInteger(double.Parse(damageInfo["DAMAGE"])), damageInfo["STATE"] == "CRI" ? true : false, GetIgnoreDefDmg(), true);

                        csSkillEffectManager.ShotTheEffectDefault(gameObject, "Skill_SueAtk", 
                            (Body.transform.localScale.x  > 0 ? csAttackEffectBase.Direction.Direction_Right :csAttackEffectBase.Direction.Direction_Left), 
                            (GameObject _target)=>{
                        });

                    } else if(thrownType == "Skill_Hellen_Root") {
                        List<GameObject> targetMonsters = GetEnableAttackInsight("Monster", mAttackRange);
                        if(targetMonsters.Count == 0) {
                            Debug.Log("이펙트 공격 할 몬스터가 없다.");
                            Invoke("DetectTarget", 0.1f );
                            return;
                        }
                        if(targetMonsters.Count > 1) {
                            targetMonsters.Sort(delegate(GameObject _item1, GameObject _item2) {
                                    float distance1 = Vector3.Distance(transform.position,_item1.transform.position);
                                    float distance2 = Vector3.Distance(transform.position,_item2.transform.position);

                                    if(distance1 > distance2) {
                                        return 1;
                                    } else if(distance1 < distance2) {
                                        return -1;
                                    } else {
                                        return 0;
                                    }
                                });
                        }
                        GameObject targetMonsterObject = targetMonsters[0];
                        csMonsterBase baseObject = targetMonsterObject.GetComponent<csMonsterBase>();
                        Dictionary<string,string> damageInfo = CreateDamageInfo();
                        baseObject.Hit(gameObject, csStringUtill.DoubleToBigInteger(double.Parse(damageInfo["DAMAGE"])), damageInfo["STATE"] == "CRI" ? true : false, GetIgnoreDefDmg(), true);
                        
                        // Unlike Skill_SueAtk, this effect is spawned on the struck monster
                        // instead of on the hero.
                        csSkillEffectManager.ShotTheEffectDefault(targetMonsterObject, "Skill_Hellen_Root", 
                            (Body.transform.localScale.x  > 0 ? csAttackEffectBase.Direction.Direction_Right :csAttackEffectBase.Direction.Direction_Left), 
                            (GameObject _target)=>{
                            }
                        );
                        
                    } else if(thrownType == "Skill_Saint_ArrowBase") {
                        Dictionary<string,string> damageInfo = CreateInfoThrowSkillType();
                        csSkillEffectManager.ShotTheThown(gameObject, "Skill_Saint_ArrowBase", 
                            (Body.transform.localScale.x  > 0 ? csThrowBase.Direction.Direction_Right :csThrowBase.Direction.Direction_Left), 
                            damageInfo, "Monster");
                    } else if(thrownType == "Skill_WaterMagicEffect") {
                        Dictionary<string,string> damageInfo = CreateInfoThrowSkillType();
                        csSkillEffectManager.ShotTheThown(gameObject, "Skill_WaterMagicEffect", 
                            (Body.transform.localScale.x  > 0 ? csThrowBase.Direction.Direction_Right :csThrowBase.Direction.Direction_Left), 
                            damageInfo, "Monster");
                    } else if(thrownType == "Skill_Haide_Attack") {
                        Dictionary<string,string> damageInfo = CreateInfoThrowSkillType();
                        csSkillEffectManager.ShotTheThown(gameObject, "Skill_Haide_Attack", 
                            (Body.transform.localScale.x  > 0 ? csThrowBase.Direction.Direction_Right :csThrowBase.Direction.Direction_Left), 
                            damageInfo, "Monster");
                    }
                } else {
                    AttackMonster(mTargetObject);
                }

                // If the target is already gone, a new target search replaces the delayed
                // re-attack.
                if(mTargetObject == null) {
                    mTargetObject = null;
                    DetectTarget();
                } else {
                    // Resetting to IdleWait lets IdleAction wander again once no target is left.
                    mCurrentStatus = PartyStatus.PartyStatus_IdleWait;

                    // The attack animation's own length counts toward the delay. Example:
                    // total_ats "0.8" gives 1.25 seconds, and with a _seqTime of 0.5 the wait is
                    // 0.75. A negative result is clamped to 0, so the next attack follows at once.
                    float delay = GetAttackDelay() - _seqTime;
                    if(delay < 0) {
                        delay = 0;
                    }

                    // After the wait the range is checked again, since the monster may have moved:
                    // inside "range" the hero attacks, outside it walks back to the monster.
                    StartCoroutine(AttackActionDelay(()=>{
                        if(mTargetObject == null) {
                            DetectTarget();
                        } else {
                            float attackRange = float.Parse(mHeroInfoContainer["range"]);
                            float distance = Vector2.Distance(transform.position, mTargetObject.transform.position);
                            if(distance < attackRange) {
                                TryToAttack(mTargetObject);
                            } else {
                                MoveToTarget(mTargetObject);
                            }
                        }
                    },  delay) ); 
                }
            }
        });
    }

    /// <summary>
    /// Rolls a hit from a uniform roll between 0 and 100. A roll at or under "total_cri_per" is
    /// critical and draws damage between the critical min and max. Any other roll draws damage
    /// between the normal attack min and max. Example: total_cri_per "25" and a roll of 17.3 gives
    /// STATE "CRI". Values are returned as strings, and callers parse DAMAGE back with
    /// double.Parse.
    /// </summary>
    public Dictionary<string, string> CreateDamageInfo() {
        Dictionary<string, string> returnObject = new Dictionary<string, string>();
        float critical_rate = float.Parse(mHeroInfoContainer["total_cri_per"]);
        
        if(UnityEngine.Random.Range(0f,100f) <= critical_rate) {
            double damage = csStringUtill.GetRandomNumber(double.Parse(mHeroInfoContainer["total_cri_dmg_min"]), double.Parse(mHeroInfoContainer["total_cri_dmg_max"]));
            returnObject["STATE"] = "CRI";
            returnObject["DAMAGE"] = damage.ToString();
        } else {
            double damage = csStringUtill.GetRandomNumber(double.Parse(mHeroInfoContainer["total_att_min"]), double.Parse(mHeroInfoContainer["total_att_max"]));
            returnObject["STATE"] = "NORMAL";
            returnObject["DAMAGE"] = damage.ToString();
        }
        // ADD_DAMAGE mirrors GetIgnoreDefDmg. The melee and area callers here pass GetIgnoreDefDmg
        // to Hit separately.
        returnObject["ADD_DAMAGE"] = GetIgnoreDefDmg().ToString();
        
        return returnObject;
    }
    
    /// <summary>
    /// Copies the raw attack and critical stat strings for ShotTheThown instead of a rolled damage
    /// value. total_skill_per is fixed at "100", and ADD_DAMAGE carries the ignore-defense damage.
    /// </summary>
    public Dictionary<string, string> CreateInfoThrowSkillType() {
        Dictionary<string,string> damageInfo = new Dictionary<string,string>();
        damageInfo["total_cri_per"] = mHeroInfoContainer["total_cri_per"];
        damageInfo["total_cri_dmg_max"] = mHeroInfoContainer["total_cri_dmg_max"];
        damageInfo["total_cri_dmg_min"] = mHeroInfoContainer["total_cri_dmg_min"];
        damageInfo["total_att_min"] = mHeroInfoContainer["total_att_min"];
        damageInfo["total_att_max"] = mHeroInfoContainer["total_att_max"];

        damageInfo["total_skill_per"] = "100"; 

        damageInfo["ADD_DAMAGE"] = GetIgnoreDefDmg().ToString();

        return damageInfo;
    }

    public delegate void ActionListener();

    /// <summary>
    /// Runs the listener once after _delay seconds of scaled game time. As a coroutine on this
    /// MonoBehaviour, it stops if the object is destroyed or deactivated first.
    /// </summary>
    IEnumerator AttackActionDelay(ActionListener  _listener, float _delay) {
        yield return new WaitForSeconds(_delay);
        _listener();
    }

    public void Attack_CloseRange() {
    }

    /// <summary>
    /// Finds colliders tagged _tagType in a box in front of the hero. OverlapBox takes half
    /// extents, so the box is _length wide, 2 tall and flat in depth. It is centred 0.5 above the
    /// hero and pushed half its width toward the facing side. Example: _length 2, facing right from
    /// x 0, covers x 0 to 2 and y -0.5 to 1.5 relative to the hero. Only 3D physics colliders are
    /// found.
    /// </summary>
    public List<GameObject> GetEnableAttackInsight(string _tagType, float _length = 2f) {
        Vector3 boxSize = new Vector3((_length / 2), 1f, 0f); 
        Vector3 boxPos = transform.position; 
        boxPos.y += 0.5f;

        Vector3 direction = Body.localScale;
        if(direction.x > 0) {
            boxPos.x += (_length / 2);
        } else {
            boxPos.x -= (_length / 2);
        }

        List<GameObject> monsters = new List<GameObject>();
        Collider[] colls = Physics.OverlapBox(boxPos, boxSize);
        foreach(Collider coll in colls) {
            if(coll.tag == _tagType) {
                monsters.Add(coll.gameObject);
            }
        }

        return monsters;
    }
    /// <summary>
    /// Melee hit on the given monster. It rolls damage with CreateDamageInfo and passes it to
    /// csMonsterBase.Hit as a BigInteger, with the critical flag and the ignore-defense damage.
    /// </summary>
    void AttackMonster(GameObject _monsterObject) {
        if(IsDIE()) {
            return;
        }

        Dictionary<string,string> damageInfo = CreateDamageInfo();

        csMonsterBase baseObject = _monsterObject.GetComponent<csMonsterBase>();
        baseObject.Hit(gameObject, csStringUtill.DoubleToBigInteger(double.Parse(damageInfo["DAMAGE"])), damageInfo["STATE"] == "CRI" ? true : false, GetIgnoreDefDmg(), true);
    }

    /// <summary>
    /// Places a dust effect from the prefab manager at the hero's position, parented under the game
    /// field object.
    /// </summary>
    public void ShowDustEffect_Jump() {
        GameObject _fx = csGameObjectManager.GetInstance().GetGameObjectFromPrefabString("Fx_ShowDust_Default", "/fx/common");
        csPlayGameController controller = csPlayGameController.GetGameController();
        _fx.transform.parent = controller.mGameFieldObject.transform;
        _fx.transform.position = transform.position;
    }

    /// <summary>
    /// Editor view of both ranges around a point 0.5 above the hero's pivot. The radii are half of
    /// mAttackRange and mDetectingRange.
    /// </summary>
    private void OnDrawGizmos() {
        Vector3 pos = transform.position;
        pos.y += 0.5f;

        Gizmos.color = Color.red;
        Gizmos.DrawWireSphere( pos, mAttackRange / 2);

        Gizmos.color = Color.yellow;
        Gizmos.DrawWireSphere( pos, mDetectingRange / 2);
    }

    public string GetHeroKey() {
        return mHeroInfoContainer["key"];
    }

    /// <summary>
    /// Parsed as a double first, so fractional stat strings are accepted, then converted by
    /// csStringUtill.DoubleToBigInteger.
    /// </summary>
    public BigInteger GetIgnoreDefDmg() {
        return csStringUtill.DoubleToBigInteger(double.Parse(mHeroInfoContainer["total_ignore_def_dmg"]));
    }

    public PartyStatus GetCharacterState() {
        return mCurrentStatus;
    }

    /// <summary>
    /// Drops the current target and walks to _pos.x, keeping the current y. The MoveNextMap status
    /// keeps IdleAction from starting a wander until ResumeToBattle or a finished attack sets
    /// IdleWait again.
    /// </summary>
    public void MoveNextMap(Vector2 _pos) {
        mTargetObject = null;
        mCurrentStatus = PartyStatus.PartyStatus_MoveNextMap;

        csCharacterMove move = gameObject.GetComponent<csCharacterMove>();
        csCharacterMove.MoveType currentMove = move.GetCurrentState();
        Vector2 view = transform.position;
        view.x = _pos.x;
        move.MoveToNextMap(view,0.5f, ()=>{
        });
        MoveAnim();
    }

    /// <summary>
    /// Restarts the AI after a map move. IdleWait lets IdleAction wander again, the renderer's
    /// animation state is forced back to idle, and DetectTarget resumes the loop.
    /// </summary>
    public void ResumeToBattle() {
        mCurrentStatus = PartyStatus.PartyStatus_IdleWait;
        csCharacterRenderer renderer = gameObject.GetComponent<csCharacterRenderer>();
        renderer.mCurrentAnimState = csCharacterRenderer.AnimState.AnimState_Idle;
        DetectTarget();
    }
}
