/*
 * Keeps a character's active buffs, keyed by skill string, each with an optional effect object and
 * a value. Update counts timed buffs down by the frame delta. It first collects expired buffs into
 * a reused list, then removes them and destroys their effect objects, because the dictionary
 * cannot be modified while its keys are being enumerated. Adding a buff whose key is already
 * present only refreshes the existing entry's timer and discards the new entry's effect object.
 */
using UnityEngine;
using System.Collections.Generic;

public class csCharacterBUFF : MonoBehaviour
{
    public Dictionary<string, BuffContainer> mBuffEffectContainer = new Dictionary<string, BuffContainer>();
    /// <summary>
    /// Reused every frame to hold expired buffs until the key enumeration has finished.
    /// </summary>
    private List <BuffContainer>  tempContainer = new List<BuffContainer>();

    public class BuffContainer
    {
        public string mSkillString = string.Empty;
        public GameObject mEffectObject;
        public bool mIsTimeBuff;
        public float mSkillValue;

        /// <summary>
        /// Remaining seconds, not a flag; it is only counted down when mIsTimeBuff is set.
        /// </summary>
        private float mIsTimeSet;

        public static BuffContainer CreateBuffInfo(string _skillString, GameObject _buffObject, bool _isTimeBuff, float _TimeSet = 0.0f, float _skillValue = 0.0f)
        {
            BuffContainer buffContainer = new BuffContainer();

            buffContainer.mSkillString = _skillString;
            buffContainer.mEffectObject = _buffObject;
            buffContainer.mIsTimeBuff = _isTimeBuff;
            buffContainer.mIsTimeSet = _TimeSet;
            buffContainer.mSkillValue = _skillValue;

            return buffContainer;
        }

        public static void DestroyBuff(BuffContainer _buff)
        {
            if (_buff.mEffectObject != null)
            {
                Destroy(_buff.mEffectObject);
            }
        }

        /// <summary>
        /// Returns true once the remaining time reaches zero, and clamps it there. For example, 0.5
        /// left with a delta of 0.6 gives -0.1, which is clamped to 0 and reported as done. Untimed
        /// buffs never report done.
        /// </summary>
        public bool CheckTimeDone(float _deltaTime)
        {
            if (mIsTimeBuff)
            {
                mIsTimeSet -= _deltaTime;

                if (mIsTimeSet <= 0.0f)
                {
                    mIsTimeSet = 0.0f;
                    return true;
                }

                return false;
            }

            return false;
        }

        public void ResetTime(float _timeSet)
        {
            mIsTimeSet = _timeSet;
        }

        public float GetTimeSet()
        {
            return mIsTimeSet;
        }
    }


    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        Dictionary<string, BuffContainer>.KeyCollection testKey =  mBuffEffectContainer.Keys;

        foreach (string key in testKey)
        {
            BuffContainer temp = mBuffEffectContainer[key];

            // The same buff stays done on later calls, but it is removed this frame, so it is
            // collected once.
            if (temp.CheckTimeDone(Time.deltaTime))
            {
                tempContainer.Add(temp);
            }
        }

        for (int i = 0; i < tempContainer.Count; ++i)
        {
            BuffContainer temp = tempContainer[i];

            // Removal happens here, outside the foreach, because changing the dictionary during
            // that loop would invalidate the enumerator.
            mBuffEffectContainer.Remove(temp.mSkillString);
            BuffContainer.DestroyBuff(temp);
        }

        if (tempContainer.Count > 0)
        {
            tempContainer.Clear();
        }
    }

    public void AddBuff(BuffContainer _buffInfo)
    {
        if (mBuffEffectContainer.ContainsKey(_buffInfo.mSkillString) == false)
        {
            mBuffEffectContainer.Add(_buffInfo.mSkillString, _buffInfo);
        }
        else
        {
            BuffContainer temp = mBuffEffectContainer[_buffInfo.mSkillString];
            // Only the timer is copied, so the existing entry keeps its own mSkillValue and effect
            // object.
            temp.ResetTime(_buffInfo.GetTimeSet());

            // 생성시켜진 버프는 제거해준다.
            BuffContainer.DestroyBuff(_buffInfo);
        }
    }

    public bool IsContainBuff(string _buffString)
    {
        return mBuffEffectContainer.ContainsKey(_buffString);
    }

    public void SetBuffTime(string _buffString, float _time)
    {
        if (mBuffEffectContainer.ContainsKey(_buffString))
        {
            BuffContainer temp = mBuffEffectContainer[_buffString];
            temp.ResetTime(_time);
        }
    }

    /// <summary>
    /// Returns 0 for a missing buff, so a missing buff cannot be told apart from one whose value is
    /// 0.
    /// </summary>
    public float GetBuffValue(string _buffString)
    {
        if(IsContainBuff(_buffString) == false)
        {
            return 0.0f;
        }

        BuffContainer temp = mBuffEffectContainer[_buffString];
        return temp.mSkillValue;
    }
}
