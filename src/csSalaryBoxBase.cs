/*
 * A breakable box built on csHeroBase whose Die ends the stage as failed. InitData sets its HP and
 * defense from lab items and creates a full HP bar, and SetBoxType picks its sprites. Hit applies
 * percentage defense, shows a pooled damage label, lowers HP and updates the bar. During the
 * tutorial, hits only flash the sprites.
 */
using UnityEngine;
using System.Collections.Generic;


public class csSalaryBoxBase : csHeroBase
{
    public GameObject mHpPivot;
    public csDefaultHPProgress mHpProgress;

    public bool mIsTutorial = false;
    public Animator mBoxAnimator;
    public GameObject mOpenParticleObject;

    public SpriteRenderer mBoxTopImage;
    public SpriteRenderer mBoxBottomImage;
    public GameObject mCamaraTargetPivot;

    public List<csSpriteTwinkler> mTwinklerContainer = new List<csSpriteTwinkler>();

    void Start()
    { }

    // 상자 정보 by master data.
    public void InitData( bool _isTuto )
    {
        // Max HP is the value of lab_item_08 parsed as a base-10 integer, and the bar starts full.
        mIsTutorial = _isTuto;

        BigInteger result = (BigInteger)csLabManager.GetLabItemLev("lab_item_08");
        string labValue = csLabManager.GetLabItemValue("lab_item_08");
        mMaxHp = new BigInteger(labValue, 10);
        mCurrentHp = mMaxHp;

        // hp bar 생성.
        mHpProgress = csDefaultHPProgress.CreateBOXProgressObject(mHpPivot.transform);
        mHpProgress.SetValue( 1.0f );

        // box sound.
        csBGMManager.PlayEffect("Sound_FallenBox00");

        // 디펜스 추가. 2016.09.05
        if (0 < csLabManager.GetLabItemLev("lab_item_09") ) 
        {
            // Defense comes from lab_item_09 only when that item's level is above 0; its value is
            // parsed as a float and truncated, so 12.7 becomes 12.
            mDef = new BigInteger((long)(int)float.Parse(csLabManager.GetLabItemValue("lab_item_09")));
        }
    }


    // UI 에서 표시할 박스 타입.
    // NORMAL, STAT, EQUIP, RUBY
    public void SetBoxType( string _boxType )
    {
        // The type string is stored as given, even when unknown; unknown types fall back to the
        // NORMAL sprites. Each type maps to a top sprite ending in _2 and a bottom sprite ending
        // in _1.
        mCurrentBoxType = _boxType;

        if( mCurrentBoxType == "NORMAL" )
        {
            mBoxTopImage.sprite = csSpriteRESManager.GetInstance().GetSprite("box_D_2");
            mBoxBottomImage.sprite = csSpriteRESManager.GetInstance().GetSprite("box_D_1");
        }
        else if( mCurrentBoxType == "STAT" )
        {
            mBoxTopImage.sprite = csSpriteRESManager.GetInstance().GetSprite("box_C_2");
            mBoxBottomImage.sprite = csSpriteRESManager.GetInstance().GetSprite("box_C_1");
        }
        else if( mCurrentBoxType == "EQUIP" )
        {
            mBoxTopImage.sprite = csSpriteRESManager.GetInstance().GetSprite("box_A_2");
            mBoxBottomImage.sprite = csSpriteRESManager.GetInstance().GetSprite("box_A_1");
        }
        else if( mCurrentBoxType == "RUBY" )
        {
            mBoxTopImage.sprite = csSpriteRESManager.GetInstance().GetSprite("box_B_2");
            mBoxBottomImage.sprite = csSpriteRESManager.GetInstance().GetSprite("box_B_1");
        }
        else
        {            
            mBoxTopImage.sprite = csSpriteRESManager.GetInstance().GetSprite("box_D_2");
            mBoxBottomImage.sprite = csSpriteRESManager.GetInstance().GetSprite("box_D_1");
        }
        
    }


    // 고유 방어력.
    public BigInteger mDef = (BigInteger)0;

