/*
 * Tracks active buffs for two sides of the field, one dictionary per side keyed by skill string.
 * AddBuff registers a BuffContainer under the player or PVP enemy side, and IsActiveBUFF and
 * GetBuffValue read it back. Update counts down timed entries every frame, removing each expired
 * one and destroying its effect object. Other code reaches the component through GetInstance,
 * which caches the one found on the game controller's field object.
 */
using UnityEngine;
using System.Collections.Generic;

public class csFieldBUFF_DEBUFF : MonoBehaviour
{
    public static csFieldBUFF_DEBUFF _instance;
	
    /// <summary>
    /// Holds one buff: its key, the effect object shown for it, whether it runs on a timer, its
    /// value, and the seconds left in mIsTimeSet.
    /// </summary>
    public class BuffContainer
    {
        public string mSkillString = "";
        public GameObject mEffectObject;
        public bool mIsTimeBuff = false;
        public float mBuffValue = 0;

        private float mIsTimeSet = 0;

        /// <summary>
        /// With the default time of 0, a timed buff expires on its first CheckTimeDone call.
        /// </summary>
        public static BuffContainer CreateBuffInfo(string _skillString, GameObject _buffObject, bool _isTimeBuff, float _TimeSet = 0f , float _buffValue = 0f)
        {
            BuffContainer _returnValue = new BuffContainer();
            _returnValue.mSkillString = _skillString;
            _returnValue.mEffectObject = _buffObject;
            _returnValue.mIsTimeBuff = _isTimeBuff;
            _returnValue.mIsTimeSet = _TimeSet;
            _returnValue.mBuffValue = _buffValue;

            return _returnValue;
        }

        /// <summary>
        /// 버프 이펙트 제거
        /// </summary>
        public static void DestroyBuff(BuffContainer _buff)
        {
            if (_buff.mEffectObject != null)
            {
                Destroy(_buff.mEffectObject);
            }
        }

        /// <summary>
        /// 시간이 종료되었는지 체크 한다.
        /// </summary>
        /// <returns>The time done.</returns>
        public bool CheckTimeDone(float _deltaTime)
        {
            // Buffs without a timer never report done, so Update never removes them. With 0.5
            // seconds left and frames of 0.2, the remaining time goes 0.3, then 0.1, then -0.1,
            // which is clamped to 0 and returns true.
            if (mIsTimeBuff)
            {
                mIsTimeSet = mIsTimeSet - _deltaTime;

                if (mIsTimeSet <= 0)
                {
                    mIsTimeSet = 0;
                    return true;
                }
            }
            return false;
        }
    }


    /// <summary>
    /// Team0 holds buffs added for CharacterType_Player, and Team1 holds those for
    /// CharacterType_PVP_Enermy.
    /// </summary>
    public Dictionary<string, BuffContainer> mBuffEffectTeam0 = new Dictionary<string, BuffContainer>();
    public Dictionary<string, BuffContainer> mBuffEffectTeam1 = new Dictionary<string, BuffContainer>();

    /// <summary>
    /// Shared by both passes in Update to collect the buffs that expired this frame.
    /// </summary>
    private List<BuffContainer> tempContainer = new List<BuffContainer>();

    public static csFieldBUFF_DEBUFF GetInstance()
    {
        // Caches the component after the first lookup; if the field object has no such component,
        // GetComponent gives null.
        if(_instance == null)
        {
            GameObject _gameObject = GameObject.Find("GameController");
            _instance = csPlayGameController.GetGameController().mGameFieldObject.GetComponent<csFieldBUFF_DEBUFF>();
        }
        return _instance;
    }

    void Destory()
    {
        _instance = null;
    }

	// Use this for initialization
	void Start () 
    {
	
	}
	
