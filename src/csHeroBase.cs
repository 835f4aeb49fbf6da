/*
 * Applies hits to a hero with a short recovery window. A hit is ignored while the previous hit's
 * timer is still running; otherwise the hero may be knocked back and then takes the damage through
 * Hit.
 */
using UnityEngine;

public class csHeroBase : csHPBase 
{
	public float mKnockBackValue = 10;
	private float mHitDelay = 1.0f;
    public csSpriteTwinkler mSpriteTwinkler;

	public virtual void HitHandicap(GameObject _attacker, BigInteger _damage)
	{
        // ChangeHittingState does nothing; its pending Invoke serves only as the timer for the
        // window of mHitDelay seconds, which IsHitDelay also reads.
        if (IsInvoking("ChangeHittingState"))
            return;

        Invoke("ChangeHittingState", mHitDelay);
		
		csPlayerMove playerMove = gameObject.GetComponent<csPlayerMove>();
		if (playerMove != null)
        {
            csCharacterBUFF _characterBuff = gameObject.GetComponent<csCharacterBUFF>();
            if (_characterBuff != null)
            {
                // Knockback is skipped while the character buff holds "Skill_20"; without that
                // component, knockback always happens.
                if (_characterBuff.IsContainBuff("Skill_20") == false)
                    playerMove.KnockBack(_attacker, delegate { }, mKnockBackValue);    
            }
            else
            {
                playerMove.KnockBack(_attacker, delegate { }, mKnockBackValue);

            }
		}

		Hit(_attacker, _damage, false, 0, false, 0 , false,false);
        if (mSpriteTwinkler != null)
            mSpriteTwinkler.TryToTwinkle();
	}

    /// <summary>
    /// 딜레이 수치 설정
    /// </summary>
    /// <param name="_delay"></param>
    public void SetHitDelay( float _delay )
    {
        mHitDelay = _delay;
    }

    /// <summary>
    /// 히트 당하는 중 여부 체크
    /// </summary>
    /// <returns></returns>
    public bool IsHitDelay()
    {
        return IsInvoking("ChangeHittingState");
    }

    /// <summary>
    /// 딜레이 값을 가져온다.
    /// </summary>
    public float GetHitDelay()
    {
        return mHitDelay;
    }

    void ChangeHittingState()
    {
    }
}
