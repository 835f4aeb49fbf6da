/*
 * Monster variant that binds itself to the game controller's shared mimic HP display when
 * initialized, and swaps its body sprite for the image named in its info map. Damage goes through
 * the base Hit with the knockback options forced off, and the display is then refreshed with the
 * current HP. Attack, movement and sight checks are overridden with empty bodies.
 */
using System.Collections.Generic;
using UnityEngine;

public class csBoxMonsterBase : csMonsterBase
{
    public csMimicHpInfo mHPUI; 
    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {

    }


    public override void InitInfo(Dictionary<string, string> _mapInfo, MonsterType _monsterType = MonsterType.MonsterType_Normal)
    {
        base.InitInfo(_mapInfo, _monsterType);

        // Must come after base.InitInfo, since SetHPInfo hands mMaxHp to the display.
        SetHPInfo(csPlayGameController.GetGameController().mMimicHpInfo);

        // Throws KeyNotFoundException if the map has no chara_img entry.
        mSpriteBody.sprite = csSpriteRESManager.GetInstance().GetSprite(_mapInfo["chara_img"]);
    }

    public void SetHPInfo(csMimicHpInfo _info)
    {
        mHPUI = _info;
        mHPUI.InitData(mMaxHp);
    }

    public override void MonsterAttack(GameObject _targetObject)
    {

    }

    public override void Hit(GameObject _attacker, BigInteger _damage, bool _isCritical, BigInteger _defIgnDmg, bool _knockBack = false, float _knockBackValue = 0.0f, bool _isReflexType = false, bool _isThrowAttack = false)
    {
        // The caller's knockback, reflex and throw arguments are discarded and always passed to
        // the base as off.
        base.Hit(_attacker, _damage, _isCritical, _defIgnDmg, false, 0.0f, false, false);

        // Null only when SetHPInfo has not run yet.
        if (mHPUI != null)
        {
            mHPUI.SettingCurrentHP(mCurrentHp);
        }
    }

    public override void MoveToTarget()
    {

    }

    public override void CheckInnerSightTarget()
    {

    }
}
