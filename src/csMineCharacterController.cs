/*
 * Runs one miner in a loop: walk to a target from the mine controller, swing until the mining time
 * has built up, walk back to the basket at x 3.2, hand in gold, and start again. iTween completion
 * callbacks (MoveEnd, BaketEnd) and animation callbacks chain the steps. Update only advances the
 * mining clock while the miner is at its target. Speed and gold grow with the miner's reinforce
 * level.
 */
using UnityEngine;
using System.Collections.Generic;

public class csMineCharacterController : MonoBehaviour
{
    public csCharacterRenderer mRenderer;
    public GameObject mAttEff;

    private float mMoveSpeed;

    private bool mUpdateState = false;
    private float mUpdateTime;

    private float mMiningTime;
    public string mMinerKey = string.Empty;

    private float mTime = 0.1f;
    private float mIngTime;
    private GameObject mTargetPos;
    private bool mMoveAnim;

    private Dictionary<string, string> mXmlInfo = new Dictionary<string, string>();

    private int mIndex;

    void Update()
    {
        if(mUpdateState == true)
        {
            // Adds 0.1 per tick and restarts the wait from now, so at most one step counts per
            // frame: frames 0.25 seconds apart still add only 0.1 each.
            float _time = Time.realtimeSinceStartup - mUpdateTime;
            if (_time >= mTime)
            {
                mUpdateTime = Time.realtimeSinceStartup;
                mIngTime += 0.1f;
            }
        }
    }

    public void InitMinerCharacter(string _key, int _index)
    {
        this.mIndex = _index;
        mMinerKey = _key;
        mRenderer.InitCharData(mMinerKey);

        mXmlInfo = csMinerInfoManager.GetMinerInfo_Table(mMinerKey);

        RefreshSpd();
        MoveToTarget();
    }

    public void RefreshSpd()
    {
        // ReinforceLEV plus one, so (_Lev - 1) is the reinforce level itself. With mining_spd 5,
        // mining_spd_inc 0.2 and level 3, the mining time is 5 - 3 * 0.2 = 4.4.
        int _Lev = int.Parse(csMinerInfoManager.GetMinerInfoValue(mMinerKey, "ReinforceLEV")) + 1;

        mMiningTime = float.Parse(mXmlInfo["mining_spd"]);
        float _miningTime = float.Parse(mXmlInfo["mining_spd_inc"]);
        mMiningTime -= (_Lev - 1) * _miningTime;

        mMoveSpeed = float.Parse(mXmlInfo["move_spd"]);
        float _moveSpd = float.Parse(mXmlInfo["move_spd_inc"]);
        mMoveSpeed += (_Lev - 1) * _moveSpd;
    }

    public void MoveToBaket()
    {
        mMoveAnim = true;
        CharAnimMove();

        gameObject.transform.localScale = new Vector3(1, 1, 1);
        iTween.MoveTo(gameObject, iTween.Hash("x", 3.2f, "speed", mMoveSpeed, "easeType", iTween.EaseType.linear, "onstarttarget", gameObject, "oncomplete", "BaketEnd", "oncompletetarget", gameObject));
    }

    public void BaketEnd()
    {
        mMoveAnim = false;
        
        int _Lev = int.Parse(csMinerInfoManager.GetMinerInfoValue(mMinerKey, "ReinforceLEV")) + 1;
        // With mining_gold 10, mining_gold_inc 2 and reinforce level 3, the basket gets 10 + 3 * 2
        // = 16.
        int _gold = int.Parse(mXmlInfo["mining_gold"]);
        int _goldInc = int.Parse(mXmlInfo["mining_gold_inc"]);
        _gold += (_Lev - 1) * _goldInc;

        csMineController.GetMineController().mPopupMiner.SetBaketGold(_gold);

        MoveToTarget();
    }

    public void MoveToTarget()
    {
        mMoveAnim = true;
        CharAnimMove();
        mTargetPos = csMineController.GetMineController().GetMoveTarget();
        iTween.MoveTo(gameObject, iTween.Hash("x", mTargetPos.transform.position.x, "speed", mMoveSpeed, "easeType", iTween.EaseType.linear, "onstarttarget", gameObject, "oncomplete", "MoveEnd", "oncompletetarget", gameObject));

        // Scale x is -1 while heading to the target and 1 on the way back; MoveEnd turns it back
        // to 1 when the miner stops left of -4.6.
        gameObject.transform.localScale = new Vector3(-1, 1, 1);
    }

    public void MoveEnd()
    {
        mMoveAnim = false;
        if (this.transform.localPosition.x < -4.6)
        {
            gameObject.transform.localScale = new Vector3(1, 1, 1);
        }
        mUpdateState = true;
        mUpdateTime = Time.realtimeSinceStartup;
        AttackStart();
    }

    public delegate void WalkDoneListener(float _seqTime);
    private void CharAnimMove()
    {
        mRenderer.AnimWalk(delegate(float _seqTime)
        {
            // Replays the walk animation after each cycle until the end of a move clears
            // mMoveAnim.
            if (mMoveAnim)
                CharAnimMove();
        });
    }

    public delegate void AttackDoneListener(float _seqTime);


    /// <summary>
    /// 광석 채굴...!
    /// </summary>
    public void AttackStart()
    {
        // Turned off and then on so that the effect object is re-enabled on each swing.
        mAttEff.SetActive(false);
        mAttEff.SetActive(true);

        mRenderer.AnimAttack(delegate(float _seqTime)
        {
            // Once the time is up, the target is handed back to the mine controller before the
            // miner walks to the basket.
            if(mIngTime >= mMiningTime)
            {
                mIngTime = 0;
                mUpdateState = false;
                csMineController.GetMineController().MoveEnd(mTargetPos);
                MoveToBaket();
            }
            else
            {
                AttackStart();
            }
        });
    }
}
