/*
 * Drives one hero in combat: finding targets, automatic and joystick attacks, charge attacks, the
 * numbered skills, damage taken, death, revival and HP display. Each frame Update advances the
 * charge timer and, unless paused, runs CharActionControl. CharActionControl finds the nearest
 * enemy with physics overlaps, then attacks, casts a skill or walks toward it. A basic attack goes
 * from TryToAttack to the renderer's animation callback and then to DispathAfterAttack, which
 * fires a projectile or applies hits built by CreateDamageInfo. All stats are strings in
 * mHeroInfoContainer, filled by InitCharacter or RefreshCharacterInfo and parsed on each use, so
 * the keys read must be present before any combat call. mIsAttacking, mChargingTimer and
 * mCurrentStatus gate these paths, and many branches depend on the selected map's TYPE value (PVP,
 * BOSS, WANTED).
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// HP state (mCurrentHp, mMaxHp, mKnockBackValue, mCurrentCharType) and InitHP, IsDIE and the base
/// Hit, Die, Revive and RecoveryHP are inherited. The overrides here add buff, cap and UI handling
/// around the base calls.
/// </summary>
public class csNewCharacterController : csHeroBase
{
	/// <summary>
	/// This class itself assigns Idle (revive, resume), MoveNextMap, WaitingDie and Die. IdleAction
	/// only acts while the status is Idle or Default.
	/// </summary>
	public enum CharStatus
	{
		CharStatus_Default,
		CharStatus_Idle,			// 대기 상태.
		CharStatus_FollowTarget,	// 타겟을 잡고 이동중인 상태.
		CharStatus_Attack,			// 공격중인 상태.
		CharStatus_Attack_Waiting,	// 공격 후 딜레이 상태.
		CharStatus_MoveNextMap,		// 다음 맵으로 이동중
		CharStatus_WaitingDie,		// 죽었지만 부활중 상태. ( 파티원만 해당사항 ). 광고부활을 누르기 전에는 Die 상세로 넘어가지 않음.
		CharStatus_Die,				// 죽은 상태.
		CharStatus_Pause,			// 일시정지. 튜토리얼용
	}

	/// <summary>
	/// GetChargingState derives these from mChargingTimer with a 1 second cut. Update drives the
	/// gauge with cuts at 0.6 and 2 seconds.
	/// </summary>
	public enum ChargingState
	{
		ChargingState_None,		// 차징중이 아님 상태.
		ChargingState_Playing,	// 차징 시작 후 1초 사이 상태.
		ChargingState_Done,		// 차징시작 1초가 지난 상태.
	}

	public delegate void ActionListener();
	public delegate void MPChangeDelegate(BigInteger _currentMP);

	public csNewCharacterController.ChargingState mCurrentChargeState;
	public csNewCharacterController.MPChangeDelegate OnMPChangeDelegate;
	public csPlayerController mPlayerController;

	/// <summary>
	/// Every combat stat is a string here and is parsed where it is used. A missing key read with
	/// the indexer throws KeyNotFoundException, and a malformed number throws FormatException.
	/// InitCharacter and RefreshCharacterInfo replace the whole dictionary.
	/// </summary>
	public Dictionary<string, string> mHeroInfoContainer = new Dictionary<string, string> ();

	public csNewCharacterController.CharStatus mCurrentStatus;
	/// <summary>
	/// Width of the forward hit box used by GetEnableAttackInsight and Skill_04, and the diameter
	/// passed to CheckMonsterInSight when checking attack range. It is overwritten from the "range"
	/// key when that key exists.
	/// </summary>
	public float mAttackRange = 2.0F;

	/// <summary>
	/// True while AttackActionDelay is waiting out the auto-mode attack interval.
	/// </summary>
	private bool mIsWaitAttackAutoMode;

	/// <summary>
	/// When true, the AI loop targets and attacks by itself, and joystick, jump and attack button
	/// input is ignored. When false, a main character skips CharActionControl entirely.
	/// </summary>
	public bool mIsAUTOMode;
	public GameObject mTargetObject;

	public Transform Body;
	public GameObject mReloadStateObject;

	/// <summary>
	/// Seconds the attack button has been held. A negative value (set to -1) means no charge and
	/// stops Update from counting. Example: after 1.3 s held, Update shows a gauge of (1.3 - 0.6) /
	/// 1.4 = 0.5.
	/// </summary>
	public float mChargingTimer;
	public GameObject mChargingParticleObject;
	public GameObject mChargingFullParticleObject;
	/// <summary>
	/// Pooled gauge taken lazily by GetChargeGuage, and null whenever no gauge is out. It is handed
	/// back with RestItem and the field is cleared, so one charge holds at most one gauge.
	/// </summary>
	public csDefaultHPProgress mChargeProgress;
	public GameObject mChargeProgressPivot;
	private csUIPlayerControlBase mJoystickController;

	public csSkillCoolTimeController mSkillController;
	/// <summary>
	/// Flat HP that HpRegenerator adds every 7 seconds, truncated from total_hp_regen.
	/// </summary>
	public int mHP_Regen;
	/// <summary>
	/// Damage reduction in percent used by Hit, which clamps it to 95. Example: 1000 damage with
	/// mDef 30 becomes 1000 - 300 = 700.
	/// </summary>
	public int mDef;
	public GameObject mCameraTargetPos;

	public bool mIsMainChar;
	public bool mIsTutoChar;
	public csUIInGameCharInfo mMainCharInfo;
	public csDefaultHPProgress mHpProgress;
	public csUIInGamePartyInfo mPartyInfo;
	public GameObject mTombObject;
	public csCharacterBUFF mCharacterBuff;
	/// <summary>
	/// Gate for CharActionControl. It is set when a non-skill attack starts and cleared after the
	/// auto-mode delay or by SwitchingAUTO.
	/// </summary>
	public bool mIsAttacking;
	public GameObject mParticleEXEquip;
	public GameObject mParticleSuperReinforce;
	/// <summary>
	/// Set by InitCharacter from the map TYPE. In PVP, detection uses a fixed 30 instead of
	/// detecting_range, and GetAttackDelay returns double.
	/// </summary>
	private bool mIsPVPModeChar;
	/// <summary>
	/// While true, Update skips CharActionControl. InitCharacter sets it for characters created on
	/// a PVP map.
	/// </summary>
	public bool mCharPause;
	/// <summary>
	/// Last joystick move state sent to csPlayerMove. ChangeJoystickState forwards only changes,
	/// and SwitchingAUTO and ResumeToBattle reset it to Idle.
	/// </summary>
	public csUIJoystickController.TryMoveState mJoyState;

	/// <summary>
	/// Caches the buff component. Hit returns before doing anything when it is missing, and
	/// GetAttackDelay reads buff values from it.
	/// </summary>
	private void Start()
	{
		mCharacterBuff = this.gameObject.GetComponent<csCharacterBUFF> ();
	}

	/// <summary>
	/// Keeps the charge timer, charge effects and gauge in step with the held button, then runs one
	/// AI step unless mCharPause is set.
	/// </summary>
	private void Update()
	{		
		// Counting starts only after AttackBtnState sets the timer to 0, and it stops once the
		// timer is set negative again.
		if(mChargingTimer >= 0f)
		{
			mChargingTimer += Time.deltaTime;
		}

		// Charge On!.  차징 개시.
		if(mChargingTimer >= 0.6f)
		{
			// 2초부터 차징 완료.
			if(mChargingTimer >= 2f)
			{
				// The activeSelf check makes the switch to the full-charge effect and its sound
				// happen once per charge, not on every frame past 2 seconds.
				if(this.mChargingFullParticleObject.activeSelf == false)
				{
					this.mChargingFullParticleObject.SetActive(true);
					this.mChargingParticleObject.SetActive(false);

					csBGMManager.PlayEffect("Sound_Charge00");
				}

				this.GetChargeGuage().SetValue(1f);
			}
			// 0.6초 부터 2초 사이.
			else
			{
				// Maps 0.6..2 s onto 0..1 for the gauge: 0.6 s gives 0, 1.3 s gives 0.5, and
				// values just under 2 s approach 1.
				float echoTimer = mChargingTimer - 0.6f;
				float calcValue = echoTimer / 1.4f;
				this.GetChargeGuage().SetValue(calcValue);
			}
		}
		else
		{
			// Below 0.6 s, including the idle value -1, any gauge still out goes back to the pool.
			// This is also what clears the gauge after MoveNextMap resets the timer.
			if(this.mChargeProgress != null)
			{
				this.mChargeProgress.RestItem();
				mChargeProgress = null;
			}
		}

		if(mCharPause == false)
		{
			CharActionControl();
		}
	}

	// 근처에 있는 몬스터들 검사.
	public List<GameObject> CheckMonsterInSight(float _distance)
	{
		List<GameObject> container = new List<GameObject>();

		Vector3 checkPos = this.transform.position;
		checkPos.y += 0.5F;

		Collider[] hitColliders = Physics.OverlapSphere(checkPos, _distance / 2.0F);

		for (int i = 0; i < hitColliders.Length; ++i)
		{			
			Collider item = hitColliders [i];

			csHPBase targetHP = item.GetComponent<csHPBase> ();

			if(targetHP != null)
			{
				csHPBase.CharacterType type = targetHP.GetCharacterType ();

				// 보물상자가 아니고 나랑 다른 편을 공격하는 상대를 찾는다.
				if(type != CharacterType.CharacterType_SalaryBox && type != this.GetCharacterType())
				{
					// 몬스터인지 플레이어인지 판단.
					csCharacterMove charaMove = item.gameObject.GetComponent<csCharacterMove> ();

					if(charaMove != null)
					{
						// 너는 바닥에 있니? (점프를 탄 놈은 걍 넘어가도록 하장
						if(charaMove.IsGround() == true)
						{
							container.Add (item.gameObject);
						}
					}
					else
					{
						csPlayerMove playerMove = item.gameObject.GetComponent<csPlayerMove> ();

						if(playerMove != null)
						{
							container.Add (item.gameObject);
						}
					}
				}
			}
		}

		return container;
	}

	// 캐릭터 기본 공격 Action.
	public void CharActionControl()
	{		
		// One AI step, skipped when dead, when a main character is in manual mode, or while
		// mIsAttacking is set.
		if(IsDIE() == true)
		{
			return;
		}

		if(this.mIsMainChar == true && this.mIsAUTOMode == false)
		{
			return;
		}

		// 공격딜레이 체크.
		if(mIsAttacking == true)
		{
			return;
		}

		// GetTargetObject reports a destroyed or inactive target as none, which sends control to
		// the search branch at the end.
		if(this.GetTargetObject() != null)
		{			
			List<GameObject> container = CheckMonsterInSight (this.mAttackRange);

			if(container.Count > 0)
			{
				GameObject nearTarget = null;
				// -1 marks that no candidate has been measured yet. Distances are taken in 2D, so
				// z is ignored.
				float echoLength = -1f;

				for(int i = 0; i < container.Count; ++i)
				{
					if(echoLength < 0)
					{
						echoLength = Vector2.Distance ((Vector2)this.transform.position, (Vector2)container [i].transform.position);
						nearTarget = container [i];
					}
					else
					{
						float checkLength3 = Vector2.Distance((Vector2)this.transform.position, (Vector2)container [i].transform.position);

						if(checkLength3 < echoLength)
						{
							echoLength = checkLength3;
							nearTarget = container [i];
						}
					}
				}

				// The nearest enemy in attack range becomes the target, even if it differs from
				// the one being chased.
				mTargetObject = nearTarget;

				// 주인공이면서, 전투중일때는 스킬을 사용을 최우선.
				if(this.mIsMainChar == true)
				{
					// state records whether the battle UI root for this map type is showing;
					// skills are only tried while it is.
					bool state = false;

					Dictionary<string, string> mapData = csStageController.GetSelectMap ();

					if (mapData ["TYPE"] == "PVP") 
					{
						state = csStageController.GetInstance ().mInGamePVPBaseObject.activeSelf;
					} 
					else 
					{
						state = csStageController.GetInstance ().mInGameUIBaseObject.activeSelf;
					}

					if(state == true)
					{
						// 몇 번째 스킬을 쓸지 체크 후. 스킬 액션.
						if (this.mSkillController.TryToSkillAction (string.Empty) == string.Empty) 
						{
							this.TryToAttack (false);
						}
					}
					else
					{
						TryToAttack (false);
					}
				}
				else
				{
					TryToAttack (false);
				}
			}
			// 타겟을 못찾았으면.
			else
			{
				// No enemy within attack range, so the wider detection range is searched instead:
				// detecting_range from the hero data, or 30 in PVP.
				float distance;

				// PVP.
				if(mIsPVPModeChar == false)
				{
					distance = float.Parse(this.mHeroInfoContainer["detecting_range"]);
				}
				else
				{
					// 화면 절반만큼.
					distance = 30f;
				}

				List<GameObject> container2 = CheckMonsterInSight (distance);

				if(container2.Count > 0)
				{
					GameObject nearTarget = null;
					float echoLength = -1f;

					for(int i = 0; i < container2.Count; ++i)
					{
						if(echoLength < 0)
						{
							echoLength = Vector2.Distance ((Vector2)this.transform.position, (Vector2)container2 [i].transform.position);
							nearTarget = container2 [i];
						}
						else
						{
							float checkLength4 = Vector2.Distance((Vector2)this.transform.position, (Vector2)container2 [i].transform.position);

							if(checkLength4 < echoLength)
							{
								echoLength = checkLength4;
								nearTarget = container2 [i];
							}
						}
					}

					// Switches to the nearest enemy found. When none is found, the current target
					// is kept and chased anyway.
					mTargetObject = nearTarget;

					this.MoveToTarget(this.GetTargetObject ());
				}
				else
				{
					this.MoveToTarget(this.GetTargetObject ());
				}
			}
		}
	
		// 타겟을 찾는다.
		else
		{
			// Without a target the character wanders through IdleAction until FindTargetObject
			// returns one.
			GameObject findTarget = this.FindTargetObject();

			if(findTarget == null)
			{
				this.IdleAction();
			}
			else
			{
				mTargetObject = findTarget;
				this.MoveToTarget(this.GetTargetObject ());
			}
		}
	}

	// <summary> 함정 Hit
	public override void HitHandicap(GameObject _attacker, BigInteger _damage)
	{
		// Trap damage reaches the base class only while alive and not in a dash attack. A
		// csPlayerMove must be on the same object.
		if(this.IsDIE() == true)
		{
			return;
		}

		csPlayerMove move = this.gameObject.GetComponent<csPlayerMove> ();

		// 대쉬공격 중일떈 Hit처리 X
		if(move.IsDashSkill () == false)
		{
			base.HitHandicap (_attacker, _damage);
		}
	}

	// Hit!.
	public override void Hit(GameObject _attacker, BigInteger _damage, bool _isCritical, BigInteger _defIgnDmg, bool _knockBack = false, float _knockBackValue = 20.0F, bool _isReflexType = false, bool _isThrowAttack = false)
	{
		// 생존해있어야지.
		if(this.IsDIE() == true)
		{
			// Order of work: defence percentage (plus the Skill_02 buff), then a cap when the
			// attacker is a hero, then the Skill_17, Skill_20 or base Hit branch, and last the
			// label, hit effect, HP UI and knockback. Example: 1000 damage with mDef 20 and a
			// Skill_02 value of 30 leaves 1000 - 500 = 500.
			return;
		}

		BigInteger damage = _damage;

		// 방어력에 따른 데미지 계산.
		if(mCharacterBuff != null)
		{
			if(mCharacterBuff.IsContainBuff("Skill_02"))
			{
				// The buff value is truncated to int before mDef is added. The sum is capped so at
				// most 95% of the damage is removed.
				int defValue = (int)mCharacterBuff.GetBuffValue ("Skill_02") + mDef;
				// 방어력 95%를 넘어갔으면.
				if (defValue > 95)
				{
					defValue = 95;
				}

				damage = damage - (((_damage) * defValue) / 100);

				// 데미지가 -면 하지마.
				if(damage < 0)
				{
					damage = 0;
				}
			}
			else
			{
				// The clamp writes into mDef itself. A later InitCharacter or RefreshCharacterInfo
				// parses total_def again and replaces it.
				if (mDef > 95)
				{
					mDef = 95;
				}

				damage = damage - (((_damage) * mDef) / 100);

				// 데미지가 -면 하지마.
				if (damage < 0)
				{
					damage = 0;
				}
			}	
		}
		else
		{
			return;
		}
			
		// Damage from another hero is capped at 999. The cap rises to 3000 when the attacker's
		// data has account_skill_05 set to Y, or to 7000 for account_skill_07, which is checked
		// first. Attackers without this component, such as monsters, are not capped.
		csNewCharacterController attackerController = _attacker.GetComponent<csNewCharacterController> ();

		// 고대의 신 잠금해제.
		if(attackerController != null)
		{
			Dictionary<string, string> attackerHeroInfo = attackerController.mHeroInfoContainer;

			if(attackerHeroInfo.ContainsKey ("account_skill_07") == true && attackerHeroInfo ["account_skill_07"] == "Y")
			{
				if(damage > 7000)
				{
					damage = 7000;
				}
			}
			else if(attackerHeroInfo.ContainsKey ("account_skill_05") == true && attackerHeroInfo ["account_skill_05"] == "Y")
			{
				if(damage > 3000)
				{
					damage = 3000;
				}
			}
			else
			{
				if(damage > 999)
				{
					damage = 999;
				}
			}
		}
		// Both buff flags are read once here because they also decide further down whether the
		// damage label appears.
		bool isContainSkillDoublePower = this.mCharacterBuff.IsContainBuff("Skill_17");
		bool isContainSkillTrage = this.mCharacterBuff.IsContainBuff("Skill_20");

		// The damage branches below run only when CheckTutorialState returns something other than
		// EnableTutoralState_Default. In the default state only the label, effect, HP UI and
		// knockback follow.
		if(csTutorialManager.CheckTutorialState() != csTutorialManager.EnableTutoralState.EnableTutoralState_Default)
		{			
			// 2배 파워 체크.
			if(isContainSkillDoublePower)
			{
				// While Skill_17 is active the incoming damage heals instead, and the label
				// further down is suppressed.
				this.RecoveryHP (damage);
			}
			else if(isContainSkillTrage == true && _isReflexType == false)
			{
				Dictionary<string, Dictionary<string, string>> skillTableData = csTableManager.GetInstance().GetTableDataDic(csTableManager.TABLEKEY.TABLEKEY_Skill);
				Dictionary<string, string> echoSkillData = skillTableData["Skill_20"];					

				int skillLev = 0;
				int.TryParse(mHeroInfoContainer["Skill_20"], out skillLev);

				// With a level of 0, or an unparsable level, nothing is reflected. Because this is
				// the Skill_20 branch, base.Hit is not reached either.
				if(skillLev > 0)
				{
					// 오라 데미지
					BigInteger totalDamage = (BigInteger)int.Parse(echoSkillData["value1"]) + ((BigInteger)(skillLev * int.Parse(echoSkillData["value1_inc"])) * damage / 100) + (BigInteger)(int.Parse (echoSkillData ["value2"]) * (int)float.Parse (this.mHeroInfoContainer ["total_int"]));

					if(_attacker != null)
					{
						csHPBase attackerHP = _attacker.GetComponent<csHPBase> ();

						if(attackerHP != null)
						{
							// After a reflection the method returns before the label, effect, HP
							// UI and knockback, so the reflecting character shows no reaction to
							// this hit.
							attackerHP.Hit (this.gameObject, totalDamage, false, 0, false, 0.0F, true);
							return;
						}
					}
				}
			}
			else
			{
				// 공격자 스킬.
				csNewCharacterController attackerCharController = _attacker.GetComponent<csNewCharacterController> ();

				if(attackerCharController != null)
				{
					// The attacker is told the final damage, after defence and caps, so a Skill_08
					// lifesteal on the attacker heals from that amount.
					attackerCharController.HitResultDamageToMonster (damage);
				}

				// 데미지!!!!!!!!!!!!!!!!!
				base.Hit (_attacker, damage, _isCritical, _defIgnDmg, _knockBack, _knockBackValue);
			}	
		}

		// 데미지 라벨 띄우기.
		GameObject dmgLabel = csPoolingController.GetPoolingController().GetPoolingObject (csPoolingController.PoolingTag.PoolingTag_DamageLabel);
		// The pooled label is parented under the in-game UI root and placed 1.2 above the
		// character's pivot.
		dmgLabel.transform.parent = csPlayGameController.GetGameController ().mInGameoUiObj.transform;

		csDamageLabelBase label = dmgLabel.GetComponent<csDamageLabelBase> ();

		Vector2 dmgHitEffectPos = (Vector2)this.transform.position;
		dmgHitEffectPos.y += 1.2F;

		if(isContainSkillDoublePower == false && isContainSkillTrage == false)
		{
			label.SettingData(dmgHitEffectPos, damage.ToString(), csDamageLabelBase.ShownType.ShownType_PlayerHit);
		}

		// Plays for every character that reaches this point, main or not.
		this.ShowMainCharHitEffect ();

		// 주인공인가봐.
		if(this.mIsMainChar == true)
		{
			// The main character shows HP on the main info panel. Party characters use their own
			// bar and party panel as a 0..1 ratio.
			mMainCharInfo.SettingCurrentHP (mCurrentHp);
			mMainCharInfo.ShowHitEffect ();
		}
		else
		{
			SetHPValue (csStringNumberConverter.GetDevideBigInteger (mCurrentHp, mMaxHp));

			if (mPartyInfo != null) 
			{
				mPartyInfo.SetHeroHPGuage (csStringNumberConverter.GetDevideBigInteger (mCurrentHp, mMaxHp));
			}
		}

		// 밀려.        
		csPlayerMove charMove = this.gameObject.GetComponent<csPlayerMove> ();
		// Knockback always uses this character's own mKnockBackValue from total_knock_back. The
		// _knockBack arguments only reach the base Hit call.
		charMove.KnockBack (_attacker, delegate ()
		{
		}, this.mKnockBackValue);
	}

	// 캐릭터 사망.
	public override void Die()
	{
		// After the base death, a PVP death is recorded for its side and the PVP panel refreshed.
		// DispatchDie then turns the character into a tomb and csPlayerController is told; the
		// main character's report passes true as the second argument.
		base.Die();

		Dictionary<string, string> mapData = csStageController.GetSelectMap ();

		// The second argument of SetHeroPVPState selects the side: 0 for the player's team, 1 for
		// the enemy team. Revive uses the same numbering.
		if(mapData ["TYPE"] == "PVP")
		{
			if(this.gameObject.GetComponent<csHPBase>().GetCharacterType() == CharacterType.CharacterType_Player)
			{
				// PVP 아군이 죽었엉..
				csPVPPlayerInfoManager.GetInstance ().SetHeroPVPState (this.mHeroInfoContainer ["key"], 0, true);
			}
			else if(this.gameObject.GetComponent<csHPBase>().GetCharacterType() == CharacterType.CharacterType_PVP_Enermy)
			{
				// PVP 적군이 죽었다 ㅋㅋ.
				csPVPPlayerInfoManager.GetInstance ().SetHeroPVPState (this.mHeroInfoContainer["key"], 1, true);
			} 

			// 플레이어 PVP 정보 갱신.
			csPlayGameController.GetGameController ().mInGameInfoPVP.RefreshPVPStatus ();
		}

		if (mIsMainChar == true) 
		{ 			
			// 캐릭터 다이
			DispatchDie ();
			csPlayerController.GetInstance ().PlayerObjectIsDie (this.gameObject, true);
		}
		else 
		{
			DispatchDie ();
			csPlayerController.GetInstance ().PlayerObjectIsDie (this.gameObject);
		}
	}

	private void DispatchDie()
	{
		// Snaps the character to local y 0, shows the tomb, hides the body and disables
		// controller, movement and renderer so it neither moves nor draws. It then waits in
		// WaitingDie.
		base.Die ();

		this.gameObject.transform.localPosition = new Vector2 (this.gameObject.transform.localPosition.x, 0F);

		this.mTombObject.SetActive (true);

		this.Body.gameObject.SetActive (false);
		this.gameObject.GetComponent<CharacterController> ().enabled = false;
		this.gameObject.GetComponent<csPlayerMove> ().enabled = false;
		this.gameObject.GetComponent<csNewCharacterRenderer> ().enabled = false;

		this.mCurrentStatus = CharStatus.CharStatus_WaitingDie;

		if (this.mIsMainChar == false && this.mPartyInfo != null)
		{
			this.mPartyInfo.SetDie ();
		}

		// 사망 후 광고부활 기다림.
		Dictionary<string, string> mapData = csStageController.GetSelectMap ();

		// Only WANTED and BOSS maps schedule RealDieProcess after 10 seconds. On other maps the
		// status stays WaitingDie until RealDieProcess or Revive is called.
		if(mapData.ContainsKey("TYPE") == true)
		{
			if(mapData["TYPE"] == "WANTED" || mapData["TYPE"] == "BOSS")
			{
				// The IsInvoking guard keeps a repeated death from stacking a second timer.
				if(this.IsInvoking ("RealDieProcess") == false)
				{
					this.Invoke ("RealDieProcess", 10f);
				}	
			}
		}
	}

	public void RealDieProcess()
	{
		// Cancelling the pending 10 second Invoke first means a direct call does not run this a
		// second time later.
		if(this.IsInvoking ("RealDieProcess") == true)
		{
			this.CancelInvoke ("RealDieProcess");
		}

		if (mHpProgress != null) 
		{
			// The party HP bar object is destroyed, not pooled. InitCharacter and
			// RefreshCharacterInfo create a new one when mHpProgress is null.
			Destroy (mHpProgress.gameObject);
		}

		mCurrentStatus = CharStatus.CharStatus_Die;
		csPlayerController.GetInstance ().PlayerObjectIsDie (this.gameObject);
	}

	// 조이스틱 상태에 따른 캐릭터 상태 변경.
	public void ChangeJoystickState(csUIJoystickController.TryMoveState _state)
	{
		// Ignored in auto mode. Only a change of state reaches csPlayerMove, so holding one
		// direction calls SetMoveType once.
		if(mIsAUTOMode == true)
		{
			return;
		}

		csPlayerMove charMove = this.gameObject.GetComponent<csPlayerMove> ();

		if(mJoyState != _state)
		{
			mJoyState = _state;

			charMove.SetMoveType (_state);
		}
	}

	/// <summary> 조이스틱 공격 버튼.
	public void AttackBtnState(csUIJoystickController.AttackBTNState _state)
	{
		// Pressing starts a charge. Releasing fires the charge skill when the timer reached 2
		// seconds, otherwise a normal attack, then clears all charge state. Example: a release at
		// 1.5 s gives a normal attack.
		if(mIsAUTOMode == true)
		{
			return;
		}

		// Attack Up.
		if(_state == csUIJoystickController.AttackBTNState.AttackBTNState_Up)
		{
			// 만땅 스킬?!.
			if(mChargingTimer >= 2f)
			{
				this.Action_ChargingSkill ();
			}
			else
			{
				this.TryToAttack ();
			}

			// 공격.
			mChargingTimer = -1f;
			this.mChargingParticleObject.SetActive(false);
			mChargingFullParticleObject.SetActive(false);

			if(this.mChargeProgress != null)
			{
				this.mChargeProgress.RestItem();
				mChargeProgress = null;
			}
		}
		// Down.
		else
		{
			// Setting 0, not a negative value, is what lets Update start counting.
			mChargingTimer = 0f;
			this.mChargingParticleObject.SetActive(true);
		}
	}

	// Attack Command.
	public void TryToAttack(bool _isSkill = false)
	{
		// Starts one attack animation. With _isSkill true (used by skills to play the pose) it
		// plays no attack sound, leaves mIsAttacking alone and skips DispathAfterAttack, so no
		// basic hit is dealt. It does nothing when dead or while csPlayerMove still reports an
		// attack.
		if(IsDIE() == true)
		{
			return;
		}

		csPlayerMove playMove = this.gameObject.GetComponent<csPlayerMove> ();

		// 만약에 공격 딜레이.
		if(playMove.GetAttackingState () == true)
		{
			return;
		}

		// 직업 체크.
		string attType = this.mHeroInfoContainer["equip_type"];

		// 마법사
		if(attType == "Staff")
		{			
			playMove.SetAttackingState (true);
		}
		// 궁수
		else if(attType == "Bow")
		{ 
			// A main bow user needs a joystick controller that allows a shot, and the shot is
			// spent here; otherwise no attack starts. Party archers skip this check.
			if(mIsMainChar == true)
			{
				if(mJoystickController != null)
				{
					if(mJoystickController.IsEnableShotArrow() == true)
					{
						mJoystickController.ShotTheArrow ();
					}
					else
					{
						return;
					}	
				}
				else
				{
					return;
				}
			}

			playMove.SetAttackingState (true);
		}
		// 검사
		else
		{			
			// mIsMainChar.
			// PlayerMove AttackType에 따라 강제로 EX를 체크할 수 있기에 주인공이면 여기서 체크.
			playMove.SetAttackingState (true, mIsMainChar);
		}

		// 최종 바라보는 방향처리.
		if(this.GetTargetObject() != null)
		{
			float calcLength;

			Vector3 tempVec = this.GetTargetObject ().transform.position;
			tempVec.x -= this.gameObject.transform.position.x;
			calcLength = tempVec.x;

			// Body's x scale is the facing, +1 for right and -1 for left. The directional hit
			// boxes and projectiles in this class read it.
			this.Body.transform.localScale = (calcLength > 0) ? Vector2.one : new Vector2(-1F, 1F);
		}

		// 공격 사운드.
		if(_isSkill == false)
		{
			csBGMManager.PlayEffect(this.mHeroInfoContainer ["att_snd"]);
		}

		// Anim 찾기.
		csNewCharacterRenderer renderer = this.gameObject.GetComponent<csNewCharacterRenderer> ();

		// 스킬공격이 아닌경우.
		if(_isSkill == false)
		{
			this.mIsAttacking = true;
		}

		// Runs when the animation reports done, with its length in _seqTime. The character leaves
		// the attacking state before any damage is dealt.
		renderer.AnimAttack (delegate (float _seqTime)
		{
			// Attack Done!

			// AttackingState Done!
			playMove.SetAttackingState (false);

			// 실제 몬스터를 찾고 데미지 처리.
			if(_isSkill == false)
			{
				this.DispathAfterAttack ();

				// 더블 어택인 경우.
				if(this.mHeroInfoContainer.ContainsKey("equip_stat_double_att") == true)
				{
					if(this.mHeroInfoContainer["equip_stat_double_att"] != string.Empty)
					{
						// A double attack repeats the whole DispathAfterAttack 0.2 seconds later,
						// with fresh targets and a fresh damage roll.
						this.Invoke("DispathAfterAttack", 0.2F);
					}
				}
			}

			// 오토 상태면.
			if(this.mIsAUTOMode == true)
			{
				// Outside auto mode mIsAttacking is not cleared here; it stays set until
				// SwitchingAUTO clears it.
				if(_isSkill == false)
				{
					// The remaining wait is the attack interval minus the time the animation
					// already took. Example: GetAttackDelay 1.0 and _seqTime 0.4 wait 0.6 more; a
					// 1.2 s animation gives -0.2, clamped to 0.
					float delay = this.GetAttackDelay() - _seqTime;

					if(delay < 0F)
					{
						delay = 0F;
					}

					// 누적된 공격 딜레이.
					StartCoroutine(AttackActionDelay(delegate()
					{
						this.mIsAttacking = false;

					}, delay));
				}
				else
				{
					this.mIsAttacking = false;
				}
			}
		}
		);
	}

	// Jump Try.
	public void TryToJump()
	{
		// Jump input is ignored in auto mode.
		if(mIsAUTOMode == true)
		{
			return;
		}

		csPlayerMove move = this.gameObject.GetComponent<csPlayerMove> ();
		move.TryToJump ();
	}

	/// <summary> 공격 종료 후 스킬 체크.
	public void DispathAfterAttack()
	{
		// 마법사, 궁수
		string attType =  this.mHeroInfoContainer["equip_type"];

		if(attType == "Staff" || attType == "Bow")
		{
			string shotParicleString = this.mHeroInfoContainer["thrown_type"];

			// 마법사용
			// Normal
			if(shotParicleString == "Skill_DefaultMagicEffect")
			{	
				Dictionary<string, string> info = this.CreateInfoThrowSkillType(string.Empty);

				// 날라가는 파티클을 쏜다.
				csSkillEffectManager.ShotTheThown(this.gameObject, "Skill_DefaultMagicEffect", (csThrowBase.Direction)((this.Body.transform.localScale.x > 0) ? (int)csThrowBase.Direction.Direction_Right : (int)csThrowBase.Direction.Direction_Left), info, "Monster");
			}
			// 궁수
			// Normal
			else if(shotParicleString == "Skill_ArrowBase")
			{
				Dictionary<string, string> info = this.CreateInfoThrowSkillType(string.Empty);

				csSkillEffectManager.ShotTheThown(this.gameObject, "Skill_ArrowBase", (csThrowBase.Direction)((this.Body.transform.localScale.x > 0) ? (int)csThrowBase.Direction.Direction_Right : (int)csThrowBase.Direction.Direction_Left), info, "Monster");
			}
			// Maria
			else if(shotParicleString == "Skill_MariaAtk")
			{
				Dictionary<string, string> info = CreateInfoThrowSkillType (string.Empty);

				csSkillEffectManager.ShotTheThown(this.gameObject, "Skill_MariaAtk", (csThrowBase.Direction)((this.Body.transform.localScale.x > 0) ? (int)csThrowBase.Direction.Direction_Right : (int)csThrowBase.Direction.Direction_Left), info, "Monster");
			}
			// Roxitor
			else if(shotParicleString == "Skill_RoxitorAtk")
			{
				Dictionary<string, string> info = CreateInfoThrowSkillType (string.Empty);

				csSkillEffectManager.ShotTheThown(this.gameObject, "Skill_RoxitorAtk", (csThrowBase.Direction)((this.Body.transform.localScale.x > 0) ? (int)csThrowBase.Direction.Direction_Right : (int)csThrowBase.Direction.Direction_Left), info, "Monster");
			}
			// Sue
			else if(shotParicleString == "Skill_SueAtk")
			{
				List<GameObject> container = GetEnableAttackInsight ("Monster", mAttackRange);

				// With nobody in the forward box the attack ends with no hit.
				if(container.Count == 0)
				{
					return;
				}

				if(container.Count > 1)
				{
					container.Sort(delegate(GameObject _item1, GameObject _item2)
					{
						float calcLength1 = Vector3.Distance(this.transform.position, _item1.transform.position);
						float calcLength2 = Vector3.Distance(this.transform.position, _item2.transform.position);

						return (calcLength1 > calcLength2) ? -1 : 1;
					});
				}

				GameObject target = container [0];

				csHPBase targetHP = target.GetComponent<csHPBase> ();
				Dictionary<string, string> dmgInfo = CreateDamageInfo ();

				// Damage comes from a fresh CreateDamageInfo roll, CRI marks a critical, and
				// knockback is requested.
				targetHP.Hit (this.gameObject, csStringUtill.DoubleToBigInteger (double.Parse (dmgInfo ["DAMAGE"])), (dmgInfo ["STATE"] == ("CRI")) ? true : false, this.GetIgnoreDefDmg (), true);

				csSkillEffectManager.ShotTheEffectDefault (this.gameObject, "Skill_SueAtk", (csAttackEffectBase.Direction)((this.Body.transform.localScale.x > 0) ? (int)csAttackEffectBase.Direction.Direction_Right : (int)csAttackEffectBase.Direction.Direction_Left), delegate (GameObject _target)
				{
				});
			}
			// Hellen
			else if(shotParicleString == "Skill_Hellen_Root")
			{
				List<GameObject> container = GetEnableAttackInsight ("Monster", mAttackRange);

				if(container.Count == 0)
				{
					return;
				}

				if(container.Count > 1)
				{
					container.Sort(delegate(GameObject _item1, GameObject _item2)
					{
						float calcLength1 = Vector3.Distance(this.transform.position, _item1.transform.position);
						float calcLength2 = Vector3.Distance(this.transform.position, _item2.transform.position);

						return (calcLength1 > calcLength2) ? -1 : 1;
					});
				}

				GameObject target = container [0];

				csHPBase targetHP = target.GetComponent<csHPBase> ();
				Dictionary<string, string> dmgInfo = CreateDamageInfo ();

				targetHP.Hit (this.gameObject, csStringUtill.DoubleToBigInteger (double.Parse (dmgInfo ["DAMAGE"])), (dmgInfo ["STATE"] == ("CRI")) ? true : false, this.GetIgnoreDefDmg (), true);

				// 타겟 몬스터의 위치.
				csSkillEffectManager.ShotTheEffectDefault (target, "Skill_Hellen_Root", (csAttackEffectBase.Direction)((this.Body.transform.localScale.x > 0) ? (int)csAttackEffectBase.Direction.Direction_Right : (int)csAttackEffectBase.Direction.Direction_Left), delegate (GameObject _target)
					{
					});
			}
			// Saint
			else if(shotParicleString == "Skill_Saint_ArrowBase")
			{
				Dictionary<string, string> info = this.CreateInfoThrowSkillType(string.Empty);

				csSkillEffectManager.ShotTheThown(this.gameObject, "Skill_Saint_ArrowBase", (csThrowBase.Direction)((this.Body.transform.localScale.x > 0) ? (int)csThrowBase.Direction.Direction_Right : (int)csThrowBase.Direction.Direction_Left), info, "Monster");
			}
			// Chrolon
			else if(shotParicleString == "Skill_WaterMagicEffect")
			{
				Dictionary<string, string> info = this.CreateInfoThrowSkillType(string.Empty);

				csSkillEffectManager.ShotTheThown(this.gameObject, "Skill_WaterMagicEffect", (csThrowBase.Direction)((this.Body.transform.localScale.x > 0) ? (int)csThrowBase.Direction.Direction_Right : (int)csThrowBase.Direction.Direction_Left), info, "Monster");
			}
			// Haide
			else if(shotParicleString == "Skill_Haide_Attack")
			{
				Dictionary<string, string> info = this.CreateInfoThrowSkillType(string.Empty);

				csSkillEffectManager.ShotTheThown(this.gameObject, "Skill_Haide_Attack", (csThrowBase.Direction)((this.Body.transform.localScale.x > 0) ? (int)csThrowBase.Direction.Direction_Right : (int)csThrowBase.Direction.Direction_Left), info, "Monster");
			}
		}
		// 검사용
		else
		{
			// 공격 가능 범위 내 몬스터.
			List<GameObject> containor = GetEnableAttackInsight ("Monster", mAttackRange);

			// 광역 공격.
			StartCoroutine (AttackMonster (containor));
		}
	}

	/// <summary>
	/// Waits _delay seconds, then runs _listener. mIsWaitAttackAutoMode is true for the whole wait.
	/// </summary>
	private IEnumerator AttackActionDelay(ActionListener _listener, float _delay)
	{
		mIsWaitAttackAutoMode = true;

		yield return new WaitForSeconds (_delay);

		_listener ();

		mIsWaitAttackAutoMode = false;
	}

	// Player AttackType Normal Case.
	private IEnumerator AttackMonster(List<GameObject> _monsterContainer)
	{
		if(_monsterContainer.Count > 0 && mIsMainChar == true)
		{
			// The camera shakes only for the main character and only when something is in range.
			csPlayGameController.GetGameController ().mCameraController.mProcamera2dShake.Shake ("ShakeSmall");
		}

		// 순차적 데미지 적용.
		while(_monsterContainer.Count > 0)
		{
			float delayTime = UnityEngine.Random.Range(0.010F, 0.001F);

			// 0.01 ~ 0.001f의 랜덤한 시간 대기(1000% 넘어가면 갯수가 점점 늘어나므로, 동시에 몰리는 데미지 계산을 풀어주기 위해)
			yield return new WaitForSeconds(delayTime);

			GameObject targetObject = _monsterContainer [0];

			_monsterContainer.Remove (targetObject);

			// The null check skips enemies destroyed during the wait. Every remaining target gets
			// its own damage and critical roll.
			if(targetObject != null)
			{
				csHPBase targetHP = targetObject.GetComponent<csHPBase> ();

				Dictionary<string, string> dmgInfo = CreateDamageInfo ();

				targetHP.Hit (this.gameObject, csStringUtill.DoubleToBigInteger (double.Parse (dmgInfo ["DAMAGE"])), (dmgInfo ["STATE"] == ("CRI")) ? true : false, this.GetIgnoreDefDmg (), true);
			}
		}
	}

	/// <summary>
	/// Sets the character up from hero data and must run before the combat methods, which all read
	/// mHeroInfoContainer. It applies speed, HP, defence, range and knockback and creates a party
	/// HP bar for non-main characters. For the main character it starts HP regeneration. It then
	/// sets auto mode: manual for the main character on BOSS maps, and unchanged for tutorial
	/// characters.
	/// </summary>
	public void InitCharacter(string _heroKey, bool _isMain, Dictionary<string, string> _heroIfno, csUIPlayerControlBase _joystickController, bool _isTutoChar = false)
	{
		this.mIsMainChar = _isMain;

		if(_joystickController != null)
		{
			this.mJoystickController = _joystickController;
		}

		this.mHeroInfoContainer = _heroIfno;

		// 잔류 코루틴 지운다.
		this.StopAllCoroutines ();

		this.mIsTutoChar = _isTutoChar;

		// 초기화.
		if(this.mIsMainChar == true)
		{
			// 스킬 쿨타임 초기화
			mSkillController.SettingHeroKey (this.mHeroInfoContainer);
		}

		csPlayerMove move = this.gameObject.GetComponent<csPlayerMove> ();

		move.mIsTutoState = _isTutoChar;

		if(move != null)
		{
			// 이동속도 정보 동기화.
			if(this.mHeroInfoContainer.ContainsKey("total_move_spd") == true)
			{
				move.SettingMoveSpeed (float.Parse (this.mHeroInfoContainer["total_move_spd"]));
			}

			move.SettingCharMain (_isMain);
		}

		string heroHPString = this.mHeroInfoContainer ["total_hp"];

		// BigInteger is built from digits only, so the fractional part is cut first: "1234.9"
		// becomes "1234".
		if(heroHPString.Contains (".") == true)
		{
			heroHPString = heroHPString.Split(new char[] {'.'})[0];
		}

		mHP_Regen = (int)double.Parse(this.mHeroInfoContainer["total_hp_regen"]);

		// Base HP is capped at 3000, or 8000 once lab_item_14 has a level, before the main or
		// party HP multiplier applies. Example: total_hp 5200 without the lab item gives 3000
		// times the multiplier.
		BigInteger heroMaxHp = 0;

		// 실험장 체력 추가여부 판단.
		if(csLabManager.GetLabItemLev("lab_item_14") > 0)
		{
			heroMaxHp = 8000;
		}
		else
		{
			heroMaxHp = 3000;
		}

		BigInteger echoHeroMax = new BigInteger (heroHPString, 10);

		if(echoHeroMax > heroMaxHp)
		{
			echoHeroMax = heroMaxHp;
		}

		if(this.mHeroInfoContainer.ContainsKey("total_def") == true)
		{
			mDef = (int)float.Parse (this.mHeroInfoContainer ["total_def"]);
		}

		InitHP(echoHeroMax * ((mIsMainChar == false) ? csStaticGameSetting.mMultiPlexValueHP : csStaticGameSetting.mMultiPlexValueHP_Main));

		// 게이지.
		if(this.mIsMainChar == false)
		{
			// The bar is created once under mChargeProgressPivot and reused on later calls.
			if(this.mHpProgress == null)
			{
				this.mHpProgress = csDefaultHPProgress.CreatePartyProgressObject(mChargeProgressPivot.transform);
			}

			SetHPValue (csStringNumberConverter.GetDevideBigInteger (mCurrentHp, mMaxHp));
		}

		if(this.mHeroInfoContainer.ContainsKey("range") == true)
		{
			this.mAttackRange = float.Parse (this.mHeroInfoContainer ["range"]);
		}

		Dictionary<string, string> mapData = csStageController.GetSelectMap ();

		mIsPVPModeChar = (mapData ["TYPE"] == "PVP");

		// PVP characters start with the AI loop off and stay so until mCharPause is cleared.
		if(mIsPVPModeChar == true)
		{
			mCharPause = true;
		}

		// 주인공인 경우 정보 갱신.
		if(this.mIsMainChar == true)
		{
			if(mapData ["TYPE"] == "PVP") 
			{
				// PVP 정보는 따로 UI에서 갱신처라.
				// 배정된 스킬 정보 가져오기.
				mSkillController.StartALLSkillCoolTime ();
			} 
			else 
			{
				mMainCharInfo.InitData (_heroKey, this);
			}

			// HP 지속회복 루틴 시작.
			this.StartCoroutine (this.HpRegenerator ());
		}

		// Tutorial characters keep whatever auto state they already had.
		if(_isTutoChar == false)
		{
			if(mapData ["TYPE"] == "BOSS" && this.mIsMainChar)
			{
				// 보스전은 수동모드.
				this.SwitchingAUTO (false);
			}			
			else
			{
				this.SwitchingAUTO (true);
			}
		}

		// total_knock_back is read without a key check, so it is required. The EX_CONTAIN and
		// SuperReinforceLEV keys below are optional.
		this.mKnockBackValue = float.Parse (this.mHeroInfoContainer ["total_knock_back"]);

		// EX장착 프리팹.
		if(this.mHeroInfoContainer.ContainsKey("EX_CONTAIN") == true)
		{
			if(this.mHeroInfoContainer["EX_CONTAIN"] == "Y")
			{
				this.mParticleEXEquip.SetActive(true);
			}
		}

		// 무기 강화 3단계
		if(this.mHeroInfoContainer.ContainsKey("SuperReinforceLEV") == true)
		{
			if(int.Parse(this.mHeroInfoContainer["SuperReinforceLEV"]) > 0)
			{
				this.mParticleSuperReinforce.SetActive(true);
			}
		}
	}

	// 기존 영웅을 정보만 업데이트 합니다
	// (합성 및 강화 후 정보 갱신용)
	public void RefreshCharacterInfo()
	{
		// Rebuilds the hero data from csPlayerController.CreateHeroInfo and reapplies speed, HP,
		// defence and range with the same caps and multipliers as InitCharacter, then refreshes HP
		// and EXP UI. PlayerLEVEL_UP calls it on a level gain. Unlike InitCharacter it leaves
		// coroutines, auto mode, knockback and pause untouched.
		this.mHeroInfoContainer = csPlayerController.CreateHeroInfo (this.mHeroInfoContainer ["KEY"], mIsMainChar, csPlayerController.GetInstance().mPassiveMerge);
		csPlayerMove move = this.gameObject.GetComponent<csPlayerMove> ();

		// 이동속도 정보 동기화.
		if(move != null)
		{
			if (this.mHeroInfoContainer.ContainsKey ("total_move_spd") == true) 
			{
				move.SettingMoveSpeed (float.Parse (this.mHeroInfoContainer ["total_move_spd"]));
			}
		}

		string heroHPString = this.mHeroInfoContainer ["total_hp"];

		if(heroHPString.Contains (".") == true)
		{
			heroHPString = heroHPString.Split(new char[] {'.'})[0];
		}

		mHP_Regen = (int)double.Parse(this.mHeroInfoContainer["total_hp_regen"]);

		BigInteger heroMaxHp = 0;

		// 실험장 체력 추가여부 판단.
		if(csLabManager.GetLabItemLev("lab_item_14") > 0)
		{
			heroMaxHp = 8000;
		}
		else
		{
			heroMaxHp = 3000;
		}

		BigInteger echoHeroMax = new BigInteger (heroHPString, 10);

		if(echoHeroMax > heroMaxHp)
		{
			echoHeroMax = heroMaxHp;
		}

		if(this.mHeroInfoContainer.ContainsKey("total_def") == true)
		{
			mDef = (int)float.Parse (this.mHeroInfoContainer ["total_def"]);
		}

		InitHP(echoHeroMax * ((mIsMainChar == false) ? csStaticGameSetting.mMultiPlexValueHP : csStaticGameSetting.mMultiPlexValueHP_Main));

		// 게이지.
		if(this.mIsMainChar == false)
		{
			if(this.mHpProgress == null)
			{
				this.mHpProgress = csDefaultHPProgress.CreatePartyProgressObject(mChargeProgressPivot.transform);
			}

			SetHPValue (csStringNumberConverter.GetDevideBigInteger (mCurrentHp, mMaxHp));
		}

		if(this.mHeroInfoContainer.ContainsKey("range") == true)
		{
			this.mAttackRange = float.Parse (this.mHeroInfoContainer ["range"]);
		}

		Dictionary<string, string> mapData = csStageController.GetSelectMap ();

		if(mIsMainChar == true)
		{
			if(mapData ["TYPE"] == "PVP") 
			{
				// PVP 정보는 따로 UI에서 갱신처라.
			} 
			else 
			{
				// 기본 정보 초기화...
				mMainCharInfo.mMaxHP = mMaxHp;

				mMainCharInfo.SettingCurrentHP (mCurrentHp);
				mMainCharInfo.RefreshHeroExpInfo ();
			}
		}
		else
		{
			SetHPValue (csStringNumberConverter.GetDevideBigInteger (mCurrentHp, mMaxHp));

			if (mPartyInfo != null) 
			{
				mPartyInfo.SetHeroHPGuage (csStringNumberConverter.GetDevideBigInteger (mCurrentHp, mMaxHp));
				mPartyInfo.RefreshHeroExpInfo ();
			}
		}
	}

	/// <summary> 점프 회피 이펙트.
	public void ShowDustEffect_Jump()
	{
		// Spawns the dust effect at the current position under the game field; nothing happens
		// without a game controller.
		csPlayGameController echoController = csPlayGameController.GetGameController ();

		if(echoController != null)
		{
			// 파티클 띄우기.
			GameObject obj = csGameObjectManager.GetInstance ().GetGameObjectFromPrefabString ("Fx_ShowDust_Default", "/fx/common");

			obj.transform.parent = echoController.mGameFieldObject.transform;
			obj.transform.position = this.transform.position;
		}
	}

	/// <summary> 공격 가능 범위 내 몬스터.
	public List<GameObject> GetEnableAttackInsight(string _tagType, float _length = 1f)
	{
		// Forward hit box: half-extents _length / 2 wide and 1 high, centred 0.5 above the pivot
		// and _length / 4 toward the facing side. Example: _length 2 facing right covers x from
		// -0.5 to +1.5 around the character and y from -0.5 to 1.5. Filtering matches
		// CheckMonsterInSight but with no ground check.
		Vector3 length = new Vector3 (_length / 2f, 1f, 0f);		
		Vector3 position = this.transform.position;
		position.y += 0.5F;

		// 방향.
		Vector3 echoTargetPos = Body.localScale;

		// Player가 바라보는 방향.
		if(echoTargetPos.x > 0)
		{
			position.x += _length / 4f;
		}
		else
		{
			position.x -= _length / 4f;
		}

		List<GameObject> container = new List<GameObject> ();

		Collider[] colliders = Physics.OverlapBox (position, length);

		for(int i = 0; i < colliders.Length; ++i)
		{
			Collider collider = colliders [i];

			csHPBase targetHP = collider.GetComponent<csHPBase>();

			if(targetHP != null)
			{
				csHPBase.CharacterType type = targetHP.GetCharacterType ();

				if(type != CharacterType.CharacterType_SalaryBox && type != this.GetCharacterType())
				{
					container.Add (collider.gameObject);
				}
			}
		}

		return container;
	}

	/// <summary> 타겟을 직접 찾는다.
	private GameObject FindTargetObject()
	{
		// Finds the nearest enemy by 2D distance within detection range (detecting_range, or 30 in
		// PVP), or returns null.
		float distance;

		// PVP.
		if(mIsPVPModeChar == false)
		{
			distance = float.Parse(this.mHeroInfoContainer["detecting_range"]);
		}
		else
		{
			// 화면 절반만큼.
			distance = 30f;
		}

		List<GameObject> container = CheckMonsterInSight (distance);

		GameObject nearTarget = null;
		float echoLength = -1f;

		if(container.Count <= 0)
		{
			nearTarget = null;
		}
		else if(container.Count == 1)
		{
			nearTarget = container [0];

			echoLength = Vector2.Distance ((Vector2)nearTarget.transform.position, (Vector2)this.transform.position);
		}
		else
		{
			// A positive echoLength doubles as the marker that a candidate has already been
			// measured.
			for(int i = 0; i < container.Count; ++i)
			{
				// 기존 타겟과 길이 비교..
				if(echoLength > 0)
				{
					float checkLength = Vector2.Distance((Vector2)container[i].transform.position, (Vector2)this.transform.position);

					// 더 짧다면.
					if(checkLength < echoLength)
					{
						echoLength = checkLength;
						nearTarget = container [i];
					}
				}
				else
				{
					echoLength = Vector2.Distance ((Vector2)container [i].transform.position, (Vector2)this.transform.position);
					nearTarget = container [i];
				}			
			}
		}

		// 거리만 채크해주면된당.
		if(echoLength > 0 && echoLength <= distance)
		{
			return nearTarget;
		}
		else
		{
			return null;
		}
	}

	private IEnumerator HpRegenerator()
	{
		// Runs until its coroutine is stopped, by StopAllCoroutines or by the object being
		// deactivated or destroyed. InitCharacter starts it only for the main character. Every 7
		// seconds it adds mHP_Regen when HP is below max and refreshes the HP UI.
		while(true)
		{			
			yield return new WaitForSeconds (7f);

			if(this.mCurrentHp != this.mMaxHp)
			{
				RecoveryHP ((BigInteger)this.mHP_Regen);

				if(mIsMainChar == true)
				{
					mMainCharInfo.SettingCurrentHP (mCurrentHp);
				}
				else
				{
					SetHPValue (csStringNumberConverter.GetDevideBigInteger (mCurrentHp, mMaxHp));

					if (mPartyInfo != null) 
					{
						mPartyInfo.SetHeroHPGuage (csStringNumberConverter.GetDevideBigInteger (mCurrentHp, mMaxHp));
					}
				}
			}
		}
	}

	// 스킬 액션.
	public void ActionSkill(int _skillIndex)
	{
		// Maps skill slots 11 to 20 onto actions. Slot 11 plays the attack pose and runs Skill_21,
		// slot 14 plays the pose before Skill_14, and the others call the matching Action_Skill
		// method. Any other number does nothing.
		if(_skillIndex == 11)
		{
			this.TryToAttack (true);

			this.Action_Skill_21 ();
		}
		else if(_skillIndex == 12)
		{
			Action_Skill_12();
		}
		else if(_skillIndex == 13)
		{
			Action_Skill_13();
		}
		else if(_skillIndex == 14)
		{
			this.TryToAttack (true);

			Action_Skill_14();
		}
		else if(_skillIndex == 15)
		{
			Action_Skill_15();
		}
		else if(_skillIndex == 16)
		{
			Action_Skill_16();
		}
		else if(_skillIndex == 17)
		{
			Action_Skill_17();
		}
		else if(_skillIndex == 18)
		{
			Action_Skill_18();
		}
		else if(_skillIndex == 19)
		{
			Action_Skill_19();
		}
		else if(_skillIndex == 20)
		{
			Action_Skill_20();
		}
	}

	// 몬스터 Hit 데미지.
	public Dictionary<string, string> CreateDamageInfo()
	{
		// Rolls one hit. It is a critical when a 0-100 roll is at or below GetTotalCriPer, and the
		// damage is a random value between the critical or normal min and max, times
		// mMultiPlexValueATT in PVP. DAMAGE is a double in string form that callers parse back.
		// Example: criPer 25 and a roll of 10 pick CRI.
		Dictionary<string, string> containor = new Dictionary<string, string> ();

		float criPer = GetTotalCriPer();

		Dictionary<string, string> mapData = csStageController.GetSelectMap ();
		bool isStateForPVP = (mapData ["TYPE"] == "PVP") ? true : false;

		// 생각한 크리가 나옴.
		if(UnityEngine.Random.Range(0f, 100f) <= criPer)
		{
			double result = csStringUtill.GetRandomNumber (double.Parse (this.mHeroInfoContainer ["total_cri_dmg_min"]), double.Parse (this.mHeroInfoContainer ["total_cri_dmg_max"]));

			containor ["STATE"] = "CRI";
			containor ["DAMAGE"] = (result * ((isStateForPVP == false) ? 1 : csStaticGameSetting.mMultiPlexValueATT)).ToString ();
		}
		else
		{
			double result = csStringUtill.GetRandomNumber (double.Parse (this.mHeroInfoContainer ["total_att_min"]), double.Parse (this.mHeroInfoContainer ["total_att_max"]));

			containor ["STATE"] = "NORMAL";
			containor ["DAMAGE"] = (result * ((isStateForPVP == false) ? 1 : csStaticGameSetting.mMultiPlexValueATT)).ToString ();
		}

		containor ["ADD_DAMAGE"] = GetIgnoreDefDmg().ToString();

		return containor;
	}

	// 기본 스킬 계산법.
	public double CalcDmgSkillDefault(string _skillKey, double _damage)
	{
		// Scales _damage by the skill percent value1 + (level - 1 + value1_inc). Example: value1
		// 150, level 3 and value1_inc 5 give 157%, so 1000 becomes 1570. Without a level for the
		// skill in the hero data the damage comes back unchanged. Buff skills pass 100 to get the
		// plain percent.
		Dictionary<string, Dictionary<string, string>> skillTableDataDic = csTableManager.GetInstance ().GetTableDataDic (csTableManager.TABLEKEY.TABLEKEY_Skill);
		Dictionary<string, string> targetSkillData = skillTableDataDic [_skillKey];

		// 실제 스킬 사용자의 데이터.
		if(this.mHeroInfoContainer.ContainsKey(_skillKey) == true)
		{
			double skillLevel = double.Parse (this.mHeroInfoContainer [_skillKey]);

			double skillDamageResult = double.Parse (targetSkillData ["value1"]) + (skillLevel - 1 + double.Parse(targetSkillData["value1_inc"]));

			return (_damage * skillDamageResult) / 100;			
		}
		else
		{
			return _damage;
		}
	}

	/// <summary>
	/// Same percent as CalcDmgSkillDefault, returned without applying it.
	/// </summary>
	public double CalcDmgSkillDefault_Per(string _skillKey)
	{
		Dictionary<string, Dictionary<string, string>> skillTableDataDic = csTableManager.GetInstance ().GetTableDataDic (csTableManager.TABLEKEY.TABLEKEY_Skill);
		Dictionary<string, string> targetSkillData = skillTableDataDic [_skillKey];

		// 실제 스킬 사용자의 데이터.
		if(this.mHeroInfoContainer.ContainsKey(_skillKey) == true)
		{
			double skillLevel = double.Parse (this.mHeroInfoContainer [_skillKey]);

			double skillDamageResult = double.Parse (targetSkillData ["value1"]) + (skillLevel - 1 + double.Parse(targetSkillData["value1_inc"]));

			return skillDamageResult;			
		}
		else
		{
			return 100f;	// 기본 %
		}
	}

	// 투척 스킬 데이터.
	public Dictionary<string, string> CreateInfoThrowSkillType(string _skillName = "", string _skillPer = "100")
	{
		// Packs a projectile's stats as strings: crit chance, crit and normal damage ranges
		// (PVP-scaled), defence-ignoring damage and total_skill_per. With no skill name, the
		// percent is _skillPer as given (the charge attacks pass 120, 180 or 200) and no
		// knock_value is added. With a name, both come from the skill table and the hero's level.
		Dictionary<string, string> throwInfo = new Dictionary<string, string> ();

		Dictionary<string, string> mapData = csStageController.GetSelectMap ();

		bool isStateForPVP = (mapData ["TYPE"] == "PVP");

		throwInfo ["total_cri_per"] = this.GetTotalCriPer().ToString();
		throwInfo ["total_cri_dmg_max"] = (double.Parse (this.mHeroInfoContainer ["total_cri_dmg_max"]) * ((isStateForPVP == false) ? 1 : csStaticGameSetting.mMultiPlexValueATT)).ToString();
		throwInfo ["total_cri_dmg_min"] = (double.Parse (this.mHeroInfoContainer ["total_cri_dmg_min"]) * ((isStateForPVP == false) ? 1 : csStaticGameSetting.mMultiPlexValueATT)).ToString();
		throwInfo ["total_att_min"] = (double.Parse (this.mHeroInfoContainer ["total_att_min"]) * ((isStateForPVP == false) ? 1 : csStaticGameSetting.mMultiPlexValueATT)).ToString();
		throwInfo ["total_att_max"] = (double.Parse (this.mHeroInfoContainer ["total_att_max"]) * ((isStateForPVP == false) ? 1 : csStaticGameSetting.mMultiPlexValueATT)).ToString();

		// 넉백은 스킬에만 있게 창조.
		if(_skillName != string.Empty)
		{
			throwInfo ["knock_value"] = GetSkillKnockBackValue (_skillName).ToString();
		}

		// 스킬 이름을 보고 데미지 체크.
		if(_skillName == string.Empty)
		{
			throwInfo ["total_skill_per"] = _skillPer;
		}
		else
		{
			throwInfo ["total_skill_per"] = this.CalcDmgSkillDefault_Per (_skillName).ToString();
		}
		throwInfo["ADD_DAMAGE"] = this.GetIgnoreDefDmg().ToString();

		return throwInfo;
	}

	#region Action SKILLS.

	// 광범위.
	public void Action_Skill_01()
	{
		// 스킬 정보 보여준다.
		csBattleSkillInfo.ShowBattleSkillInfo(this.mHeroInfoContainer["key"], "Skill_01", transform, this.GetCharacterType());

		// Skill 사운드.
		csBGMManager.PlayEffect("Sound_Pow00");

		this.ShowStartSkillEffect ();

		this.TryToAttack (true);

		// 몬스터 찾고 오로라 데미지 줘야됨.
		Vector3 length = new Vector3 (mAttackRange * 1.5f, 1f, 0f);
		Vector3 backVec = this.transform.position;
		backVec.y += 0.5F;

		Collider[] colliders = Physics.OverlapBox (backVec, length);

		float knockValue = GetSkillKnockBackValue("Skill_01");

		csSkillEffectManager.ShowSkill_01 (this.gameObject);

		AchievementCount_Skill();

		for(int i = 0; i < colliders.Length; ++i)
		{
			Collider collider = colliders [i];

			csHPBase monsterHp = collider.GetComponent<csHPBase> ();

			if(monsterHp == null)
			{
				continue;
			}

			csHPBase.CharacterType type = monsterHp.GetCharacterType ();

			// 몬스터.
			if(type != CharacterType.CharacterType_SalaryBox && type != this.GetCharacterType())
			{
				csHPBase echoHP = collider.GetComponent<csHPBase> ();

				Dictionary<string, string> dmgInfo = this.CreateDamageInfo ();

				// Skill만의 데미지 % 적용된 버전.
				double calcDmgResult = this.CalcDmgSkillDefault ("Skill_01", double.Parse (dmgInfo ["DAMAGE"]));

				// Knockback is turned on only when the table gives a positive value;
				// GetSkillKnockBackValue returns 0 for NULL.
				echoHP.Hit (this.gameObject, csStringUtill.DoubleToBigInteger (calcDmgResult), (dmgInfo ["STATE"] == ("CRI")) ? true : false, this.GetIgnoreDefDmg (), (knockValue > 0) ? true : false, knockValue);

				csSkillEffectManager.ShowSkill_01_04 (collider.gameObject);
			}
		}
	}

	/// <summary> 스킬 - 버프 성격.
	public void Action_Skill_02()
	{
		// 스킬 Sound.
		csBGMManager.PlayEffect("Sound_Buff00");

		Dictionary<string, string> skillTableData = csTableManager.GetInstance ().GetTableDataDic (csTableManager.TABLEKEY.TABLEKEY_Skill, "Skill_02");

		// 스킬 정보 보여준다.
		csBattleSkillInfo.ShowBattleSkillInfo(this.mHeroInfoContainer["key"], "Skill_02", transform, this.GetCharacterType());

		this.ShowStartSkillEffect ();

		this.TryToAttack (true);

		csPlayerController childCtrl = csPlayerController.GetInstance ();

		List<GameObject> echoContainer = null;

		Dictionary<string, string> mapData = csStageController.GetSelectMap ();

		if(mapData ["TYPE"] == "PVP") 
		{
			// PVP.
			if(mCurrentCharType == CharacterType.CharacterType_Player) 
			{
				echoContainer = childCtrl.mPVPMyActiveContainer;
			}
			else if(mCurrentCharType == CharacterType.CharacterType_PVP_Enermy) 
			{
				echoContainer = childCtrl.mPVPEnemyActiveContainer;
			} 
			else 
			{
				// In PVP a character of any other type buffs no one.
				echoContainer = new List<GameObject> ();
			}
		} 
		else 
		{
			echoContainer = childCtrl.GetPartyMembers ();
			echoContainer.Add (childCtrl.GetMainCharacter (CharacterType.CharacterType_Player));
		}

		AchievementCount_Skill();

		for(int i = 0; i < echoContainer.Count; ++i)
		{
			GameObject parent = echoContainer [i];

			csCharacterBUFF characterBuff = parent.GetComponent<csCharacterBUFF> ();

			GameObject effectObject = csSkillEffectManager.ShowSkill_02(parent);

			if(characterBuff != null)
			{
				// 기본 증가 력의 수치.
				characterBuff.AddBuff(csCharacterBUFF.BuffContainer.CreateBuffInfo ("Skill_02", effectObject, true, float.Parse (skillTableData["duration"]), (float)this.CalcDmgSkillDefault("Skill_02", 100)));
			}
		}
	}

	/// <summary>
	/// 검기 - 지속효과
	/// </summary>
	public void Action_Skill_03()
	{
		// 스킬 Sound.
		csBGMManager.PlayEffect("Sound_SwordAura01");

		// 스킬 정보 보여준다.
		csBattleSkillInfo.ShowBattleSkillInfo(this.mHeroInfoContainer["key"], "Skill_03", transform, this.GetCharacterType());

		ShowStartSkillEffect ();

		AchievementCount_Skill();

		// 코루틴 작업 시작.
		StartCoroutine (CO_Action_Skill_03 (0f, 8f, 1.4f));
		StartCoroutine (CO_Action_Skill_03 (0.3f, 4f, UnityEngine.Random.Range (0.8f, 1.3f)));
		StartCoroutine (CO_Action_Skill_03 (0.4f, 3f, UnityEngine.Random.Range (0.8f, 1.3f)));
		StartCoroutine (CO_Action_Skill_03 (0.5f, 3f, UnityEngine.Random.Range (0.8f, 1.3f)));
		StartCoroutine (CO_Action_Skill_03 (0.6f, 4f, UnityEngine.Random.Range (0.8f, 1.3f)));
		StartCoroutine (CO_Action_Skill_03 (1f, 3f, UnityEngine.Random.Range (0.8f, 1.3f)));
	}

	/// <summary>
	/// Each wave plays the attack pose, reads the facing at the moment it fires and carries
	/// Skill_03 stats and knockback.
	/// </summary>
	private IEnumerator CO_Action_Skill_03(float _delay, float _speed, float _scale)
	{
		yield return new WaitForSeconds (_delay);

		TryToAttack (true);

		// 투척 스킬만의 파라메터 정보 생성.
		Dictionary<string, string> echoDataContainor = CreateInfoThrowSkillType ("Skill_03");

		// 스킬 Sound.
		csBGMManager.PlayEffect("Sound_SwordAura01");

		csSkillEffectManager.ShowSkill_03(this.gameObject, "Skill_Sword02", (csThrowBase.Direction)((this.Body.transform.localScale.x > 0) ? (int)csThrowBase.Direction.Direction_Right : (int)csThrowBase.Direction.Direction_Left), echoDataContainor, "Monster", _speed, _scale);
	}

	/// <summary>
	/// 지진 - 단일공격
	/// </summary>
	public void Action_Skill_04()
	{
		// 사운드.
		csBGMManager.PlayEffect("Sound_Murder00");

		// 스킬 정보 보여준다.
		csBattleSkillInfo.ShowBattleSkillInfo(this.mHeroInfoContainer["key"], "Skill_04", transform, this.GetCharacterType());

		AchievementCount_Skill();

		ShowStartSkillEffect ();

		this.TryToAttack (true);

		// 몬스터 찾고 오로라 데미지 줘야됨.
		Vector3 length = new Vector3 (mAttackRange / 2f, 1f, 0f);
		Vector3 backVec = this.transform.position;
		backVec.y += 0.5F;

		// 이펙트 먼저 표시.
		GameObject effObj = csSkillEffectManager.ShowSkill_04 (this.gameObject);

		if(this.Body.localScale.x > 0)
		{
			backVec.x += mAttackRange / 4F;
			effObj.transform.rotation = Quaternion.Euler (0F, 0F, 0F);
		}
		else
		{
			backVec.x -= mAttackRange / 4F;
			effObj.transform.rotation = Quaternion.Euler (0f, 180f, 0f);
		}

		Collider[] colliders = Physics.OverlapBox (backVec, length);

		float knockValue = GetSkillKnockBackValue("Skill_04");

		for(int i = 0; i < colliders.Length; ++i)
		{
			Collider collider = colliders [i];

			csHPBase monsterHp = collider.GetComponent<csHPBase> ();

			if(monsterHp == null)
			{
				continue;
			}

			csHPBase.CharacterType type = monsterHp.GetCharacterType ();

			// 몬스터.
			if(type != CharacterType.CharacterType_SalaryBox && type != this.GetCharacterType())
			{
				csSkillEffectManager.ShowSkill_01_04 (collider.gameObject);

				csHPBase echoHP = collider.GetComponent<csHPBase> ();

				Dictionary<string, string> dmgInfo = this.CreateDamageInfo ();

				// Skill만의 데미지 % 적용된 버전.
				double calcDmgResult = this.CalcDmgSkillDefault ("Skill_04", double.Parse (dmgInfo ["DAMAGE"]));

				echoHP.Hit (this.gameObject, csStringUtill.DoubleToBigInteger (calcDmgResult), (dmgInfo ["STATE"] == ("CRI")) ? true : false, this.GetIgnoreDefDmg (), (knockValue > 0) ? true : false, knockValue);
			}
		}
	}

	/// <summary>
	/// Hits enemies in a fixed box 4 units to each side and 1 above and below a point 0.5 over the
	/// pivot, independent of mAttackRange. The collected targets are then passed to the effect.
	/// </summary>
	public void Action_Skill_05()
	{
		// 사운드.
		csBGMManager.PlayEffect("Sound_Boom00");

		// 스킬 정보 보여준다.
		csBattleSkillInfo.ShowBattleSkillInfo(this.mHeroInfoContainer["key"], "Skill_05", transform, this.GetCharacterType());

		AchievementCount_Skill();

		ShowStartSkillEffect ();		

		this.TryToAttack (true);

		// 몬스터 찾고 오로라 데미지 줘야됨.
		Vector3 length = new Vector3 (4f, 1f, 0f);
		Vector3 backVec = this.transform.position;
		backVec.y += 0.5F;

		Collider[] colliders = Physics.OverlapBox (backVec, length);

		List<GameObject> matchMonsters = new List<GameObject>();

		float knockValue = GetSkillKnockBackValue("Skill_05");

		for(int i = 0; i < colliders.Length; ++i)
		{
			Collider collider = colliders [i];

			csHPBase monsterHp = collider.GetComponent<csHPBase> ();

			if(monsterHp == null)
			{
				continue;
			}

			csHPBase.CharacterType type = monsterHp.GetCharacterType ();

			// 몬스터.
			if(type != CharacterType.CharacterType_SalaryBox && type != this.GetCharacterType())
			{
				matchMonsters.Add (collider.gameObject);

				csHPBase echoHP = collider.GetComponent<csHPBase> ();

				Dictionary<string, string> dmgInfo = this.CreateDamageInfo ();

				// Skill만의 데미지 % 적용된 버전.
				double calcDmgResult = this.CalcDmgSkillDefault ("Skill_05", double.Parse (dmgInfo ["DAMAGE"]));

				echoHP.Hit (this.gameObject, csStringUtill.DoubleToBigInteger (calcDmgResult), (dmgInfo ["STATE"] == ("CRI")) ? true : false, this.GetIgnoreDefDmg (), (knockValue > 0) ? true : false, knockValue);
			}
		}

		// 스킬 이펙트 필요.
		csSkillEffectManager.ShowSkill_05 (this.gameObject, matchMonsters);
	}

	/// <summary>
	/// 신속 - 버프
	/// </summary>
	public void Action_Skill_06()
	{
		// 스킬 Sound.
		csBGMManager.PlayEffect("Sound_Buff00");

		Dictionary<string, string> skillTableData = csTableManager.GetInstance ().GetTableDataDic (csTableManager.TABLEKEY.TABLEKEY_Skill, "Skill_06");

		// 스킬 정보 보여준다.
		csBattleSkillInfo.ShowBattleSkillInfo(this.mHeroInfoContainer["key"], "Skill_06", transform, this.GetCharacterType());

		AchievementCount_Skill();

		this.ShowStartSkillEffect ();

		this.TryToAttack (true);

		// 이펙트 먼저 표시.
		GameObject effObj = csSkillEffectManager.ShowSkill_06 (this.gameObject);

		// Buff만 표시해주면 된다.
		csCharacterBUFF characterBuff = this.gameObject.GetComponent<csCharacterBUFF>();

		characterBuff.AddBuff(csCharacterBUFF.BuffContainer.CreateBuffInfo("Skill_06", effObj, true, float.Parse(skillTableData["duration"]), (float)this.CalcDmgSkillDefault("Skill_06", 100)));
	}
		
	/// <summary>
	/// 대지 - 방어 증가
	/// </summary>
	public void Action_Skill_07()
	{
		// 스킬 Sound.
		csBGMManager.PlayEffect("Sound_Debuff00");

		Dictionary<string, string> skillTableData = csTableManager.GetInstance ().GetTableDataDic (csTableManager.TABLEKEY.TABLEKEY_Skill, "Skill_07");

		// 스킬 정보 보여준다.
		csBattleSkillInfo.ShowBattleSkillInfo(this.mHeroInfoContainer["key"], "Skill_07", transform, this.GetCharacterType());

		AchievementCount_Skill();

		ShowStartSkillEffect ();

		this.TryToAttack (true);

		GameObject effObj = csSkillEffectManager.ShowSkill_07 ();

		csFieldBUFF_DEBUFF debuffController = csFieldBUFF_DEBUFF.GetInstance ();

		// 자신 기준으로 영향을 끼치게 한다.
		csCharacterBUFF characterBuff = this.gameObject.GetComponent<csCharacterBUFF>();

		// 일단은 Player에 적용..
		debuffController.AddBuff (csFieldBUFF_DEBUFF.BuffContainer.CreateBuffInfo ("Skill_07", effObj, true, float.Parse (skillTableData ["duration"]), (float)CalcDmgSkillDefault ("Skill_07", 100)), CharacterType.CharacterType_Player);
	}

	/// <summary>
	/// 가시 - 버프
	/// </summary>
	public void Action_Skill_08()
	{
		// 스킬 Sound.
		csBGMManager.PlayEffect("Sound_EntAtk00");

		Dictionary<string, string> skillTableData = csTableManager.GetInstance ().GetTableDataDic (csTableManager.TABLEKEY.TABLEKEY_Skill, "Skill_08");

		// 스킬 정보 보여준다.
		csBattleSkillInfo.ShowBattleSkillInfo(this.mHeroInfoContainer["key"], "Skill_08", transform, this.GetCharacterType());

		AchievementCount_Skill();

		ShowStartSkillEffect ();

		// 이펙트 먼저 표시.
		GameObject effObj = csSkillEffectManager.ShowSkill_08 (this.gameObject);

		// Buff만 표시해주면 된다.
		csCharacterBUFF characterBuff = this.gameObject.GetComponent<csCharacterBUFF>();

		characterBuff.AddBuff(csCharacterBUFF.BuffContainer.CreateBuffInfo("Skill_08", effObj, true, float.Parse(skillTableData["duration"]), (float)this.CalcDmgSkillDefault("Skill_08", 100)));
	}

	/// <summary>
	/// 폭격 - 광범위 공격
	/// </summary>
	public void Action_Skill_09()
	{
		// 스킬 정보 보여준다.
		csBattleSkillInfo.ShowBattleSkillInfo(this.mHeroInfoContainer["key"], "Skill_09", transform, this.GetCharacterType());

		// 스킬 Sound.
		csBGMManager.PlayEffect("Sound_HellBoom00");

		AchievementCount_Skill();

		ShowStartSkillEffect ();

		// 전체 몬스터에게 데미지 준다.
		this.TryToAttack (true);

		GameObject effObj = csSkillEffectManager.ShowSkill_09 (this.gameObject);

		// 카메라 흔들림
		csPlayGameController.GetGameController().mCameraController.mProcamera2dShake.Shake ("ShakeBig");

		// 몬스터 찾고 오로라 데미지 줘야됨.
		List<GameObject> matchMonsters = new List<GameObject>();

		if(csStageController.GetSelectMap ()["TYPE"] == "PVP") 
		{
			// 적팀 or 아군팀 체크.
			if(mCurrentCharType == CharacterType.CharacterType_Player) 
			{
				matchMonsters.AddRange (csPlayerController.GetInstance ().mPVPEnemyActiveContainer);
			}
			else if(mCurrentCharType == CharacterType.CharacterType_PVP_Enermy) 
			{
				matchMonsters.AddRange (csPlayerController.GetInstance ().mPVPMyActiveContainer);
			}
		}
		else
		{
			matchMonsters.AddRange (csMonsterFactoryController.GetMonsterFactoryController ().GetMonsterList ());
		}

		float knockValue = GetSkillKnockBackValue("Skill_09");

		for(int i = 0; i < matchMonsters.Count; ++i)
		{
			GameObject targetMonster = matchMonsters [i];

			csHPBase echoHP = targetMonster.GetComponent<csHPBase> ();

			Dictionary<string, string> dmgInfo = this.CreateDamageInfo ();

			// Skill만의 데미지 % 적용된 버전.
			double calcDmgResult = this.CalcDmgSkillDefault ("Skill_09", double.Parse (dmgInfo ["DAMAGE"]));

			echoHP.Hit (this.gameObject, csStringUtill.DoubleToBigInteger (calcDmgResult), (dmgInfo ["STATE"] == ("CRI")) ? true : false, this.GetIgnoreDefDmg (), (knockValue > 0) ? true : false, knockValue);
		}
	}

	/// <summary>
	/// Action10
	/// </summary>
	public void Action_Skill_10()
	{
		// 스킬 정보 보여준다.
		csBattleSkillInfo.ShowBattleSkillInfo(this.mHeroInfoContainer["key"], "Skill_10", transform, this.GetCharacterType());

		AchievementCount_Skill();

		ShowStartSkillEffect ();

		// 가까운 몬스터...
		this.TryToAttack (true);

		// 생성하기.
		GameObject arrowShowerObj = csSkillEffectManager.ShowSkill_10(this.gameObject);

		csSkillArrowShawer controller = arrowShowerObj.GetComponent<csSkillArrowShawer> ();

		Dictionary<string, string> info = this.CreateInfoThrowSkillType("Skill_10");

		controller.StartAttack (this.gameObject, info);

		// 스킬 사운드.
		csBGMManager.PlayEffect("Sound_ArrRain00");
	}

	/// <summary>
	/// Action11
	/// </summary>
	public void Action_Skill_11()
	{
		// 스킬 Sound.
		csBGMManager.PlayEffect("Sound_Fire00");

		// 스킬 정보 보여준다.
		csBattleSkillInfo.ShowBattleSkillInfo(this.mHeroInfoContainer["key"], "Skill_11", transform, this.GetCharacterType());

		AchievementCount_Skill();

		ShowStartSkillEffect ();

		// 가까운 몬스터...
		this.TryToAttack (true);

		Dictionary<string, string> echoDataContainor = CreateInfoThrowSkillType ("Skill_11");

		// 투척 스킬.
		csSkillEffectManager.ShowSkill_11 (this.gameObject, "Skill_drill", (csThrowBase.Direction)((this.Body.transform.localScale.x > 0) ? (int)csThrowBase.Direction.Direction_Right : (int)csThrowBase.Direction.Direction_Left), echoDataContainor);
	}

	/// <summary>
	/// Action12
	/// </summary>
	public void Action_Skill_12()
	{
		// 스킬 Sound.
		csBGMManager.PlayEffect("Sound_Buff00");

		Dictionary<string, string> skillTableData = csTableManager.GetInstance ().GetTableDataDic (csTableManager.TABLEKEY.TABLEKEY_Skill, "Skill_12");

		// 스킬 정보 보여준다.
		csBattleSkillInfo.ShowBattleSkillInfo(this.mHeroInfoContainer["key"], "Skill_12", transform, this.GetCharacterType());

		AchievementCount_Skill();

		ShowStartSkillEffect ();

		this.TryToAttack (true);

		GameObject effObj = csSkillEffectManager.ShowSkill_12 (this.gameObject);

		csFieldBUFF_DEBUFF debuffController = csFieldBUFF_DEBUFF.GetInstance ();

		// 플레이어 기준으로 해놨음.
		debuffController.AddBuff (csFieldBUFF_DEBUFF.BuffContainer.CreateBuffInfo ("Skill_12", effObj, true, float.Parse (skillTableData ["duration"]), (float)CalcDmgSkillDefault ("Skill_12", 100)), this.mCurrentCharType);
	}

	/// <summary>
	/// Action13
	/// </summary>
	public void Action_Skill_13()
	{
		// 스킬 Sound.
		csBGMManager.PlayEffect("Sound_Blizzard00");

		// 스킬 정보 보여준다.
		csBattleSkillInfo.ShowBattleSkillInfo(this.mHeroInfoContainer["key"], "Skill_13", transform, this.GetCharacterType());

		AchievementCount_Skill();

		ShowStartSkillEffect ();

		this.TryToAttack (true);

		// 투척 스킬 데이터.
		Dictionary<string, string> echoDataContainor = CreateInfoThrowSkillType ("Skill_13");

		// 투척 스킬.
		csSkillEffectManager.ShowSkill_13 (this.gameObject, "Skill_drill_Ice", (csThrowBase.Direction)((this.Body.transform.localScale.x > 0) ? (int)csThrowBase.Direction.Direction_Right : (int)csThrowBase.Direction.Direction_Left), echoDataContainor);
	}

	/// <summary>
	/// Action14
	/// </summary>
	public void Action_Skill_14()
	{
		// 스킬 Sound.
		csBGMManager.PlayEffect("Sound_Heal00");

		// 스킬 정보 보여준다.
		csBattleSkillInfo.ShowBattleSkillInfo(this.mHeroInfoContainer["key"], "Skill_14", transform, this.GetCharacterType());

		AchievementCount_Skill();

		string skillKey = "Skill_14";

		string tempIntValue = this.mHeroInfoContainer ["total_int"];
		double totalDoubleInt = double.Parse (tempIntValue);

		Dictionary<string, string> skillTableData = csTableManager.GetInstance ().GetTableDataDic (csTableManager.TABLEKEY.TABLEKEY_Skill)[skillKey];

		// PlayerInfo를 확인해서 레벨을 확인할것(스킬보정)
		if(this.mHeroInfoContainer.ContainsKey(skillKey) == true)
		{
			double skillLevel = double.Parse (this.mHeroInfoContainer [skillKey]);

			// 최종 % 계산.
			double calcOraPer = double.Parse (skillTableData ["value1"]) + (skillLevel - 1 + double.Parse(skillTableData["value1_inc"]));
			totalDoubleInt *= calcOraPer;
		}
		else
		{
			return;
		}

		// Goes through the string form to drop the fraction, because BigInteger is parsed from
		// digits: 6000.7 becomes 6000.
		BigInteger echoResultPoint = new BigInteger (!totalDoubleInt.ToString ().Contains (".") ? totalDoubleInt.ToString () : totalDoubleInt.ToString ().Split(new char[] {'.'}) [0], 10);

		ShowStartSkillEffect ();

		this.TryToAttack (true);

		csPlayerController echoController = csPlayerController.GetInstance ();

		// 플레이어 늑대 의사 드루이드.
		List<GameObject> containor = new List<GameObject> ();

		Dictionary<string, string> mapData = csStageController.GetSelectMap ();

		// PVP 모드에선 천상계 현황판이 따로있으면 그 쪽 리스트를 돌게 해줌.
		if(mapData ["TYPE"] == "PVP") 
		{
			// 적팀 or 아군팀 체크.
			if(mCurrentCharType == CharacterType.CharacterType_Player) 
			{					
				containor.AddRange (csPlayerController.GetInstance ().mPVPMyActiveContainer);
			}
			else if(mCurrentCharType == CharacterType.CharacterType_PVP_Enermy) 
			{
				containor.AddRange (csPlayerController.GetInstance ().mPVPEnemyActiveContainer);
			}
		}
		// 인게임은 그냥.
		else 
		{
			// Outside PVP the targets come from GetAllPlayerCharacter(true); in PVP they are this
			// side's active list.
			containor = echoController.GetAllPlayerCharacter (true);
		}

		for(int i = 0; i < containor.Count; ++i)
		{
			GameObject item = containor [i];

			GameObject partObj = csSkillEffectManager.ShowSkill_14 (item, "Skill_Heal");

			// 체력회복.
			csHPBase charHP = containor [i].GetComponent<csHPBase> ();

			charHP.RecoveryHP (echoResultPoint);
		}
	}

	/// <summary> Action15
	public void Action_Skill_15()
	{
		// 스킬 정보 보여준다.
		csBattleSkillInfo.ShowBattleSkillInfo(this.mHeroInfoContainer["key"], "Skill_15", transform, this.GetCharacterType());

		// 스킬 Sound.
		csBGMManager.PlayEffect("Sound_Blizzard01");

		AchievementCount_Skill();

		ShowStartSkillEffect ();

		// 가까운 몬스터...
		this.TryToAttack (true);

		// 블리자드 랜덤..
		GameObject blizBoardObj = csSkillEffectManager.ShowSkill_15 (this.gameObject);

		csSkillBlizzard controller = blizBoardObj.GetComponent<csSkillBlizzard> ();

		Dictionary<string, string> info = this.CreateInfoThrowSkillType("Skill_15");

		controller.StartAttack (this.gameObject, info);
	}

	/// <summary> Action16
	public void Action_Skill_16()
	{
		// 스킬 정보 보여준다.
		csBattleSkillInfo.ShowBattleSkillInfo(this.mHeroInfoContainer["key"], "Skill_16", transform, this.GetCharacterType());

		AchievementCount_Skill();

		ShowStartSkillEffect ();

		this.TryToAttack (true);
			
		string skillKey = "Skill_16";
		Dictionary<string, string> skillTableData = csTableManager.GetInstance ().GetTableDataDic (csTableManager.TABLEKEY.TABLEKEY_Skill)[skillKey];

		double totalValuePer = 0f;

		// PlayerInfo를 확인해서 레벨을 확인할것(스킬보정)
		if(this.mHeroInfoContainer.ContainsKey(skillKey) == true)
		{
			double skillLevel = double.Parse (this.mHeroInfoContainer [skillKey]);

			// 최종 % 계산.
			totalValuePer = double.Parse (skillTableData ["value1"]) + (skillLevel - 1 + double.Parse(skillTableData["value1_inc"]));
		}
		else
		{			
			return;
		}

		csPlayerController echoController = csPlayerController.GetInstance ();

		// 플레이어 늑대 의사 드루이드.
		List<GameObject> allActiveMember = new List<GameObject> (); 

		Dictionary<string, string> mapData = csStageController.GetSelectMap ();

		// PVP 모드에선 천상계 현황판이 따로 잇으면 그 쪽 리스트를 돌게 해줌.
		if(mapData ["TYPE"] == "PVP") 
		{
			// 적팀 or 아군팀 체크.
			if(mCurrentCharType == CharacterType.CharacterType_Player) 
			{
				allActiveMember = csPlayerController.GetInstance ().mPVPMyActiveContainer;
			}
			else if(mCurrentCharType == CharacterType.CharacterType_PVP_Enermy) 
			{
				allActiveMember = csPlayerController.GetInstance ().mPVPEnemyActiveContainer;
			}
		}
		// 인게임은 그냥.
		else 
		{
			allActiveMember = echoController.GetAllPlayerCharacter (true);
		}

		GameObject item = null;

		for(int i = 0; i < allActiveMember.Count; ++i)
		{
			GameObject echoChar = allActiveMember [i];

			if(item == null)
			{
				item = echoChar;
			}
			else
			{
				float itemHP = item.GetComponent<csHPBase> ().ProgressValue ();
				float echoCharHP = echoChar.GetComponent<csHPBase> ().ProgressValue ();

				// The strict comparison keeps the earlier of two allies with equal ratios.
				if(itemHP > echoCharHP)
				{
					item = echoChar;
				}
			}
		}			

		if(item != null)
		{
			GameObject partObj = csSkillEffectManager.ShowSkill_14 (item, "Skill_Heal02");

			item.GetComponent<csHPBase> ().RecoveryHPPercent (totalValuePer);

			// 스킬 사운드.
			csBGMManager.PlayEffect("Sound_Heal00");
		}
	}

	/// <summary>
	/// Action17
	/// </summary>
	public void Action_Skill_17()
	{
		// 스킬 정보 보여준다.
		csBattleSkillInfo.ShowBattleSkillInfo(this.mHeroInfoContainer["key"], "Skill_17", transform, this.GetCharacterType());

		AchievementCount_Skill();

		ShowStartSkillEffect ();

		this.TryToAttack (true);

		Dictionary<string, string> skillTableData = csTableManager.GetInstance ().GetTableDataDic (csTableManager.TABLEKEY.TABLEKEY_Skill, "Skill_17");

		csPlayerController childCtrl = csPlayerController.GetInstance ();

		List<GameObject> echoContainer = null;

		Dictionary<string, string> mapData = csStageController.GetSelectMap ();

		if(mapData ["TYPE"] == "PVP") 
		{
			// PVP.
			if(mCurrentCharType == CharacterType.CharacterType_Player) 
			{
				echoContainer = childCtrl.mPVPMyActiveContainer;
			}
			else if(mCurrentCharType == CharacterType.CharacterType_PVP_Enermy) 
			{
				echoContainer = childCtrl.mPVPEnemyActiveContainer;
			} 
			else 
			{
				echoContainer = new List<GameObject> ();
			}
		} 
		else 
		{
			echoContainer = childCtrl.GetPartyMembers ();
			echoContainer.Add (childCtrl.GetMainCharacter (CharacterType.CharacterType_Player));
		}

		for(int i = 0; i < echoContainer.Count; ++i)
		{
			GameObject parent = echoContainer [i];

			csCharacterBUFF characterBuff = parent.GetComponent<csCharacterBUFF> ();

			GameObject effectObject = csSkillEffectManager.ShowSkill_17(parent);

			if(characterBuff != null)
			{
				characterBuff.AddBuff(csCharacterBUFF.BuffContainer.CreateBuffInfo ("Skill_17", effectObject, true, float.Parse (skillTableData["duration"]), 0));
			}
		}

		if(echoContainer.Count > 0)
		{
			// 스킬 Sound.
			csBGMManager.PlayEffect("Sound_Buff00");
		}
	}

	/// <summary>
	/// Action_18 하나의 적에게 강력한 단일공격
	/// </summary>
	public void Action_Skill_18()
	{
		// 스킬 정보 보여준다.
		csBattleSkillInfo.ShowBattleSkillInfo(this.mHeroInfoContainer["key"], "Skill_18", transform, this.GetCharacterType());

		AchievementCount_Skill();

		ShowStartSkillEffect ();

		this.TryToAttack (true);
	}

	/// <summary>
	/// Action_19   체력 최소(생체여부)체력 회복
	/// </summary>
	public void Action_Skill_19()
	{
		// 스킬 정보 보여준다.
		csBattleSkillInfo.ShowBattleSkillInfo(this.mHeroInfoContainer["key"], "Skill_19", transform, this.GetCharacterType());	

		AchievementCount_Skill();

		ShowStartSkillEffect ();

		// 스킬.
		this.TryToAttack (true);

		string skillKey = "Skill_19";
		Dictionary<string, string> skillTableData = csTableManager.GetInstance ().GetTableDataDic (csTableManager.TABLEKEY.TABLEKEY_Skill)[skillKey];

		Dictionary<string, string> mapData = csStageController.GetSelectMap ();

		bool isStateForPVP = mapData ["TYPE"] == "PVP";

		// 우선 이 현재의 공격력에서 스킬 퍼센트를 계산..
		double totalValueDamage =
			csStringUtill.GetRandomNumber (double.Parse (this.mHeroInfoContainer ["total_att_min"]) * ((isStateForPVP == false) ? 1 : csStaticGameSetting.mMultiPlexValueATT), double.Parse (this.mHeroInfoContainer ["total_att_max"]) * ((isStateForPVP == false) ? 1 : csStaticGameSetting.mMultiPlexValueATT));

		BigInteger totalValue = 0;

		// PlayerInfo를 확인해서 레벨을 확인할것(스킬보정)
		if(this.mHeroInfoContainer.ContainsKey(skillKey) == true)
		{
			double skillLevel = double.Parse (this.mHeroInfoContainer [skillKey]);

			// 최종 % 계산.
			double calcOraPer = double.Parse (skillTableData ["value1"]) + (skillLevel - 1 + double.Parse(skillTableData["value1_inc"]));
			double calcFinalEcho = totalValueDamage * calcOraPer / 100;

			totalValue = new BigInteger (!calcFinalEcho.ToString().Contains(".") ? calcFinalEcho.ToString() : calcFinalEcho.ToString().Split(new char[] {'.'}) [0], 10);
		}
		else
		{			
			return;
		}

		// 가장 Hp가 낮은 파티원 회복.
		// 본인포함.
		csPlayerController childCtrl = csPlayerController.GetInstance ();

		List<GameObject> allActiveMember = new List<GameObject> (); 

		if(mapData ["TYPE"] == "PVP") 
		{
			// 적팀 or 아군팀 체크.
			if(mCurrentCharType == CharacterType.CharacterType_Player) 
			{
				allActiveMember = childCtrl.mPVPMyActiveContainer;
			}
			else if(mCurrentCharType == CharacterType.CharacterType_PVP_Enermy) 
			{
				allActiveMember = childCtrl.mPVPEnemyActiveContainer;
			}
		}
		// 인게임은 그냥.
		else 
		{
			allActiveMember = childCtrl.GetAllPlayerCharacter (true);
		}			

		GameObject item = null;

		for(int i = 0; i < allActiveMember.Count; ++i)
		{
			GameObject echoChar = allActiveMember [i];

			if(item == null)
			{
				item = echoChar;
			}
			else
			{
				float itemHP = item.GetComponent<csHPBase> ().ProgressValue ();
				float echoCharHP = echoChar.GetComponent<csHPBase> ().ProgressValue ();

				if(itemHP > echoCharHP)
				{
					item = echoChar;
				}
			}
		}			

		if(item != null)
		{
			GameObject partObj = csSkillEffectManager.ShowSkill_14 (item, "Skill_Heal03");

			// 체력회복.
			csHPBase charHP = item.GetComponent<csHPBase>();

			charHP.RecoveryHP (totalValue);

			// 스킬 사운드.
			csBGMManager.PlayEffect("Sound_Heal00");
		}
	}

	/// <summary>
	/// Action20
	/// </summary>
	public void Action_Skill_20()
	{
		// 스킬 Sound.
		csBGMManager.PlayEffect("Sound_Buff00");

		Dictionary<string, string> skillTableData = csTableManager.GetInstance ().GetTableDataDic (csTableManager.TABLEKEY.TABLEKEY_Skill, "Skill_20");

		// 스킬 정보 보여준다.
		csBattleSkillInfo.ShowBattleSkillInfo(this.mHeroInfoContainer["key"], "Skill_20", transform, this.GetCharacterType());

		AchievementCount_Skill();

		ShowStartSkillEffect ();

		this.TryToAttack (true);

		GameObject effObj = csSkillEffectManager.ShowSkill_20 (this.gameObject);

		// Buff만 표시해주면 된다.
		csCharacterBUFF characterBuff = this.gameObject.GetComponent<csCharacterBUFF>();

		characterBuff.AddBuff(csCharacterBUFF.BuffContainer.CreateBuffInfo("Skill_20", effObj, true, float.Parse(skillTableData["duration"]), 0));
	}

	/// <summary>
	/// Action21
	/// </summary>
	public void Action_Skill_21()
	{
		// 스킬 Sound.
		csBGMManager.PlayEffect("Sound_Thunder00");

		// 스킬 정보 보여준다.
		csBattleSkillInfo.ShowBattleSkillInfo(this.mHeroInfoContainer["key"], "Skill_21", transform, this.GetCharacterType());

		AchievementCount_Skill();

		ShowStartSkillEffect ();

		StartCoroutine(CO_Action_Skill_21());
	}

	// 몬스티 때리기.
	private IEnumerator CO_Action_Skill_21()
	{
		// The table values are read once. The enemy list is fetched again for each strike, so
		// enemies that appear or leave between strikes are accounted for.
		int nCount = 0;

		double value1 = double.Parse (csTableManager.GetInstance ().GetTableDataDic (csTableManager.TABLEKEY.TABLEKEY_Skill) ["Skill_21"]["value1"]);
		double value2 = double.Parse (csTableManager.GetInstance ().GetTableDataDic (csTableManager.TABLEKEY.TABLEKEY_Skill) ["Skill_21"]["value2"]);
		
		while(nCount < 6)
		{
			nCount += 1;

			// 나 빼고 전체 몬스터 가져오기.
			List<GameObject> monsterList = new List<GameObject>();

			if(csStageController.GetSelectMap ()["TYPE"] == "PVP") 
			{
				// 적팀 or 아군팀 체크.
				if(mCurrentCharType == CharacterType.CharacterType_Player) 
				{
					monsterList = csPlayerController.GetInstance ().mPVPEnemyActiveContainer;
				}
				else if(mCurrentCharType == CharacterType.CharacterType_PVP_Enermy) 
				{
					monsterList = csPlayerController.GetInstance ().mPVPMyActiveContainer;
				}
			}
			else
			{
				monsterList = csMonsterFactoryController.GetMonsterFactoryController ().GetMonsterList ();
			}


			// 생성중에 버그생길떄 방어코드
			if(monsterList.Count > 0)
			{
				// The random pick only decides where the effect appears; every enemy in the list
				// takes damage.
				GameObject targetMonster = monsterList [UnityEngine.Random.Range (0, monsterList.Count)];

				// 공격 사운드 흉내만
				this.TryToAttack (false);

				// 데미지 계산.
				// From the back, so an enemy that dies and leaves the list skips none.
				for(int j = monsterList.Count - 1; j >= 0; --j)
				{
					Dictionary<string, string> dmgInfo = this.CreateDamageInfo ();

					// Each strike deals every enemy value2% of total_int plus value1% of a rolled
					// attack. For example, value2 200, int 100, value1 150 and a roll of 1000 give
					// 200 + 1500 = 1700.
					double damage = 
						((value2 * double.Parse (this.mHeroInfoContainer ["total_int"])) / 100) +
						(double.Parse (dmgInfo ["DAMAGE"]) * value1 / 100);

					csHPBase targetHP = monsterList [j].GetComponent<csHPBase> ();
				
					targetHP.Hit (this.gameObject, csStringUtill.DoubleToBigInteger (damage), (dmgInfo ["STATE"] == ("CRI")) ? true : false, this.GetIgnoreDefDmg (), true);
				}

				// 스킬 이펙트 표시.
				csSkillEffectManager.ShowSkill_21(targetMonster);

				// 스킬 Sound.
				csBGMManager.PlayEffect("Sound_Thunder00");
			}

			// A strike with no enemies still uses up one of the six.
			yield return new WaitForSeconds (0.5f);
		}
	}

	/// <summary>
	/// Action52 - 캐릭터 부활 스킬
	/// </summary>
	public void Action_Skill_52()
	{
		ShowStartSkillEffect ();

		csNewCharacterController targetParty = null;

		string mode = csStageController.GetSelectMap () ["TYPE"];

		if(mode == "PVP") 
		{
			List<GameObject> dieContainer = new List<GameObject> ();

			if(this.gameObject.GetComponent<csHPBase> ().GetCharacterType () == csHPBase.CharacterType.CharacterType_Player) 
			{
				dieContainer = csPlayerController.GetInstance ().mPVPMyDieContainer;
			}
			else if(this.gameObject.GetComponent<csHPBase> ().GetCharacterType () == csHPBase.CharacterType.CharacterType_PVP_Enermy) 
			{
				dieContainer = csPlayerController.GetInstance ().mPVPEnemyDieContainer;
			}

			for(int i = 0; i < dieContainer.Count; ++i)
			{
				// Members whose status is already Die after RealDieProcess are passed over.
				if(dieContainer [i].GetComponent<csNewCharacterController> ().GetCharacterState () == csNewCharacterController.CharStatus.CharStatus_WaitingDie) 
				{
					targetParty = dieContainer [i].GetComponent<csNewCharacterController> ();

					break;
				}
			}
		}
		// PVP 외의 모드.
		else 
		{
			List<GameObject> containorList = csPlayerController.GetInstance ().GetPartyMembers ();

			for(int i = 0; i < containorList.Count; ++i)
			{
				if(containorList [i].GetComponent<csNewCharacterController> ().IsDIE () == true)
				{
					targetParty = containorList [i].GetComponent<csNewCharacterController> ();

					break;
				}
			}
		}

		if(targetParty != null)
		{
			// Target!!!
			csBGMManager.PlayEffect("Sound_Revive00");

			csSkillEffectManager.ShowSkill_52(targetParty.gameObject);

			double echoCalcDamage = this.CalcDmgSkillDefault ("Skill_52", double.Parse(targetParty.mMaxHp.ToString()));

			// 입력.
			targetParty.Revive (!echoCalcDamage.ToString ().Contains(".") ? new BigInteger(echoCalcDamage.ToString(), 10) :  new BigInteger(echoCalcDamage.ToString().Split(new char[]{'.'}) [0], 10));

			// 업적 카운트 증가.
			csAchieveManager.AddAchieveValue("achievement_2_05", 1);
		}
	}

	/// <summary>
	/// Undoes DispatchDie: shows the body, re-enables controller, movement and renderer, returns to
	/// Idle and refreshes the HP bars. In PVP it also marks the hero alive, takes a free team panel
	/// for its side and moves the object from the die list back to the active list. Auto mode is
	/// switched on in every case, which for the main character also sets Time.timeScale.
	/// </summary>
	public override void Revive(BigInteger _currentHP)
	{
		base.Revive (_currentHP);

		mTombObject.SetActive (false);

		this.Body.gameObject.SetActive (true);
		this.gameObject.GetComponent<CharacterController> ().enabled = true;
		this.gameObject.GetComponent<csPlayerMove> ().enabled = true;
		this.gameObject.GetComponent<csNewCharacterRenderer> ().enabled = true;

		mCurrentStatus = CharStatus.CharStatus_Idle;

		SetHPValue (csStringNumberConverter.GetDevideBigInteger (mCurrentHp, mMaxHp));

		if(this.mPartyInfo != null)
		{
			mPartyInfo.Revive ();
			mPartyInfo.SetHeroHPGuage (csStringNumberConverter.GetDevideBigInteger (mCurrentHp, mMaxHp));
		}

		Dictionary<string, string> mapData = csStageController.GetSelectMap ();

		if(mapData ["TYPE"] == "PVP")
		{
			if(this.gameObject.GetComponent<csHPBase>().GetCharacterType() == csHPBase.CharacterType.CharacterType_Player)
			{
				// PVP 아군이 살아났엉..
				csPVPPlayerInfoManager.GetInstance().SetHeroPVPState(this.mHeroInfoContainer["key"], 0, false);

				// 아군 탭 부활.				
				csUIInGamePartyInfo echoPartyInfo = csPlayGameController.GetGameController().mInGameInfoPVP.GetEmptyTeamInfo(0);
				echoPartyInfo.SetHeroInfo(this);

				this.mPartyInfo = echoPartyInfo;

				// 컨테이너 부활.
				csPlayerController.GetInstance().mPVPMyDieContainer.Remove(this.gameObject);
				csPlayerController.GetInstance().mPVPMyActiveContainer.Add(this.gameObject);
			}
			else if(this.gameObject.GetComponent<csHPBase>().GetCharacterType() == csHPBase.CharacterType.CharacterType_PVP_Enermy)
			{
				// PVP 적군이 살아났엉..
				csPVPPlayerInfoManager.GetInstance().SetHeroPVPState(this.mHeroInfoContainer["key"], 1, false);

				// 적군 탭 부활.
				csUIInGamePartyInfo echoPartyInfo = csPlayGameController.GetGameController().mInGameInfoPVP.GetEmptyTeamInfo(1);
				echoPartyInfo.SetHeroInfo(this);

				this.mPartyInfo = echoPartyInfo;

				// 컨테이너 부활.
				csPlayerController.GetInstance().mPVPEnemyDieContainer.Remove(this.gameObject);
				csPlayerController.GetInstance().mPVPEnemyActiveContainer.Add(this.gameObject);
			}

			// 플레이어 PVP 정보 갱신.
			csPlayGameController.GetGameController().mInGameInfoPVP.RefreshPVPStatus();
		}

		// 부활했을 시.
		SwitchingAUTO(true);
	}

	/// <summary>
	/// Example: a timer of -1 gives None, 0.5 gives Playing and 1.5 gives Done.
	/// </summary>
	public ChargingState GetChargingState()
	{
		if(mChargingTimer < 0)
		{
			return ChargingState.ChargingState_None;
		}
		else if(mChargingTimer >= 0 && mChargingTimer < 1f)
		{
			return ChargingState.ChargingState_Playing;
		}
		else
		{
			return ChargingState.ChargingState_Done;
		}
	}

	public float GetChargingTimer()
	{
		return mChargingTimer;
	}
	#endregion

	/// <summary>
	/// Picks the charge attack by hero key: 56, 59 and 61 throw sword waves, 57 fires four arrows,
	/// 60 dashes, and 58 and 62 cast a charged bolt. Any other hero gets nothing from a full
	/// charge, because AttackBtnState skips the normal attack in that case.
	/// </summary>
	public void Action_ChargingSkill()
	{
		string heroKey = this.mHeroInfoContainer ["key"];

		// 기존 검기차징.
		if(heroKey == "Hero_56" || heroKey == "Hero_59" || heroKey == "Hero_61")
		{
			this.Charging_SwordDance ();
		}
		// 궁수 차징기능.
		else if(heroKey == "Hero_57")
		{
			// 스캐터샷건.
			this.Charging_Arrow_4 ();
		}
		// 검사 차징기능
		else if(heroKey == "Hero_60")
		{
			// 검사 발도공격.
			this.Charging_NinjaDash();
		}
		// 마법사 차징기능
		else if(heroKey == "Hero_58" || heroKey == "Hero_62")
		{
			this.Charging_Magicion ();
		}
	}

	/// <summary> 
	/// Charging_SwordDance.
	/// </summary>
	public void Charging_SwordDance()
	{
		this.TryToAttack (true);

		string heroKey = this.mHeroInfoContainer ["key"];

		csBGMManager.PlayEffect("Sound_SwordAura00");

		// 아머드 나이트일때.
		if(heroKey == "Hero_56")
		{
			// 투척 스킬만의 파라메터 정보 생성.
			Dictionary<string, string> infoContainor = CreateInfoThrowSkillType (string.Empty, "120");

			csSkillEffectManager.ShotTheThown(this.gameObject, "Skill_Sword02", (csThrowBase.Direction)((this.Body.transform.localScale.x > 0) ? (int)csThrowBase.Direction.Direction_Right : (int)csThrowBase.Direction.Direction_Left), infoContainor, "Monster");
		}
		// Hero_Sch
		else if(heroKey == "Hero_59")
		{
			// 투척 스킬만의 파라메터 정보 생성.
			Dictionary<string, string> infoContainor = CreateInfoThrowSkillType (string.Empty, "180");

			csSkillEffectManager.ShotTheThown(this.gameObject, "Skill_Sword03", (csThrowBase.Direction)((this.Body.transform.localScale.x > 0) ? (int)csThrowBase.Direction.Direction_Right : (int)csThrowBase.Direction.Direction_Left), infoContainor, "Monster");
		}
		// Hero_Swr
		else if(heroKey == "Hero_61")
		{
			// 투척 스킬만의 파라메터 정보 생성.
			Dictionary<string, string> infoContainor = CreateInfoThrowSkillType (string.Empty, "200");

			csSkillEffectManager.ShotTheThown(this.gameObject, "Skill_Sword01", (csThrowBase.Direction)((this.Body.transform.localScale.x > 0) ? (int)csThrowBase.Direction.Direction_Right : (int)csThrowBase.Direction.Direction_Left), infoContainor, "Monster");
			// 추가적으로 뒤에도 발사.
			csSkillEffectManager.ShotTheThown(this.gameObject, "Skill_Sword01", (csThrowBase.Direction)((this.Body.transform.localScale.x > 0) ? (int)csThrowBase.Direction.Direction_Left : (int)csThrowBase.Direction.Direction_Right), infoContainor, "Monster");
		}
	}

	/// <summary>
	/// 스캐터 샷건.
	/// 차징 4방 화살.
	/// </summary>
	public void Charging_Arrow_4()
	{
		csBGMManager.PlayEffect("Sound_ArrRapid00");

		StartCoroutine (CO_Charging_Arrow_4 ());
	}

	/// <summary>
	/// Four arrows 0.1 seconds apart, each reading the facing when fired and using the plain 100%
	/// projectile stats.
	/// </summary>
	private IEnumerator CO_Charging_Arrow_4()
	{
		int nCount = 0;

		// 4발 발사.
		while(nCount < 4)
		{
			nCount += 1;

			// Attack.
			this.TryToAttack (true);

			Dictionary<string, string> throwInfo = this.CreateInfoThrowSkillType();

			csSkillEffectManager.ShotTheThown(this.gameObject, "Skill_ArrowBase", (csThrowBase.Direction)((this.Body.transform.localScale.x > 0) ? (int)csThrowBase.Direction.Direction_Right : (int)csThrowBase.Direction.Direction_Left), throwInfo, "Monster");

			yield return new WaitForSeconds (0.1f);
		}
	}

	/// <summary> Ninja Dash.
	public void Charging_NinjaDash()
	{
		Debug.Log("Charging_NinjaDash");
		csBGMManager.PlayEffect("Sound_DashAtk00");

		// 캐릭터 Dash..
		csPlayerMove move = this.gameObject.GetComponent<csPlayerMove> ();

		Vector3 targetPos = this.transform.position;

		// 스킬 이펙트...
		GameObject effObj = csGameObjectManager.GetInstance ().GetGameObjectFromPrefabString ("Skill_HaideChargeAtk", "/fx/skill");

		effObj.transform.parent = csPlayGameController.GetGameController ().mGameFieldObject.transform;

		effObj.transform.position = this.transform.position;

		if(this.Body.transform.localScale.x > 0)
		{
			targetPos.x += 8.0F;
			effObj.transform.rotation = Quaternion.Euler (0f, 180F, 0f);
		}
		else
		{
			targetPos.x -= 8.0F;
			effObj.transform.rotation = Quaternion.Euler (0f, 0f, 0f);
		}

		move.TargetToMove_Dash (targetPos, 20f);
	}

	// 대쉬 마저 끝나고 호출.
	// 이프로젝트는 캐릭터가 바라보는 방향으로 타격치는 법칙이 있으므로, 동떨어진 좌표를 이어서 판정 속일려고 하면 어렵스므니다.
	public void DashSkillDone(Vector3 _beginPos)
	{
		// 그 중간의 적 때림.
		Vector3 position = (_beginPos + this.transform.position) / 2f;
		float length = Vector2.Distance (_beginPos, this.transform.position);

		Vector3 boxLength = new Vector3 (length / 2f, 1f, 0f);
		position.y += 0.5f;

		Collider[] colliders = Physics.OverlapBox (position, boxLength);
		bool attackCheck = false;

		for(int i = 0; i < colliders.Length; ++i)
		{
			Collider collider = colliders [i];

			csHPBase monsterHp = collider.GetComponent<csHPBase> ();

			if(monsterHp == null)
			{
				continue;
			}

			csHPBase.CharacterType type = monsterHp.GetCharacterType ();

			// 몬스터.
			if(type != CharacterType.CharacterType_SalaryBox && type != this.GetCharacterType())
			{
				csHPBase echoHP = collider.GetComponent<csHPBase> ();

				Dictionary<string, string> dmgInfo = this.CreateDamageInfo ();

				double dmg = double.Parse (dmgInfo ["DAMAGE"]) * 2.2d;
				echoHP.Hit (this.gameObject, csStringUtill.DoubleToBigInteger (dmg), (dmgInfo ["STATE"] == ("CRI")) ? true : false, this.GetIgnoreDefDmg (), true);
				attackCheck = true;
			}
		}

		// The camera shakes only when at least one enemy was hit.
		if(attackCheck == true)
		{
			csPlayGameController.GetGameController ().mCameraController.mProcamera2dShake.Shake ("ShakeAttack");
		}
	}

	// Wizard charging skill.
	public void Charging_Magicion()
	{
		this.TryToAttack (true);

		// 투척 스킬 데이터.
		Dictionary<string, string> throwDataMagic = CreateInfoThrowSkillType ();

		if(this.GetHeroKey () == "Hero_62")
		{
			csBGMManager.PlayEffect ("Sound_IceBolt00");

			csSkillEffectManager.ShotTheThown (this.gameObject, "Skill_ChargeWaterMagic", (csThrowBase.Direction)((this.Body.transform.localScale.x > 0) ? (int)csThrowBase.Direction.Direction_Right : (int)csThrowBase.Direction.Direction_Left), throwDataMagic, "Monster");
		}
		else
		{
			csBGMManager.PlayEffect("Sound_MagicShot00");

			csSkillEffectManager.ShotTheThown(this.gameObject, "Skill_ChargeMagic", (csThrowBase.Direction)((this.Body.transform.localScale.x > 0) ? (int)csThrowBase.Direction.Direction_Right : (int)csThrowBase.Direction.Direction_Left), throwDataMagic, "Monster");
		}
	}

	/// <summary>
	/// Editor drawing: the forward attack area in red and, once hero data exists, the detection
	/// sphere in black with the same distance / 2 radius that CheckMonsterInSight uses.
	/// </summary>
	private void OnDrawGizmos()
	{
		Gizmos.color = Color.red;

		// 기존 범위.
		Vector3 length = new Vector3 (mAttackRange / 2f, 1f, 1f);

		Vector3 position = this.transform.position;
		position.y += 0.5F;

		Vector3 backVec = position;

		// 방향.
		if(Body.localScale.x > 0)
		{
			position.x += mAttackRange / 4f;
		}
		else
		{
			position.x -= mAttackRange / 4f;
		}

		Gizmos.DrawWireCube (position, length);

		if(this.mHeroInfoContainer != null)
		{
			Gizmos.color = Color.black;

			float distanceValue;

			// PVP.
			if(mIsPVPModeChar == false)
			{
				distanceValue = float.Parse(this.mHeroInfoContainer["detecting_range"]);
			}
			else
			{
				// 화면 절반만큼.
				distanceValue = 30f;
			}

			Gizmos.DrawWireSphere (backVec, distanceValue / 2f);
		}
	}

	public string GetHeroKey()
	{
		return this.mHeroInfoContainer ["key"];
	}

	/// <summary>
	/// Seconds between attacks, 1 / total_ats, after the Skill_06 buff raises total_ats by its
	/// value in percent; PVP returns twice that. Example: total_ats 2 with a 50 buff gives 3, so
	/// 0.333 s, or 0.667 s in PVP. Empty hero data gives 5.
	/// </summary>
	public float GetAttackDelay()
	{
		if(this.mHeroInfoContainer.Count == 0)
		{
			return 5f;
		}

		string echoValue = this.mHeroInfoContainer["total_ats"];

		float attackDelay;

		attackDelay = float.Parse(echoValue);

		// 버프가 있는지 확인.
		if(mCharacterBuff != null)
		{
			// 기존 공격속도 + 공속 / 100 * Active한 버프량
			attackDelay += attackDelay * mCharacterBuff.GetBuffValue("Skill_06") / 100;
		}

		float calcValue = 1f / attackDelay;

		// PVP이면 2배 속도로 플레이한다.
		if(mIsPVPModeChar == true)
		{
			return (calcValue * 2f);
		}
		else
		{
			return (calcValue);
		}
	}

	// Idle 액션.
	public void IdleAction()
	{		
		if(this.mCurrentStatus != CharStatus.CharStatus_Idle && this.mCurrentStatus != CharStatus.CharStatus_Default)
		{
			return;
		}

		csPlayerMove move = this.gameObject.GetComponent<csPlayerMove> ();

		csPlayerMove.AIMoveType state = move.GetCurrentState ();

		if(state == csPlayerMove.AIMoveType.AIMoveType_Idle)
		{
			move.mIsKnockBack = false;

			Vector2 position = (Vector2)this.transform.position;
			position.x = UnityEngine.Random.Range (-5f, 5f);
			position.y = 0f;

			move.MoveToPosition (position, 0.5f, delegate ()
				{
					this.IdleAction ();
				});
		}
	}

	/// <summary> Target Move.
	public void MoveToTarget(GameObject _targetObject)
	{
		if(IsDIE() == true)
		{
			return;
		}

		csPlayerMove move = this.gameObject.GetComponent<csPlayerMove> ();

		// 공격 사거리의 절반 지점까지만 가라. 2인경우 1만큼만이동 2 / 2 = 1
		move.MoveToTargetObject (this.GetTargetObject(), this.mAttackRange / 2f, delegate ()
			{
			});
	}

	// 오토모드 상태 체크.
	public bool IsCharAUTO()
	{
		return this.mIsAUTOMode;
	}

	/// <summary> Auto Switch.
	public void SwitchingAUTO(bool _isAuto)
	{
		if(_isAuto == true)
		{
			this.mIsAttacking = false;

			if(this.mIsMainChar == true)
			{
				// 오토 설정일때 배속 재생.
				float echoState = csLabManager.GetAutoSpd ();

				if(echoState > 1)
				{
					float value = (echoState - 1) / 2;
					echoState = value + 1;
				}

				Time.timeScale = echoState;
			}

			this.mIsAUTOMode = true;
		}
		else
		{
			Time.timeScale = 1;
			this.mIsAUTOMode = false;
			this.mIsAttacking = false;

			this.mJoyState = csUIJoystickController.TryMoveState.TryMoveState_Idle;

			if(this.IsInvoking ("DetectTarget") == true)
			{
				this.CancelInvoke ("DetectTarget");
			}

			csPlayerMove move = this.gameObject.GetComponent<csPlayerMove> ();

			move.CancelFallowTarget();
		}
	}

	/// <summary> 스킬 파티클 Start Effect.
	public void ShowStartSkillEffect()
	{
		// Pool로 해도 작동 잘됨. 현 방식 유지.
		csPlayGameController echoController = csPlayGameController.GetGameController ();

		// Without a game controller neither the sound nor the effect plays.
		if(echoController != null)
		{
			// 사운드
			csBGMManager.PlayEffect("Sound_SkillStart00");

			// 파티클 띄우기.
			GameObject obj = csGameObjectManager.GetInstance ().GetGameObjectFromPrefabString ("Fx_SkillStart", "/fx/skill");

			obj.transform.parent = echoController.mGameFieldObject.transform;
			obj.transform.position = this.transform.position;
		}
	}

	/// <summary> 방어력 무시 데미지.
	public BigInteger GetIgnoreDefDmg()
	{
		return csStringUtill.DoubleToBigInteger(double.Parse (this.mHeroInfoContainer ["total_ignore_def_dmg"]));
	}

	/// <summary> 차지 게이지 오브젝트 얻기.
	public csDefaultHPProgress GetChargeGuage()
	{
		if(this.mChargeProgress == null)
		{
			GameObject progressObj = csPoolingController.GetPoolingController ().GetPoolingObject (csPoolingController.PoolingTag.PoolingTag_PlayerChargeProgress);

			mChargeProgress = progressObj.GetComponent<csDefaultHPProgress> ();
			mChargeProgress.InitData (this.mChargeProgressPivot.transform);

			// Enable.
			mChargeProgress.SettingEnable (true);

			progressObj.transform.parent = csPlayGameController.GetGameController ().mInGameoUiObj.transform;
			progressObj.transform.localScale = Vector3.one;
			progressObj.SetActive (true);
		}

		return this.mChargeProgress;
	}

	/// <summary> 다음 스테이지로 이동.
	public void MoveNextMap(Vector2 _pos)
	{		
		this.mTargetObject = null;

		mCurrentStatus = CharStatus.CharStatus_MoveNextMap;

		csPlayerMove charMove = this.gameObject.GetComponent<csPlayerMove> ();

		csPlayerMove.AIMoveType state = charMove.GetCurrentState ();

		// 다음 맵에 도착했을 때 포지션.(절대값).   X 좌표만 안쓴다. 나머지 좌표는 원래대로 돌아간다.
		Vector2 endArrvivePosition = (Vector2)this.transform.position;
		endArrvivePosition.x = _pos.x;

		// Default State 넘어가기전 차징 상태 리셋.
		mChargingTimer = -1f;
		this.mChargingParticleObject.SetActive(false);
		mChargingFullParticleObject.SetActive(false);

		// 지정된 위치로 이동.
		charMove.MoveToNextMap (endArrvivePosition, 0.5f, delegate ()
			{
			});
	}

	// 기존 상태로 복귀.
	public void ResumeToBattle()
	{		
		mCurrentStatus = CharStatus.CharStatus_Idle;

		// 오토 설정일때 배속 재생.
		if(this.mIsAUTOMode == true)
		{
			float echoState = csLabManager.GetAutoSpd ();

			if(echoState > 1)
			{
				float value = (echoState - 1) / 2;
				echoState = value + 1;
			}

			Time.timeScale = echoState;
			this.mIsAUTOMode = true;
		}
		else
		{
			Time.timeScale = 1;
			this.mIsAUTOMode = false;

			this.mJoyState = csUIJoystickController.TryMoveState.TryMoveState_Idle;

			csPlayerMove move = this.gameObject.GetComponent<csPlayerMove> ();

			move.CancelFallowTarget();
		}
	}

	/// <summary> HIT 이펙트.
	public void ShowMainCharHitEffect()
	{
		// 파티클 띄우기.
		GameObject obj = csGameObjectManager.GetInstance ().GetGameObjectFromPrefabString ("Skill_HitHero", "/fx/skill");

		obj.transform.parent = csPlayGameController.GetGameController ().mGameFieldObject.transform;
		obj.transform.position = this.transform.position;
	}

	private void AchievementCount_Skill()
	{
		// 스킬사용하기.
		csAchieveManager.AddAchieveValue("achievement_2_10", 1);
	}

	/// <summary> 캐릭터 스테이터스 반환.
	public csNewCharacterController.CharStatus GetCharacterState()
	{
		return this.mCurrentStatus;
	}

	/// <summary> 스킬 넉백 정보 돌려줌.
	public static float GetSkillKnockBackValue(string _skillKey)
	{
		// 넉백 여부 살펴봄
		string value = csTableManager.GetInstance().GetTableDataDic(csTableManager.TABLEKEY.TABLEKEY_Skill, _skillKey)["knock_back"];

		if(value != "NULL")
		{
			return float.Parse(value);
		}

		return 0f;
	}

	/// <summary> 크리티컬.
	public float GetTotalCriPer()
	{
		if(this.mHeroInfoContainer.ContainsKey("total_cri_per") == true)
		{
			string cri = this.mHeroInfoContainer["total_cri_per"];
			float criFloat = float.Parse(cri);

			csFieldBUFF_DEBUFF buffController = csFieldBUFF_DEBUFF.GetInstance ();

			if(buffController.IsActiveBUFF("Skill_12", mCurrentCharType) == true)
			{
				criFloat += buffController.GetBuffValue ("Skill_12", this.GetCharacterType ()) * criFloat;
			}

			return criFloat;
		}
		else
		{
			return 0f;
		}
	}

	/// <summary> 다음 한방을 위한 데미지 계산.
	public override void HitResultDamageToMonster(BigInteger _damage)
	{
		// 원래의 데미지.
		BigInteger damage = _damage;

		// 데미지 버프가 있는지 체크
		if(mCharacterBuff.IsContainBuff("Skill_08"))
		{
			int value = (int)mCharacterBuff.GetBuffValue("Skill_08");
			damage = (damage * value) / 100;

			RecoveryHP(damage);
		}
	}

	/// <summary> 체력 회복하기.
	public override void RecoveryHP(BigInteger _value)
	{
		// Base 호출.
		base.RecoveryHP (_value);

		// UI 업데이트.
		if(!this.mIsMainChar)
        {
			SetHPValue (csStringNumberConverter.GetDevideBigInteger (mCurrentHp, mMaxHp));

			if (mPartyInfo != null) 
			{
				mPartyInfo.SetHeroHPGuage (csStringNumberConverter.GetDevideBigInteger (mCurrentHp, mMaxHp));
			}
		}
		else
		{
			csPlayGameController.GetGameController().mInGameCharInfo.SettingCurrentHP(mCurrentHp);
		}
	}

	/// <summary> Player 개별 레벨업.
	public void PlayerLEVEL_UP(int _lev, int _exp)
	{
		if(_lev > 0)
		{
			// 체력 리프레시.
			this.RefreshCharacterInfo ();

			// Player가 레벨업 했을 때 이펙트.
			csSkillEffectManager.PlayerLevelUPEffect(this.gameObject);
		}
		else
		{
			// Refresh.
			if(this.mIsMainChar == true)
			{
				mMainCharInfo.SettingCurrentHP (mCurrentHp);

				// Exp UI.
				mMainCharInfo.RefreshHeroExpInfo();
			}
			else
			{
				SetHPValue (csStringNumberConverter.GetDevideBigInteger (mCurrentHp, mMaxHp));

				if (mPartyInfo != null) 
				{
					mPartyInfo.SetHeroHPGuage (csStringNumberConverter.GetDevideBigInteger (mCurrentHp, mMaxHp));

					// Exp UI.
					mPartyInfo.RefreshHeroExpInfo();
				}
			}

			// 추가 경험치 라벨링.
			GameObject dmgLabel = csPoolingController.GetPoolingController().GetPoolingObject (csPoolingController.PoolingTag.PoolingTag_DamageLabel);
			dmgLabel.transform.parent = csPlayGameController.GetGameController ().mInGameoUiObj.transform;

			csDamageLabelBase label = dmgLabel.GetComponent<csDamageLabelBase> ();

			Vector2 expHitEffectPos = (Vector2)this.transform.position;
			expHitEffectPos.y += 1.2F;

			label.SettingData (expHitEffectPos, "EXP+" + _exp, csDamageLabelBase.ShownType.ShownType_Default);
		}
	}

	/// <summary>
	/// _value is the HP ratio from 0 to 1. The bar hides at 1 or more and shows below. Without a
	/// bar it does nothing; InitCharacter only creates one for non-main characters.
	/// </summary>
	public void SetHPValue(float _value)
	{
		if(this.mHpProgress == null)
		{
			return;
		}

		// 100%라면 게이지 표시 x
		if(_value >= 1)
		{
			mHpProgress.gameObject.SetActive (false);
		}
		else
		{
			mHpProgress.gameObject.SetActive (true);
		}

		mHpProgress.SetValue (_value);
	}
		
	/// <summary> mTargetObject가 Null인경우(Dead) Null을 반환하여 추가 판단을 유도.
	private GameObject GetTargetObject()
	{
		if(this.mTargetObject == null)
		{
			return null;
		}
		else
		{
			// An inactive target is also reported as none, so a deactivated enemy stops being the
			// target.
			if(this.mTargetObject.activeSelf == false)
			{
				return null;
			}
			else
			{
				return this.mTargetObject;
			}
		}
	}
}
