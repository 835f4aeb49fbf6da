/*
 * Plays frame-by-frame walk and attack animations for one character by swapping the sprite on a
 * SpriteRenderer from coroutines. InitCharData must run first. It loads the character's sprites,
 * reads walk and attack filename tags and frame counts from the animation table, and for three
 * specific hero keys builds lists of alternative attack sequences. AnimWalk, AnimAttack and
 * AnimIdle switch mCurrentAnimState and start or stop coroutines. The coroutines share
 * mIsCoroutineAttacking, so a running walk freezes on its current frame while an attack plays.
 * Each finished sequence reports a duration in seconds through the listener passed in.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class csCharacterRenderer : MonoBehaviour {

    /// <summary>
    /// Receives the attack's total nominal duration, which is the frame count times the per-frame
    /// delay.
    /// </summary>
    public delegate void AttackDoneListener(float _seqTime);
    /// <summary>
    /// Receives the fixed walk duration of 0.5 seconds, not the time actually elapsed, which grows
    /// if an attack froze the walk.
    /// </summary>
    public delegate void WalkDoneListener(float _seqTime);
    public delegate void MovingListener();

    public enum AnimState
    {
        AnimState_Idle,
        AnimState_Walk,
        AnimState_Att,
    }

    public SpriteRenderer mCharRenderer;
    public string mCharKey;

    /// <summary>
    /// Filename pattern in which "[VALUE]" is replaced by a two-digit frame number starting at 01.
    /// </summary>
    private string mWalkTag = string.Empty;
    private int mWalkSpriteCount = 0;

    private string mAttackTag = string.Empty;
    private int mAttSpriteCount = 0;

    public AnimState mCurrentAnimState = AnimState.AnimState_Idle;

    /// <summary>
    /// While true, CoAnimWalk keeps yielding but stops advancing frames, so a walk cannot finish
    /// during an attack.
    /// </summary>
    public bool mIsCoroutineAttacking = false;
    public bool mIsCoroutineWalking = false;
    /// <summary>
    /// Non-null while a walk started by AnimWalk is tracked; AnimWalk uses it to avoid starting a
    /// second walk, and AnimAttack clears it without stopping the walk itself.
    /// </summary>
    private Coroutine mWalkCoroutine = null;

    /// <summary>
    /// Per-frame delay for table-driven attacks, read once when an attack starts; the three custom
    /// hero keys use a fixed 0.03 instead.
    /// </summary>
    public float mAttackSpeed = 0.03f;

    /// <summary>
    /// One inner list per alternative attack sequence, each holding full sprite names in play
    /// order; filled only for the three custom hero keys.
    /// </summary>
    List<List<string>> mCustomHeroInfoContainer = new List<List<string>>();

    // Use this for initialization
    void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}

    /// <summary>
    /// AnimWalk and AnimAttack return early while mCharKey is empty, so this must run first. Throws
    /// if the key has no row in the anim render table or if a count field is not an integer.
    /// </summary>
    public void InitCharData (string _charKey)
    {
        mCharKey = _charKey;

        //이름에 해당하는 스프라이트 파일 먼저 로드한다
        csSpriteRESManager.GetInstance().InitLoadCharSprite(_charKey);

        // These keys play hand-listed attack sequences instead of the table's attack tag;
        // AnimAttack checks the same three keys to choose the coroutine.
        if(mCharKey == "Hero_56" || mCharKey == "Hero_59" || mCharKey == "Hero_61")
        {
            // Runs after mCharKey is assigned above, because InitCustomHeroInfo branches on the
            // field rather than its argument. It appends to the container without clearing it, so
            // each call adds three more sequences.
            InitCustomHeroInfo(mCharKey);
        }

        Dictionary<string, Dictionary<string, string>> animInfoSet = csTableManager.GetInstance().GetTableDataDic(csTableManager.TABLEKEY.TABLEKEY_Anim_RenderInfo);

        Dictionary<string, string> currentCharInfoSet = animInfoSet[mCharKey];

        mWalkTag = currentCharInfoSet["walk_sprite_tag"];
        mAttackTag = currentCharInfoSet["att_sprite_tag"];

        // A count is how many numbered frames exist; for a count of 8 the attack plays frames 01
        // to 08.
        mAttSpriteCount = int.Parse(currentCharInfoSet["att_sprite_cnt"]);
        mWalkSpriteCount = int.Parse(currentCharInfoSet["walk_sprite_cnt"]);

        // 기본 이미지를 설정한다 (전진 1번째 파일)
        String fileNameString = mWalkTag.Replace("[VALUE]", "01");
        mCharRenderer.sprite = csSpriteRESManager.GetInstance().GetSprite(fileNameString);
    }

    /// <summary>
    /// A repeat call while a walk is tracked only restores the Walk state; the new listener is
    /// dropped and the running walk keeps its original one.
    /// </summary>
    public void AnimWalk(WalkDoneListener _listener)
    {
        //이름 초기화가 안됐으면 실행하지 않는다
        if (mCharKey == string.Empty)
        {
            return;
        }

        //공격 도중에 걸으려는 시도는 막는다
        if (mCurrentAnimState == AnimState.AnimState_Att)
        {
            return;
        }

        //이전 코루틴이 있다면 새 상태만 걷기로 바꾸고 재시작은 하지 않는다
        if(mWalkCoroutine != null)
        {
            mCurrentAnimState = AnimState.AnimState_Walk;

            return;
        }

        //걷기로모드를 바꾸고 걷기 코루틴을 연다
        mCurrentAnimState = AnimState.AnimState_Walk;
        // CoAnimWalk leaves mCurrentAnimState at Walk when it ends but nulls mWalkCoroutine, so
        // the next call starts a fresh cycle.
        mWalkCoroutine = StartCoroutine(CoAnimWalk(_listener));
    }

    /// <summary>
    /// Ignored while an attack runs. A walk in progress is not stopped here: it is frozen through
    /// mIsCoroutineAttacking and later ended by AnimIdle when the attack finishes, so that walk's
    /// listener never fires.
    /// </summary>
    public void AnimAttack(AttackDoneListener _listener)
    {
        //이름 초기화가 안됐으면 실행하지 않는다
        if (mCharKey == string.Empty)
        {
            return;
        }

        //공격 도중의 공격 명령은 막는다
        if (mCurrentAnimState == AnimState.AnimState_Att)
        {
            return;
        }

        //공격 첫 부분에 무조건 걷기를 끊음
        mCurrentAnimState = AnimState.AnimState_Att;

        //기존에 혹시 걷기 코루틴이 있다면 리셋되었으니 새로 열어야 한다
        mWalkCoroutine = null;

        if (mCharKey == "Hero_56" || mCharKey == "Hero_59"  || mCharKey == "Hero_61")
        {
            //공격 코루틴을 연다
            StartCoroutine(CoAnimAttack_CustomMain(_listener));
        }
        else
        {
            //공격 코루틴을 연다
            StartCoroutine(CoAnimAttack(_listener));
        }
    }

    /// <summary>
    /// Stops every coroutine on this component, walk or attack, without calling their listeners,
    /// and shows walk frame 01 as the resting pose.
    /// </summary>
    public void AnimIdle()
    {
        //모든 코루틴을 종료
        StopAllCoroutines();
        mIsCoroutineAttacking = false;
        mIsCoroutineWalking = false;
        mWalkCoroutine = null;

        mCurrentAnimState = AnimState.AnimState_Idle;

        // 기본 이미지를 설정한다 (전진 1번째 파일)
        String fileNameString = mWalkTag.Replace("[VALUE]", "01");
        mCharRenderer.sprite = csSpriteRESManager.GetInstance().GetSprite(fileNameString);
    }

    /// <summary>
    /// _listener must be non-null because it is called directly at the end.
    /// </summary>
    IEnumerator CoAnimWalk (WalkDoneListener _listener)
    {
        mIsCoroutineWalking = true;

        float speed = 0.5f;
        int maxSpriteCount = mWalkSpriteCount;
        // Splits the half second evenly across frames: with 5 walk frames each stays 0.1 seconds.
        // With 0 frames the loop is skipped and the listener fires at once.
        float devideTime = (float)speed / maxSpriteCount;
        int currentIndex = 0;

        while (currentIndex < maxSpriteCount)
        {
            if(!mIsCoroutineAttacking)
            {
                // Incremented before the name is built, so frames run from 01 to maxSpriteCount;
                // PadLeft only pads, so frame 100 stays "100".
                currentIndex++;

                // 파일 이름 만들기
                String padNum = currentIndex.ToString().PadLeft(2, '0'); //2자리수 맞추기
                String fileNameString = mWalkTag.Replace("[VALUE]", padNum);
                mCharRenderer.sprite = csSpriteRESManager.GetInstance().GetSprite(fileNameString);
            }

            // The wait also runs while frozen, so an attack delays the walk by whole devideTime
            // steps.
            yield return new WaitForSeconds(devideTime);
        }

        //걷기가 완료된 상태
        mIsCoroutineWalking = false;
        // Cleared before the listener runs, so a listener that calls AnimWalk can start a new
        // walk.
        mWalkCoroutine = null;

        //완료호출
        _listener(speed);
    }

    /// <summary>
    /// The first frame is shown immediately and the last one is held for one full delay before
    /// AnimIdle resets the pose; with mAttackSpeed 0.03 and 8 frames the listener gets 0.24.
    /// </summary>
    IEnumerator CoAnimAttack (AttackDoneListener _listener)
    {
        mIsCoroutineAttacking = true;

        float speed = mAttackSpeed;
        int maxSpriteCount = mAttSpriteCount;

        int currentIndex = 0;

        while (currentIndex < maxSpriteCount)
        {
            currentIndex++;

            // 파일 이름 만들기
            String padNum = currentIndex.ToString().PadLeft(2, '0'); //2자리수 맞추기
            String fileNameString = mAttackTag.Replace("[VALUE]", padNum);
            mCharRenderer.sprite = csSpriteRESManager.GetInstance().GetSprite(fileNameString);

            yield return new WaitForSeconds(speed);
        }

        // Stops all coroutines on this component, including a walk frozen during the attack, and
        // sets the state back to Idle so new walk or attack calls are accepted.
        AnimIdle();

        // Cleared again after AnimIdle, so walk frames stay frozen until the attack sprite sequence
        // has fully played.
        mIsCoroutineAttacking = false;

        //완료호출
        _listener(speed * maxSpriteCount);
    }

    /// <summary>
    /// Picks one stored sequence at random and plays its names exactly as listed, at a fixed 0.03
    /// seconds per frame regardless of mAttackSpeed.
    /// </summary>
    IEnumerator CoAnimAttack_CustomMain(AttackDoneListener _listener)
    {
        mIsCoroutineAttacking = true;

        float speed = 0.03f;

        //랜덤으로 한 애니메이션을 뽑는다
        int itemIndex = UnityEngine.Random.Range(0, mCustomHeroInfoContainer.Count);
        List<string> fileContainer = mCustomHeroInfoContainer[itemIndex];
        // The reported duration follows from this count: a 7-frame sequence gives 0.21 seconds, a
        // 10-frame one 0.3.
        int maxSpriteCount = fileContainer.Count;

        int currentIndex = 0;

        while (currentIndex < maxSpriteCount)
        {
            string fileNameString = fileContainer[currentIndex];

            mCharRenderer.sprite = csSpriteRESManager.GetInstance().GetSprite(fileNameString);

            currentIndex++;

            yield return new WaitForSeconds(speed);
        }

        AnimIdle();

        mIsCoroutineAttacking = false;

        //완료호출
        _listener(speed * maxSpriteCount);
    }


    /// <summary>
    /// The state stays Walk after a walk finishes and becomes Idle only through AnimIdle.
    /// </summary>
    public AnimState GetAnimState ()
    {
        return mCurrentAnimState;
    }


    public void InitCustomHeroInfo (string _heroKey)
    {
        // Hero_56 gets three 7-frame sequences; Hero_59 and Hero_61 each get one 10-frame sequence
        // followed by two 7-frame ones. Any other key adds nothing.
        if (mCharKey == "Hero_56")
        {
            List<string> attList1 = new List<string>();

            attList1.Add("chara_ss_attack_02_1_01");
            attList1.Add("chara_ss_attack_02_1_02");
            attList1.Add("chara_ss_attack_02_1_03");
            attList1.Add("chara_ss_attack_02_1_04");
            attList1.Add("chara_ss_attack_02_1_05");
            attList1.Add("chara_ss_attack_02_1_06");
            attList1.Add("chara_ss_attack_02_1_07");

            List<string> attList2 = new List<string>();

            attList2.Add("chara_ss_attack_02_2_01");
            attList2.Add("chara_ss_attack_02_2_02");
            attList2.Add("chara_ss_attack_02_2_03");
            attList2.Add("chara_ss_attack_02_2_04");
            attList2.Add("chara_ss_attack_02_2_05");
            attList2.Add("chara_ss_attack_02_2_06");
            attList2.Add("chara_ss_attack_02_2_07");

            List<string> attList3 = new List<string>();
            attList3.Add("chara_ss_attack_02_3_01");
            attList3.Add("chara_ss_attack_02_3_02");
            attList3.Add("chara_ss_attack_02_3_03");
            attList3.Add("chara_ss_attack_02_3_04");
            attList3.Add("chara_ss_attack_02_3_05");
            attList3.Add("chara_ss_attack_02_3_06");
            attList3.Add("chara_ss_attack_02_3_07");

            mCustomHeroInfoContainer.Add(attList1);
            mCustomHeroInfoContainer.Add(attList2);
            mCustomHeroInfoContainer.Add(attList3);      
        }
        else if (mCharKey == "Hero_59")
        {
            List<string> attList1 = new List<string>();

            attList1.Add("chara_ss_attack_09_01");
            attList1.Add("chara_ss_attack_09_02");
            attList1.Add("chara_ss_attack_09_03");
            attList1.Add("chara_ss_attack_09_04");
            attList1.Add("chara_ss_attack_09_05");
            attList1.Add("chara_ss_attack_09_06");
            attList1.Add("chara_ss_attack_09_07");
            attList1.Add("chara_ss_attack_09_08");
            attList1.Add("chara_ss_attack_09_09");
            attList1.Add("chara_ss_attack_09_10");

            List<string> attList2 = new List<string>();

            attList2.Add("chara_ss_attack_09_2_01");
            attList2.Add("chara_ss_attack_09_2_02");
            attList2.Add("chara_ss_attack_09_2_03");
            attList2.Add("chara_ss_attack_09_2_04");
            attList2.Add("chara_ss_attack_09_2_05");
            attList2.Add("chara_ss_attack_09_2_06");
            attList2.Add("chara_ss_attack_09_2_07");

            List<string> attList3 = new List<string>();
            attList3.Add("chara_ss_attack_09_3_01");
            attList3.Add("chara_ss_attack_09_3_02");
            attList3.Add("chara_ss_attack_09_3_03");
            attList3.Add("chara_ss_attack_09_3_04");
            attList3.Add("chara_ss_attack_09_3_05");
            attList3.Add("chara_ss_attack_09_3_06");
            attList3.Add("chara_ss_attack_09_3_07");

            mCustomHeroInfoContainer.Add(attList1);
            mCustomHeroInfoContainer.Add(attList2);
            mCustomHeroInfoContainer.Add(attList3);
        }
        else if (mCharKey == "Hero_61")
        {
            List<string> attList1 = new List<string>();

            attList1.Add("chara_ss_attack_14_01");
            attList1.Add("chara_ss_attack_14_02");
            attList1.Add("chara_ss_attack_14_03");
            attList1.Add("chara_ss_attack_14_04");
            attList1.Add("chara_ss_attack_14_05");
            attList1.Add("chara_ss_attack_14_06");
            attList1.Add("chara_ss_attack_14_07");
            attList1.Add("chara_ss_attack_14_08");
            attList1.Add("chara_ss_attack_14_09");
            attList1.Add("chara_ss_attack_14_10");

            List<string> attList2 = new List<string>();

            attList2.Add("chara_ss_attack_14_2_01");
            attList2.Add("chara_ss_attack_14_2_02");
            attList2.Add("chara_ss_attack_14_2_03");
            attList2.Add("chara_ss_attack_14_2_04");
            attList2.Add("chara_ss_attack_14_2_05");
            attList2.Add("chara_ss_attack_14_2_06");
            attList2.Add("chara_ss_attack_14_2_07");

            List<string> attList3 = new List<string>();
            attList3.Add("chara_ss_attack_14_3_01");
            attList3.Add("chara_ss_attack_14_3_02");
            attList3.Add("chara_ss_attack_14_3_03");
            attList3.Add("chara_ss_attack_14_3_04");
            attList3.Add("chara_ss_attack_14_3_05");
            attList3.Add("chara_ss_attack_14_3_06");
            attList3.Add("chara_ss_attack_14_3_07");

            mCustomHeroInfoContainer.Add(attList1);
            mCustomHeroInfoContainer.Add(attList2);
            mCustomHeroInfoContainer.Add(attList3);
        }
    }
}