    public Dictionary<string, string> mBoxInfo = new Dictionary<string, string>();
    public string mCurrentBoxType = "NORMAL";

    // hit 처리.
    public override void Hit( GameObject _attacker, 
        BigInteger _damage, 
        bool _isCritical, 
        BigInteger _defIgnDmg,
        bool _knockBack = false, 
        float _knockbackValue = 20.0f, 
        bool _isReflexType = false, 
        bool _isThrowAttack = false )

    { 
        // 이미 die 이면 무시.
        if( IsDIE() )
        { return; }

        // 튜토 도중에는 무시.
        if( true == mIsTutorial )
        {
            // In the tutorial a hit only flashes the sprites, with no damage, no hit animation and
            // no base handling.
            if( mSpriteTwinkler != null)
            {
                mSpriteTwinkler.TryToTwinkle();
            }

            for (int i = 0; i < mTwinklerContainer.Count; ++i)
            {
                csSpriteTwinkler twinkler = mTwinklerContainer[i];
                twinkler.TryToTwinkle();
            }

            return;
        }


        mBoxAnimator.SetTrigger("hit");


        // Defense is a percentage cut using integer division: damage 1000 with mDef 25 gives 1000
        // - 25000 / 100 = 750. base.Hit receives the undiminished _damage, while the label and HP
        // use this reduced value.
        BigInteger tmpDamage = _damage - ((_damage *  mDef) / (BigInteger)100);

        //=======================================
        // 데미지 계산.
        //=======================================
        // 넉백처리는 base 에서.
        base.Hit(_attacker, _damage, _isCritical, _defIgnDmg, _knockBack, _knockbackValue);

        // show damage pooling obj.
        GameObject damageLabel = csPoolingController.GetPoolingController().GetPoolingObject(csPoolingController.PoolingTag.PoolingTag_DamageLabel);
        // The damage label comes from a shared pool, is reparented under the in-game UI object and
        // is placed 2 units above the box.
        damageLabel.transform.parent = csPlayGameController.GetGameController().mInGameoUiObj.transform;

        csDamageLabelBase labelBase = damageLabel.GetComponent<csDamageLabelBase>();
        Vector2 tmpPosition = this.transform.position;
        tmpPosition.y += 2.0f;
        labelBase.SettingData(tmpPosition,
            tmpDamage.ToString(),
            csDamageLabelBase.ShownType.ShownType_PlayerHit,
            false,
            1.0f);

        // HP is clamped at 0, which empties the bar; while HP stays above 0 the sprites flash and
        // the bar shows current over max HP.
        mCurrentHp -= tmpDamage;
        if (mCurrentHp <= (BigInteger)0)
        {
            mCurrentHp = (BigInteger)0;

            // hp 수치를 0 으로 밀어버림.
            mHpProgress.SetValue(0);
        }
        else
        {
            // tween 깜빡임 및 progress value 처리.
            if (mSpriteTwinkler != null)
            {
                mSpriteTwinkler.TryToTwinkle();
            }

            for( int i=0; i<mTwinklerContainer.Count; ++i )
            {
                csSpriteTwinkler twinkler = mTwinklerContainer[i];
                twinkler.TryToTwinkle();
            }

            
            float hpValue = csStringNumberConverter.GetDevideBigInteger(mCurrentHp, mMaxHp, 2);
            mHpProgress.SetValue(hpValue);
        }

    }


    // 사망 처리.
    public override void Die()
    {
        base.Die();

        // After the base death handling, the stage is reported as failed because the box broke.
        csStageController.GetInstance().ListenerStageEND(csStageController.StageState.StageState_Fail_BoxBroken);
    }

    // progress bar 제거.
    public void RemoveProgress()
    {
        // Returns the HP bar through RestItem when one exists.
        if( mHpProgress != null )
        {
            mHpProgress.RestItem();
        }
    }

    public void ShowOpenEffect()
    {
        // Shows the open particles and plays the animator's open trigger.
        mOpenParticleObject.SetActive(true);
        mBoxAnimator.SetTrigger("open");
    }
}
