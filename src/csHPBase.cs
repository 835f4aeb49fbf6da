using UnityEngine;

public class csHPBase : MonoBehaviour {

	//  / 최고 HP
	public BigInteger mMaxHp = new BigInteger(0);
	// 현재 HP
	public BigInteger mCurrentHp = new BigInteger(0);
	// destory to die
	public bool DestroyToDie;	
	private bool mIsDie;
    public CharacterType mCurrentCharType; 

	/// <summary>
	/// The base only applies damage; the critical, knockback, reflex and throw flags are for
	/// overrides. Damage at or above current HP clamps HP to 0 and calls Die.
	/// </summary>
	public virtual void Hit(GameObject _attacker, BigInteger _damage, bool _isCritical, BigInteger _defIgnDmg, bool _knockBack = false, float _knockbackValue = 20, bool _isReflexType = false,bool _isThrowAttack = false)
	{
		// Dead characters ignore hits, so Die runs only once per death.
		if (IsDIE())
			return;
		BigInteger currentHp = mCurrentHp - _damage;
		if (currentHp <= 0)
		{
			mCurrentHp = 0;
			Die();
		}
		else
		{
			mCurrentHp = currentHp;
		}
	}

	/// <summary>
	/// HP 초기화
	/// </summary>
	/// <param name="_hp"></param>
	public void InitHP(BigInteger _hp)
	{
		// Sets max and current together, so the character starts at full HP.
		mMaxHp = _hp;
		mCurrentHp = _hp;
	}

	/// <summary>
	/// HP Setting
	/// </summary>
	/// <param name="_hp"></param>
	public virtual void SetHP(BigInteger _hp)
	{
		// Not clamped to mMaxHp, and reaching 0 here does not call Die.
		mCurrentHp = _hp;
	}

	/// <summary>
	/// 죽인다.
	/// </summary>
	public virtual void Die()
	{
		mIsDie = true;
		if (DestroyToDie)
			GameObject.Destroy(gameObject);
	}
	
	/// <summary>
	/// HP체력 Progress 애니메이션에 사용하기 위해서
	/// </summary>
	public float ProgressValue()
	{
        // Guards the division against a zero max and skips it at zero HP.
        if (mCurrentHp == 0 || mMaxHp == 0)
            return 0;

        float _test = csStringNumberConverter.GetDevideBigInteger(mCurrentHp, mMaxHp, 2);

		return _test;
	}

	public bool IsDIE()
	{
		return mIsDie;
	}

	/// <summary>
	/// 몬스터 부활 함수
	/// </summary>
	public virtual void Revive(BigInteger _currentHP)
	{
		// Stops a pending RealDieProcess invoke so a revived character is not finished off
		// afterwards.
		if (IsInvoking("RealDieProcess"))
			CancelInvoke("RealDieProcess");

		mIsDie = false;
		mCurrentHp = _currentHP;
	}

	/// <summary>
	///  지정된 값 만큼 HP 회복
	/// </summary>
	/// <param name="_value"></param>
	public virtual void RecoveryHP(BigInteger _value)
	{
		if (IsDIE())
			return;

		// The label shows the requested amount, not the real gain: at 90/100 HP, healing 50 caps
		// HP at 100 but shows "50".
		mCurrentHp = mCurrentHp + _value;

		if (mCurrentHp > mMaxHp)
			mCurrentHp = mMaxHp;

		 // Heal
		 ShowHealLabel(_value.ToString());
	}

	/// <summary>
	/// 지정된 값의 퍼센트 만큼의 HP 회복
	/// </summary>
	/// <param name="_value"></param>
	public virtual void RecoveryHPPercent(double _value)
	{
		if (IsDIE())
			return;

        // _value is a percentage. The amount goes through double and the fraction is cut off:
        // max 999 at 10% gives 99.9, so 99.
        double _recoveryValue = double.Parse(mMaxHp.ToString(), System.Globalization.CultureInfo.InvariantCulture) * _value / 100f;
	    string _returnValue = System.Math.Truncate(_recoveryValue).ToString("F0", System.Globalization.CultureInfo.InvariantCulture);
        BigInteger _recoveryValue2 = new BigInteger(_returnValue, 10);
	    RecoveryHP(_recoveryValue2);
	}

    /// <summary>
    /// HP 회복 수치를 보여준다.
    /// </summary>
    /// <param name="_value">보여줄 Value</param>
    public void ShowHealLabel(string _value)
    {
        GameObject _label = csPoolingController.GetPoolingController().GetPoolingObject(csPoolingController.PoolingTag.PoolingTag_DamageLabel);
        _label.transform.parent = csPlayGameController.GetGameController().mInGameoUiObj.transform;

        csDamageLabelBase _labelBase = _label.GetComponent<csDamageLabelBase>();
        // The label appears 1.2 world units above the character.
        Vector2 _showPosition = (Vector2)((Vector3)transform.position);
        _showPosition.y = _showPosition.y + 1.2f;
        _labelBase.SettingData(_showPosition, _value, csDamageLabelBase.ShownType.ShownType_Heal, false, 1);
    }

    public CharacterType GetCharacterType()
    {
        return mCurrentCharType;
    }

    public void SetCharacterType(CharacterType _type)
    {
        mCurrentCharType = _type;
    }
    
    // 몬스터 - 몬스터 일때는 각각의 클래스에서 상속 받기
    public virtual void HitResultDamageToMonster(BigInteger _damage) { }

    public enum CharacterType
    { 
        CharacterType_Player = 0,
        CharacterType_PVP_Enermy,
        CharacterType_Monster,
        CharacterType_SalaryBox,
    }
}