	// Update is called once per frame
	void Update () 
    {
        // [버프이펙트]
        // Team0 부터 체크 시작
        foreach(string _key in mBuffEffectTeam0.Keys)
        {
            // Expired buffs are only collected here, because removing from a dictionary while
            // enumerating its keys would throw.
            BuffContainer _container = (BuffContainer)mBuffEffectTeam0[_key];

            if (_container.CheckTimeDone(Time.deltaTime))
                tempContainer.Add(_container);
        }
        // 버프 이펙트 제거
        for(int i=0 ; i<tempContainer.Count ; i++)
        {
            BuffContainer _container = tempContainer[i];
            mBuffEffectTeam0.Remove(_container.mSkillString);
            BuffContainer.DestroyBuff(_container);
        }
        // Emptied before the Team1 pass so that Team0 entries are not removed a second time.
        if (tempContainer.Count > 0)
            tempContainer.Clear();




        // Team1 부터 체크 시작
        foreach (string _key in mBuffEffectTeam1.Keys)
        {
            BuffContainer _container = (BuffContainer)mBuffEffectTeam1[_key];

            if (_container.CheckTimeDone(Time.deltaTime))
                tempContainer.Add(_container);
        }
        // 버프 이펙트 제거
        for (int i = 0; i < tempContainer.Count; i++)
        {
            BuffContainer _container = tempContainer[i];
            mBuffEffectTeam1.Remove(_container.mSkillString);
            BuffContainer.DestroyBuff(_container);
        }
        if (tempContainer.Count > 0)
            tempContainer.Clear();
	}

    /// <summary>
    /// 버프를 셋팅한다.
    /// </summary>
    /// <param name="_buffInfo">버프 정보</param>
    /// <param name="_charType">Character 타입</param>
    public void AddBuff(BuffContainer _buffInfo, csHPBase.CharacterType _charType)
    {
        // A key already present is ignored, so adding the same skill again keeps the first entry
        // and its remaining time. Character types other than the two sides are not stored.
        if (_charType == csHPBase.CharacterType.CharacterType_Player)
        {
            if (!mBuffEffectTeam0.ContainsKey(_buffInfo.mSkillString))
                mBuffEffectTeam0.Add(_buffInfo.mSkillString, _buffInfo);
        }
        else if (_charType == csHPBase.CharacterType.CharacterType_PVP_Enermy)
        {
            if (!mBuffEffectTeam1.ContainsKey(_buffInfo.mSkillString))
                mBuffEffectTeam1.Add(_buffInfo.mSkillString, _buffInfo);
        }
    }

    /// <summary>
    /// 버프 중인지 여부 체크
    /// </summary>
    /// <param name="_buffKey">버프 Key</param>
    /// <param name="_charType">Character 타입</param>
    /// <returns></returns>
    public bool IsActiveBUFF(string _buffKey, csHPBase.CharacterType _charType)
    {
        if (_charType == csHPBase.CharacterType.CharacterType_Player)
        {
            return mBuffEffectTeam0.ContainsKey(_buffKey);
        }
        else if (_charType == csHPBase.CharacterType.CharacterType_PVP_Enermy)
        {
            return mBuffEffectTeam1.ContainsKey(_buffKey);
        }

        return false;
    }

    /// <summary>
    /// 버프의 Value 값을 가져온다.
    /// </summary>
    /// <param name="_buffString">버프 키</param>
    /// <param name="_charType">캐릭터 타입</param>
    /// <returns></returns>
    public float GetBuffValue(string _buffString, csHPBase.CharacterType _charType)
    {
        // Returns 0 both for a missing buff and for any character type other than the two sides.
        if (IsActiveBUFF(_buffString, _charType) == false)
            return 0;

        if (_charType == csHPBase.CharacterType.CharacterType_Player)
        {
            return mBuffEffectTeam0[_buffString].mBuffValue;
        }
        else if (_charType == csHPBase.CharacterType.CharacterType_PVP_Enermy)
        {
            return mBuffEffectTeam1[_buffString].mBuffValue;
        }
        
        return 0;
    }
}
