/*
 * Drives one enemy through its whole life: it reads its stats, walks to a target, attacks on a
 * timer, takes damage and dies. InitInfo fills mMonsterInfo from the monster table and the level,
 * sets HP, speed and defence, then calls FindEnermy. FindEnermy picks a target, SettingTarget
 * walks to it, and MonsterAttack repeats while the target lives and stays in range. Hit turns
 * incoming damage into HP loss, knockback and on-screen labels. Update runs a contact check every
 * frame. Many values come from shared singletons: player passives, account skills, lab items and
 * field buffs.
 */
using System.Collections;
using System.Collections.Generic;
using System;
using UnityEngine;




public class csMonsterBase : csHPBase {

	/// <summary>
	/// The type decides body scale and sight range (RefreshMonsterSize), target choice
	/// (FindEnermy), knockback and damage bonuses (Hit), and the special tutorial path.
	/// </summary>
	public enum MonsterType
	{
		MonsterType_Normal			,
		MonsterType_MiddleBoss		,
		MonsterType_Boss			,
		MonsterType_WantedMonster	,
        MonsterType_BossModeMonster ,
        MonsterType_BoxMonster      ,
        MonsterType_Tutorial        ,

	}

	public MonsterType mCurrentMonsterType				;

	public	GameObject	mHPPositionObject				;

    public	csDefaultHPProgress		mHpProgress         ;
	/// <summary>
	/// Cached once in the string overload of InitInfo from GetAttackDamage; later attack code calls
	/// GetAttackDamage again instead of reading this.
	/// </summary>
	public	BigInteger				mAttackgDmg	= 0		;
	public	SpriteRenderer			mSpriteBody			;
	public	csSpriteTwinkler		mSpriteTwinkler		;


	/// <summary>
	/// Starts empty, so before the string InitInfo runs, GetAttackDamage returns 0 and Hit skips
	/// knockback. After InitInfo it is a copy of the table row plus "LEV", "total_hp" and
	/// "total_att".
	/// </summary>
	Dictionary<string, string>	mMonsterInfo   = new Dictionary<string, string>()  ;
	/// <summary>
	/// The object being chased or attacked; MonsterAttack's follow-up sets it to null when it is
	/// missing or dead, which triggers a new FindEnermy.
	/// </summary>
	public	GameObject		mTargetObject               ;

	/// <summary>
	/// Replaced in InitInfo with the table "range" plus 0.5 or 1. Half of it is the stop distance,
	/// and it sizes the box used by IsEnableAttackTargetDistance.
	/// </summary>
	public  float			mAttackRange		= 2f	;

	/// <summary>
	/// Height factor of the contact box in CheckInnerSightTarget, set per type by
	/// RefreshMonsterSize.
	/// </summary>
	public  float			mAttackSightRange	= 0.3f	;

	/// <summary>
	/// Percent of incoming damage removed in Hit: 20 means 20% less, before bonuses and caps.
	/// </summary>
	public	BigInteger		mDef				= 0		;

	public	GameObject		mCameraPivotObject          ;

	// Use this for initialization
	void Start () {

	}

	/// <summary>
	/// Contact damage is checked every frame, whether or not the monster is moving or attacking.
	/// </summary>
	void Update () {
		CheckInnerSightTarget();
	}
	
	/// <summary>
	/// Sets up a monster with no table row. It is given HP and defence only, with speed 0 and the
	/// renderer off, so it stands still and mMonsterInfo stays empty.
	/// </summary>
	public virtual void InitInfo( Dictionary<string, string> _mapInfo, MonsterType _monsterType = MonsterType.MonsterType_Normal) {

		mCurrentMonsterType = _monsterType;
		Dictionary<string, string> dicMapInfo = _mapInfo;
		// The "hp" and "def" values are parsed as base-10 strings straight into BigInteger, so
		// values larger than an int are allowed.
		BigInteger monsterHp = new BigInteger( dicMapInfo["hp"], 10)	;
		mDef = new BigInteger(dicMapInfo["def"], 10);

        // Skill_48 holds a percent cut to defence. Example: def 50 with Skill_48 = 30 gives 50 -
        // 15 = 35. The result never goes below 0, and any fractional part is cut off by splitting
        // the string at '.' before it goes back into BigInteger.
        if (csPlayerController.GetInstance().mPassiveMerge.ContainsKey("Skill_48"))
        {
            double defenceCalculation = double.Parse(mDef.ToString());

            defenceCalculation = defenceCalculation - (defenceCalculation * double.Parse(csPlayerController.GetInstance().mPassiveMerge["Skill_48"]) / 100);

            if (defenceCalculation < 0) { defenceCalculation = 0; }
            mDef = new BigInteger(defenceCalculation.ToString().Contains(".") ? defenceCalculation.ToString().Split('.')[0] : defenceCalculation.ToString(), 10);
        }


		this.mSpriteBody.transform.localScale = new Vector3 (1, 1, 1);
		csCharacterMove charMove = this.gameObject.GetComponent<csCharacterMove> ();
		charMove.SettingMoveSpeed (0.0f);

		this.gameObject.GetComponent<csCharacterRenderer> ().enabled = false;

		InitHP (monsterHp);
	}

	/// <summary>
	/// Main setup path for table monsters. It copies the table row for _monsterKey, scales HP and
	/// attack by _lev, applies player, account and lab modifiers, sets the map defence and attack
	/// range, and then finds a target unless _isPauseCreated is true.
	/// </summary>
	public void InitInfo( string _monsterKey , string _lev , MonsterType _monsterType = MonsterType.MonsterType_Normal, bool _isPauseCreated = false)
	{
		mCurrentMonsterType	= _monsterType;

		string monsterName	= _monsterKey;

		Dictionary<string, Dictionary< string, string>> dicMonsterTb = csTableManager.GetInstance().GetTableDataDic( csTableManager.TABLEKEY.TABLEKEY_Monster);
		// The row is copied so that the keys written below ("LEV", "total_hp", "total_att") do not
		// change the shared table.
		mMonsterInfo = new Dictionary< string, string>( dicMonsterTb[_monsterKey]);

		mMonsterInfo["LEV"] = _lev;

        // Seed and Ent monsters face a random side: Random.Range(0, 2) returns 0 or 1, so each
        // side has a 50% chance.
        if( mMonsterInfo["att_type"] == "Seed" || mMonsterInfo["att_type"] == "Ent"){
			this.mSpriteBody.transform.localScale = new Vector3
                ((UnityEngine.Random.Range(0, 2) == 1) ? 1 : -1, 1, 1);
        }

		csCharacterRenderer charRenderer = this.gameObject.GetComponent<csCharacterRenderer> ();

        // Boss-mode and wanted monsters always face left (x scale -1). This overrides the random
        // facing above when both apply.
        if (_monsterType == MonsterType.MonsterType_BossModeMonster || _monsterType == MonsterType.MonsterType_WantedMonster) {
            this.mSpriteBody.transform.localScale = new Vector3(-1, 1, 1);
        }

        charRenderer.InitCharData( monsterName);

		int levInt		= int.Parse(_lev);
		// Linear level scaling. Example: hp 100, hp_inc 10 at level 5 gives 100 + 10 × 4 = 140.
		// The attack formula works the same way with att and att_inc.
		int hpMax		= ( 
			int.Parse(  mMonsterInfo["hp"]) + 
			int.Parse(  mMonsterInfo["hp_inc"]) * (levInt - 1)
		);
		int attMax		= ( 
			int.Parse(  mMonsterInfo["att"]) +      
			int.Parse(  mMonsterInfo["att_inc"]) * (levInt - 1)   
		);
		// total_hp is stored before the lab reduction below, so it can be larger than the HP
		// passed to InitHP.
		mMonsterInfo[ "total_hp"]	= hpMax.ToString();

        if (csAccountSkillManager.IsEnableAccountSkill("account_skill_06"))
        {
            // A 10% cut in integer math, rounded down: 55 × 9 / 10 = 49.
            attMax = attMax * 9 / 10;
        }

		// Written after the account-skill cut; GetAttackDamage reads this value, not "att".
		mMonsterInfo[ "total_att"]	= attMax.ToString();

        if (csLabManager.GetLabItemLev("lab_item_13") > 0)
        {
            // lab_item_13 is a percent cut to HP. Example: value 10 on 140 HP removes 14, leaving
            // 126. Float math is cast back to int, so any fraction is dropped.
            hpMax -= (int)((float.Parse(csLabManager.GetLabItemValue("lab_item_13")) * hpMax / 100f));
        }

		InitHP(  (BigInteger)hpMax);


        csCharacterMove charMove = this.gameObject.GetComponent<csCharacterMove>();

        // Skill_47 is a percent cut to move speed, never below 0. Example: move_spd 2 with
        // Skill_47 = 25 gives 1.5.
        if (csPlayerController.GetInstance().mPassiveMerge.ContainsKey("Skill_47"))
        {
            double move_spdCalculation = double.Parse(mMonsterInfo["move_spd"]);

            move_spdCalculation = move_spdCalculation - (move_spdCalculation * double.Parse(csPlayerController.GetInstance().mPassiveMerge["Skill_47"]) / 100);

            if (move_spdCalculation < 0) { move_spdCalculation = 0; }

            charMove.SettingMoveSpeed((float)move_spdCalculation);

        }
        else
        {
            charMove.SettingMoveSpeed(float.Parse(mMonsterInfo["move_spd"]));
        }



		mAttackgDmg		= GetAttackDamage();

		// The render info row gives the height ("hp_pivot") where the HP bar is placed above the
		// body.
		Dictionary<string, string> dicRenderInfo = csTableManager.GetInstance().GetTableDataDic( csTableManager.TABLEKEY.TABLEKEY_Anim_RenderInfo, _monsterKey);

		mHPPositionObject.transform.localPosition = new Vector2 (0, 
			float.Parse(
				dicRenderInfo[ "hp_pivot"])
		);

		// The HP bar starts hidden; Hit shows it once HP is no longer full.
		mHpProgress = csDefaultHPProgress.CreateProgressObject( this.mHPPositionObject.transform);
		mHpProgress.gameObject.SetActive(false);

		string strMapDeffence	= csStageController.GetInstance().GetMapDeffence();
		// The stage's map defence replaces the "def" from the table, and Skill_48 is then applied
		// to that value in the same way as in the dictionary overload.
		mDef = new BigInteger(strMapDeffence, 10);

        if (csPlayerController.GetInstance().mPassiveMerge.ContainsKey("Skill_48"))
        {
            double defenceCalculation = double.Parse(mDef.ToString());

            defenceCalculation = defenceCalculation - (defenceCalculation * double.Parse(csPlayerController.GetInstance().mPassiveMerge["Skill_48"]) / 100);

            if (defenceCalculation < 0) { defenceCalculation = 0; }
            mDef = new BigInteger(defenceCalculation.ToString().Contains(".") ? defenceCalculation.ToString().Split('.')[0] : defenceCalculation.ToString(), 10);
        }


		// Must run before the attack-range line below, because it sets mAttackSightRange for this
		// type.
		RefreshMonsterSize();

		float attackRange	= float.Parse(mMonsterInfo["range"]);
        
        // The range gets +0.5, or +1 when range + 0.5 would still be below the sight range.
        // Example: a boss (sight 1.0) with range 0 gives 0.5 < 1.0, so mAttackRange becomes 1.0.
        mAttackRange = ( (attackRange + 0.5f)<mAttackSightRange ) ? attackRange + 1f : (attackRange + 0.5f);

		// Seed and Ent wait 0.6 s before looking for a target, and then start their looping idle
		// walk animation.
		if( mMonsterInfo["att_type"] == "Seed" || mMonsterInfo["att_type"] == "Ent")
        {
			StartCoroutine(
                TimerCoroutine(
                    0.6f,
                    delegate ()
                    {
						if( _isPauseCreated == false){
							FindEnermy();
						}
                        ShowDefaultAnimIdle();
                    }
				)
			);
		}
		else{
			if( _isPauseCreated == false){
				FindEnermy();
			}
		}
	}

	/// <summary>
	/// Waits _delay seconds, then runs the callback once.
	/// </summary>
	IEnumerator TimerCoroutine( float _delay,  csEventListener.ActionListener _listener){

		yield return new WaitForSeconds( _delay);

		_listener();
	}

	/// <summary>
	/// Sets contact-box height and body scale by type. Box and tutorial monsters match no branch
	/// and keep their current values.
	/// </summary>
	public void RefreshMonsterSize(){

		if( mCurrentMonsterType == MonsterType.MonsterType_Normal){

			mAttackSightRange = 0.3f;
			this.gameObject.transform.localScale	= Vector3.one;

		}else if(mCurrentMonsterType == MonsterType.MonsterType_MiddleBoss){

			mAttackSightRange = 0.6f;
			this.gameObject.transform.localScale	= new Vector3(1.3f, 1.3f, 1f);

		}else if(mCurrentMonsterType == MonsterType.MonsterType_Boss){

			mAttackSightRange = 1.0f;
			this.gameObject.transform.localScale	= new Vector3(1.8f, 1.8f, 1f);

		}else if( mCurrentMonsterType == MonsterType.MonsterType_WantedMonster){

			// Wanted monsters whose key contains "Middle" get the larger size; all other wanted
			// monsters use normal size.
			if( mMonsterInfo["key"].Contains("Middle")){
				mAttackSightRange = 1.2f;
				this.gameObject.transform.localScale	= new Vector3(2.0f, 2.0f, 1f);
			}
			else{
				mAttackSightRange = 0.3f;
				this.gameObject.transform.localScale	= Vector3.one;
			}

		}else if( mCurrentMonsterType == MonsterType.MonsterType_BossModeMonster){

			mAttackSightRange = 1.2f;
			this.gameObject.transform.localScale	= new Vector3(2.0f, 2.0f, 1f);
		}
	}

	/// <summary>
	/// Wanted and boss-mode monsters chase player characters, polling again every second while
	/// there are none. Every other type targets the current salary box, and does nothing if there
	/// is no box.
	/// </summary>
	public virtual void FindEnermy(){

		if( GetMonsterType() == MonsterType.MonsterType_WantedMonster ||
			GetMonsterType() == MonsterType.MonsterType_BossModeMonster){

			List<GameObject> playerObjects =  csPlayerController.GetInstance().GetAllPlayerCharacter( true);

			if( playerObjects.Count >= 1){
				
				// The comparer puts the greater distance first, so the list runs from farthest to
				// nearest and index 0 is the farthest character.
				playerObjects.Sort(delegate(GameObject _item1, GameObject _item2) {
					float distance1 = Vector3.Distance( this.transform.position, _item1.transform.position);
					float distance2 = Vector3.Distance( this.transform.position, _item2.transform.position);
					if( distance1 > distance2){
						return -1;
					}
					return 1;
				});

				GameObject findTarget = playerObjects[0];
				SettingTarget( findTarget);

				// Stops any pending retry scheduled by the Invoke below, now that a target has
				// been found.
				if( IsInvoking( "FindEnermy") == true){
					CancelInvoke("FindEnermy");
				}
			}
			else{
				Invoke("FindEnermy", 1.0f);
			}

		}
		else{
			GameObject box = csSalaryBoxController.GetBoxController().GetSalryBox();
			if( box != null){
				SettingTarget( box);
			}
		}
	}

	/// <summary>
	/// Stores the target, starts moving toward it with an attack callback on arrival, and starts
	/// the walk animation loop.
	/// </summary>
	public void SettingTarget( GameObject _tagetObject)
	{
        
        csSalaryBoxBase salaryBox = _tagetObject.GetComponent<csSalaryBoxBase>();
        if (salaryBox != null)
        {
            this.mTargetObject = _tagetObject;
            csCharacterMove charMove = this.gameObject.GetComponent<csCharacterMove>();

            // Salary boxes use a stop distance 0.5 larger than characters. Example: mAttackRange 2
            // stops at 1.5 from a box and 1.0 from a character.
            charMove.MoveToTargetObject(_tagetObject, (this.mAttackRange / 2f + 0.5f), () => {

                MonsterAttack(_tagetObject);
            });
        }
        else
        {
            this.mTargetObject = _tagetObject;
            csCharacterMove charMove = this.gameObject.GetComponent<csCharacterMove>();

            charMove.MoveToTargetObject(_tagetObject, (this.mAttackRange / 2f), () => {

                MonsterAttack(_tagetObject);

            }
                );
        }

		// Starts the walk animation after movement has been requested, so the first state check in
		// MoveToTarget sees a moving state.
		MoveToTarget();
	}


	/// <summary>
	/// Replays the walk animation after each cycle for as long as the mover is not in
	/// MoveType_Idle.
	/// </summary>
	public virtual void MoveToTarget()
    {
		this.gameObject.GetComponent<csCharacterRenderer>().AnimWalk( (float _seqTime) => {

			csCharacterMove charMove = this.gameObject.GetComponent<csCharacterMove>();

			if( charMove.GetCurrentState() != csCharacterMove.MoveType.MoveType_Idle){

				MoveToTarget();
			}
		});
	}

	/// <summary>
	/// Attack loop: the animation's callback hits the target and then waits until the next swing is
	/// due. After the wait it retargets if the target is gone or dead, swings again if the target
	/// is in range, or walks back to it if not.
	/// </summary>
	public virtual void MonsterAttack( GameObject	_targetObject)
    {
		csBGMManager.PlayEffect( mMonsterInfo["att_snd"]);

		this.gameObject.GetComponent<csCharacterRenderer>().AnimAttack( (float _seqTime) => {

			AttackDispatch();

			// The wait is the attack interval minus the animation length. Example: att_spd 2 gives
			// 0.5 s, and with a 0.3 s animation the next check comes 0.2 s later.
			float delay	= GetAttackDelay() - _seqTime;

			StartCoroutine(
				AttackAction( () => {

					// Checks the field rather than the captured argument, so a target cleared
					// elsewhere is noticed here.
					if( mTargetObject == null){

						mTargetObject		= null;

						FindEnermy();
					}
					else{
						csHPBase targetHp	= _targetObject.GetComponent<csHPBase>();
						if ( targetHp.IsDIE() == true) {

							mTargetObject	= null;
							FindEnermy();
						} else if ( IsEnableAttackTargetDistance( mTargetObject) == true) {
							MonsterAttack( mTargetObject);
						} else {

							SettingTarget( mTargetObject);
						}
					}
				},
				delay
			)
			);

			// for tiny idle animation
			ShowDefaultAnimIdle();
		});
	}

	/// <summary>
	/// The attack interval is the inverse of attack speed: att_spd 4 gives 0.25 s.
	/// </summary>
	public float GetAttackDelay()
	{
		if( mMonsterInfo == null){
			return 10.0f;
		}
		string strAttackSpeed	= mMonsterInfo[ "att_spd"];
		float delay				= ( 1f / float.Parse(strAttackSpeed));

		return delay;
	}

	/// <summary>
	/// Same delay-then-call helper as TimerCoroutine, but it takes this class's own delegate type.
	/// </summary>
	IEnumerator AttackAction( csMonsterBase.ActionListener _listener, float _delay)
	{
		yield return new WaitForSeconds( _delay);

		_listener();
	}

	public delegate void ActionListener();

	/// <summary>
	/// Applies damage from a hero or a thrown object. Tutorial monsters take a scripted path. For
	/// others, damage is reduced by defence, raised by bonuses, capped, passed to the base HP
	/// logic, and followed by knockback, labels, effects and a report back to the attacking hero.
	/// </summary>
	public override void Hit (
		GameObject	_attacker, 
		BigInteger 	_damage, 
		bool 		_isCritical,
		BigInteger	_defIgnDmg,
		bool		_knockBack = false,
		float		_knockBackValue = 20f,
		bool		_isReflexType = false,
		bool		_isThrowAttack = false)
	{

		// Tutorial monsters never lose HP here. They are knocked back, show a "1" label, and tell
		// the tutorial controller which action happened; a thrown attack kills them at once.
		if( mCurrentMonsterType == MonsterType.MonsterType_Tutorial)
		{
            csBGMManager.PlayEffect("Sound_Hit00");

			GameObject findObject		= GameObject.Find( "GameController");
			csTutorialPlayGame tutoCtrl = findObject.GetComponent<csTutorialPlayGame>();

			// Inside this branch the type is always Tutorial, so xPower equals _knockBackValue.
			float xPower 				= (mCurrentMonsterType == MonsterType.MonsterType_MiddleBoss) ? 
				_knockBackValue/2f : _knockBackValue;

            csCharacterMove charMove = this.gameObject.GetComponent<csCharacterMove>();

            charMove.KnockBack( _attacker, () => {
				if( mTargetObject != null){
					SettingTarget( mTargetObject);
				}

            }, xPower);

            GameObject newDamageLabelObject = csPoolingController.GetPoolingController().GetPoolingObject(csPoolingController.PoolingTag.PoolingTag_DamageLabel);
            newDamageLabelObject.transform.parent = csPlayGameController.GetGameController().mInGameoUiObj.transform;

            csDamageLabelBase damageLabel   = newDamageLabelObject.GetComponent<csDamageLabelBase>();
            Vector2 HittedPosition          = (Vector2)base.transform.position;
            HittedPosition.y                += 1.2f;
            damageLabel.SettingData(HittedPosition, "1", csDamageLabelBase.ShownType.ShownType_Default);


			if( _isThrowAttack == true)
            {
				tutoCtrl.TutorialActionDone( csTutorialPlayGame.PlayGameTuto.PlayGameTuto_AttackChageKill);
				Die();
			}
			else{
				tutoCtrl.TutorialActionDone( csTutorialPlayGame.PlayGameTuto.PlayGameTuto_Attack);
			}

			return;
		}

        // Hits that arrive after death are ignored, so damage and labels are not applied twice.
        if (IsDIE()== true)
        {
            return;
        }

		// Defence is a percent cut done in BigInteger integer math, and _defIgnDmg is added after
		// the cut. Example: 200 damage against def 20 gives 200 - 40 + 0 = 160.
		BigInteger resultDamgage		= _damage - (_damage * this.mDef / 100) + _defIgnDmg;

        if (GetMonsterType() == MonsterType.MonsterType_Boss) {

            // With account_skill_02, damage to bosses goes through MultiplyBigIntegerPercent with
            // 10.
            if ( csAccountSkillManager.IsEnableAccountSkill("account_skill_02") == true) {
                resultDamgage               = csStringNumberConverter.MultiplyBigIntegerPercent(
                    resultDamgage, 
                    (BigInteger)10
                );
            }
        }

		// Skill_51 adds bonus damage against every type except normal and tutorial monsters. The
		// bonus is read from the hero who attacked directly, or from the owner of a thrown object.
		if( GetMonsterType() != MonsterType.MonsterType_Normal && GetMonsterType() != MonsterType.MonsterType_Tutorial)
		{
			if( _attacker.GetComponent<csNewCharacterController>() != null){

				csNewCharacterController charCtrl	= _attacker.GetComponent<csNewCharacterController>();

				if( charCtrl != null){
					if( charCtrl.mHeroInfoContainer.ContainsKey( "Skill_51") ){

						double resultNumber	= charCtrl.CalcDmgSkillDefault( "Skill_51", double.Parse( resultDamgage.ToString())); 
						// The double result is cut at its decimal point before being added, so
						// 12.7 adds 12.
						resultDamgage	+= (
							resultNumber.ToString().Contains(".") ? 
								new BigInteger(resultNumber.ToString().Split('.')[0], 10) : new BigInteger(resultNumber.ToString(), 10)
						);
					}
				}
			}
			else if( _attacker.GetComponent<csThrowBase>() != null){

				csThrowBase thrownBase			= _attacker.GetComponent<csThrowBase>();
				GameObject generatorObject		= thrownBase.GetOwnerObject();

				if( generatorObject != null){
					csNewCharacterController heroCharInfo	= generatorObject.GetComponent<csNewCharacterController>();
					
					if( heroCharInfo != null){
						if( heroCharInfo.mHeroInfoContainer.ContainsKey( "Skill_51") ){
							
							double resultNumber	= heroCharInfo.CalcDmgSkillDefault( "Skill_51", double.Parse( resultDamgage.ToString())); 
							resultDamgage	+= (
								resultNumber.ToString().Contains(".") ? 
									new BigInteger(resultNumber.ToString().Split('.')[0], 10) : new BigInteger(resultNumber.ToString(), 10)
							);
						}
					}
				}
			}
		}
        

        // Final damage cap: 7000 with account_skill_07 (checked first, so it wins), otherwise 3000
        // with account_skill_05, otherwise 999.
        if (csAccountSkillManager.IsEnableAccountSkill("account_skill_07") == true) {

            if (resultDamgage > 7000) {
                resultDamgage       = 7000;
            }
        } else if (csAccountSkillManager.IsEnableAccountSkill("account_skill_05") == true) {

            if (resultDamgage > 3000) {
                resultDamgage       = 3000;
            }
        }
        else {
            if (resultDamgage > 999) {
                resultDamgage       = 999;
            }
        }

        csBGMManager.PlayEffect("Sound_Hit00");

        // The capped damage is passed on. This is also the number shown in the label and reported
        // to the hero below.
        base.Hit( _attacker, resultDamgage, _isCritical, _defIgnDmg, _knockBack, _knockBackValue);


		// Monsters made by the dictionary overload have an empty mMonsterInfo and are never
		// knocked back.
		if( mMonsterInfo != null && mMonsterInfo.Count > 0){

			string strAttType	= mMonsterInfo["att_type"];

			// Seed, Ent, boss and boss-mode monsters are never knocked back.
			if( strAttType != "Seed" && strAttType != "Ent" && mCurrentMonsterType != MonsterType.MonsterType_BossModeMonster && mCurrentMonsterType != MonsterType.MonsterType_Boss){

				if (this.mCurrentMonsterType == MonsterType.MonsterType_WantedMonster)
				{
					// Wanted monsters without "Middle" in their key are always knocked back at
					// half power, even when _knockBack is false. Middle wanted monsters are not
					// knocked back.
					if( mMonsterInfo	["key"].Contains("Middle") == false)
					{
						float xPower = _knockBackValue / 2f;

						csCharacterMove charMove = this.gameObject.GetComponent<csCharacterMove>();

						charMove.KnockBack( _attacker, () => {

							if( mTargetObject != null){
								SettingTarget( mTargetObject);
							}

						}, xPower);
					}
				}
				else if( _knockBack == true)
				{
					// Middle bosses take half knockback; other types take the full value, and only
					// when _knockBack is set.
					float xPower = (this.mCurrentMonsterType == MonsterType.MonsterType_MiddleBoss) ? 
						_knockBackValue / 2f : _knockBackValue;

					csCharacterMove charMove = this.gameObject.GetComponent<csCharacterMove>();

					// After the knockback ends, the monster resumes chasing its stored target if
					// it still has one.
					charMove.KnockBack( _attacker, () => {

						if( mTargetObject != null){
							SettingTarget( mTargetObject);
						}

					}, xPower);
				}
			}
		}

        {
        GameObject newDamageLabelObject = csPoolingController.GetPoolingController().GetPoolingObject(csPoolingController.PoolingTag.PoolingTag_DamageLabel);
        newDamageLabelObject.transform.parent = csPlayGameController.GetGameController().mInGameoUiObj.transform;

        csDamageLabelBase damageLabel   = newDamageLabelObject.GetComponent<csDamageLabelBase>();
        Vector2 HittedPosition          = (Vector2)base.transform.position;
        HittedPosition.y                += 1.2f;
        // The label is styled as critical when _isCritical is set, and its last flag is on when
        // any defence-ignoring damage was part of the hit.
        damageLabel.SettingData(HittedPosition, resultDamgage.ToString(), (_isCritical == true) ? csDamageLabelBase.ShownType.ShownType_Cri : csDamageLabelBase.ShownType.ShownType_Default, (_defIgnDmg > 0) ? true : false);
        }


		// The HP bar is shown only while this value differs from 1.0, so it stays hidden while HP
		// is full.
		float hpPercent	= csStringNumberConverter.GetDevideBigInteger(this.mCurrentHp, this.mMaxHp, 2);
		this.mHpProgress.SetValue( hpPercent);
		this.mHpProgress.gameObject.SetActive( hpPercent != 1.0f);

		// Show Hit Effect
		ShowHitEffect_Default();

		this.mSpriteTwinkler.TryToTwinkle();

		// Critical effects and damage reports go to the hero, either the direct attacker or the
		// owner of the thrown object. Only direct hero crits also play the critical sound.
		if( _attacker.GetComponent<csNewCharacterController>() != null){

			if( _isCritical == true){

                csBGMManager.PlayEffect("Sound_Critical00");
				GameObject criticalEffect = csGameObjectManager.GetInstance().GetGameObjectFromPrefabString(
					"DefaultAttackEffectCri", 
					"/fx/battle");
				criticalEffect.transform.parent	= this.transform;
				criticalEffect.transform.position	= this.transform.position;
			}

			csNewCharacterController heroCharInfo	= _attacker.GetComponent<csNewCharacterController>();
			if( heroCharInfo != null)
			{
				heroCharInfo.HitResultDamageToMonster( resultDamgage);
			}

		}else if ( _attacker.GetComponent<csThrowBase>() != null){

			if( _isCritical == true){
				GameObject criticalEffect = csGameObjectManager.GetInstance().GetGameObjectFromPrefabString(
					"DefaultAttackEffectCri", 
					"/fx/battle");
				criticalEffect.transform.parent	= this.transform;
				criticalEffect.transform.position	= this.transform.position;
			}

			csThrowBase thrownBase			= _attacker.GetComponent<csThrowBase>();
			GameObject generatorObject		= thrownBase.GetOwnerObject();
			if( generatorObject != null){
				csNewCharacterController heroCharInfo	= generatorObject.GetComponent<csNewCharacterController>();
				if( heroCharInfo != null)
				{
					heroCharInfo.HitResultDamageToMonster( resultDamgage);
				}
			}
		}
	}

	/// <summary>
	/// Runs the base death logic, then resets the HP bar, spawns the death effect on the field,
	/// asks the factory to remove this object, and adds one to the kill achievement.
	/// </summary>
	public override void Die()
	{
		base.Die();

		this.mHpProgress.RestItem();

		// Show Died Effect
		GameObject diedEffect = csGameObjectManager.GetInstance().GetGameObjectFromPrefabString(
			"Skill_DiedMonster", 
			"/fx/skill");
		diedEffect.transform.parent	= csPlayGameController.GetGameController().mGameFieldObject.transform;
		diedEffect.transform.position	= this.transform.position;

        //몬스터 제거
        csMonsterFactoryController.GetMonsterFactoryController().DestMonster(base.gameObject);

		//업적 카운팅
		AchievementCount_MonsterKill();
	}

	void AchievementCount_MonsterKill(){
		csAchieveManager.AddAchieveValue( "achievement_2_04", 1);
	}

	void Destroy()
	{
		this.mHpProgress  = null;
	}

	public void MonserDie( GameObject _attacker = null)
	{
	}


	/// <summary>
	/// Resolves one attack according to the "att_type" string. The options are: a thrown
	/// projectile, a direct hit on a player character with an effect, or a melee hit on the current
	/// target. Types not listed do nothing.
	/// </summary>
	private void AttackDispatch()
	{
		string attType = mMonsterInfo[ "att_type"];

		// Seed turns to face the target, then throws its projectile in the direction its body
		// faces.
		if( attType == "Seed"){

			if( mTargetObject != null){
				if( mTargetObject.transform.position.x < this.transform.position.x){
					this.mSpriteBody.transform.localScale	= new Vector3( -1, 1, 1);
				}else{
					this.mSpriteBody.transform.localScale	= new Vector3( 1, 1, 1);
				}
			}

			Dictionary<string, string> attackInfo = CreateInfoThrowSkillType();
			csSkillEffectManager.ShotTheThown(
				this.gameObject, 
				"Skill_SeedBase", 
				  (mSpriteBody.transform.localScale.x > 0f) ? csThrowBase.Direction.Direction_Right : csThrowBase.Direction.Direction_Left,
				attackInfo
			);

		}else if( attType == "Ent"){

			// Ent acts only when it has a target. It turns to face that target but damages list
			// index 0, which the comparer makes the farthest player character.
			if( mTargetObject != null){
				if( mTargetObject.transform.position.x < this.transform.position.x){
					this.mSpriteBody.transform.localScale	= new Vector3( -1, 1, 1);
				}else{
					this.mSpriteBody.transform.localScale	= new Vector3( 1, 1, 1);
				}

				List<GameObject> allHeroObject = csPlayerController.GetInstance().GetAllPlayerCharacter( true);
				if( allHeroObject.Count == 0){
					return;
				}
				if( allHeroObject.Count > 1){
					allHeroObject.Sort(delegate(GameObject _item1, GameObject _item2) {
						float distance1 = Vector3.Distance( this.transform.position, _item1.transform.position);
						float distance2 = Vector3.Distance( this.transform.position, _item2.transform.position);
						if( distance1 > distance2){
							return -1;
						}
						return 1;
					});
				}

				GameObject targetObject	= allHeroObject[0];

				csHeroBase targetBase	= targetObject.GetComponent<csHeroBase>();

				Dictionary<string, string> attackInfo	= CreateDamageInfo();

				targetBase.Hit(
					this.gameObject, 
					csStringUtill.DoubleToBigInteger(double.Parse(attackInfo["DAMAGE"])),
					(attackInfo["STATE"] == "CRI" ? true : false),
					0,
					true
				);
			
				csSkillEffectManager.ShotTheEffectDefault(
					allHeroObject[0], 
					"Skill_EntBase", 
					(mSpriteBody.transform.localScale.x > 0f) ? csAttackEffectBase.Direction.Direction_Right : csAttackEffectBase.Direction.Direction_Left,
					( _target) => {
					}
				);
			}

		}else if( attType == "NULL" || attType == "medium_"){

			// Melee types need a target. They hit it when it is inside the attack box, or whenever
			// it is a salary box.
			if( mTargetObject == null){
				return;
			}

			if( IsEnableAttackTargetDistance( mTargetObject) == true ||
				mTargetObject.GetComponent<csSalaryBoxBase>()!= null)
            {
				csHPBase targetHp	= mTargetObject.GetComponent<csHPBase>();

				float criPercent	= float.Parse(mMonsterInfo["cri"]);
				// The crit chance is read from "cri" as a percent, and a crit deals double damage.
				// Example: cri 25 crits when the roll is below 25.
				if( UnityEngine.Random.Range( 0f, 100f) < criPercent)
                {
					targetHp.Hit( this.gameObject, (this.GetAttackDamage() * 2), true, 0);
				}
				else{
                    targetHp.Hit( this.gameObject, this.GetAttackDamage(), false, 0);
				}
			}

		}else if( attType == "Skill_DefaultMagicEffect"){
		
			Dictionary<string, string> attackInfo = CreateInfoThrowSkillType();
			csSkillEffectManager.ShotTheThown(
				this.gameObject, 
				"Skill_DefaultMagicEffect", 
				(mSpriteBody.transform.localScale.x > 0f) ? csThrowBase.Direction.Direction_Right : csThrowBase.Direction.Direction_Left,
				attackInfo
			);

		}else if( attType == "Skill_ArrowBase"){
		
			Dictionary<string, string> attackInfo = CreateInfoThrowSkillType();
			csSkillEffectManager.ShotTheThown(
				this.gameObject, 
				"Skill_ArrowBase", 
				(mSpriteBody.transform.localScale.x > 0f) ? csThrowBase.Direction.Direction_Right : csThrowBase.Direction.Direction_Left,
				attackInfo
			);

		}else if( attType == "Skill_SueAtk"){

			/* Search First player Hero */

			List<GameObject> allHeroObject = csPlayerController.GetInstance().GetAllPlayerCharacter( true);
			if( allHeroObject.Count == 0){
				return;
			}
			if( allHeroObject.Count > 1){
				allHeroObject.Sort(delegate(GameObject _item1, GameObject _item2) {
					float distance1 = Vector3.Distance( this.transform.position, _item1.transform.position);
					float distance2 = Vector3.Distance( this.transform.position, _item2.transform.position);
					if( distance1 > distance2){
						return -1;
					}
					return 1;
				});
			}

			GameObject targetObject		= allHeroObject[0];

			/* Attack Logic */

			csHeroBase targetBase		= targetObject.GetComponent<csHeroBase>();

			Dictionary<string, string> attackInfo	= CreateDamageInfo();

			targetBase.Hit(
				this.gameObject, 
				csStringUtill.DoubleToBigInteger(double.Parse(attackInfo["DAMAGE"])),
				(attackInfo["STATE"] == "CRI" ? true : false),
				0,
				true
			);

			csSkillEffectManager.ShotTheEffectDefault(
				this.gameObject, 
				"Skill_SueAtk", 
				(mSpriteBody.transform.localScale.x > 0f) ? csAttackEffectBase.Direction.Direction_Right : csAttackEffectBase.Direction.Direction_Left,
				( _target) => {
				}
			);

		}else if( attType == "Skill_Hellen_Root"){

			/* Search First player Hero */

			List<GameObject> allHeroObject = csPlayerController.GetInstance().GetAllPlayerCharacter( true);
			if( allHeroObject.Count == 0){
				return;
			}
			if( allHeroObject.Count > 1){
				allHeroObject.Sort(delegate(GameObject _item1, GameObject _item2) {
					float distance1 = Vector3.Distance( this.transform.position, _item1.transform.position);
					float distance2 = Vector3.Distance( this.transform.position, _item2.transform.position);
					if( distance1 > distance2){
						return -1;
					}
					return 1;
				});
			}


			GameObject targetObject		= allHeroObject[0];

			/* Attack Logic */

			csHeroBase targetBase		= targetObject.GetComponent<csHeroBase>();

			Dictionary<string, string> attackInfo	= CreateDamageInfo();

			targetBase.Hit(
				this.gameObject, 
				csStringUtill.DoubleToBigInteger(double.Parse(attackInfo["DAMAGE"])),
				(attackInfo["STATE"] == "CRI" ? true : false),
				0,
				true
			);

			csSkillEffectManager.ShotTheEffectDefault(
				targetObject, 
				"Skill_Hellen_Root", 
				(mSpriteBody.transform.localScale.x > 0f) ? csAttackEffectBase.Direction.Direction_Right : csAttackEffectBase.Direction.Direction_Left,
				( _target) => {
				}
			);
		}
		else if( attType == "Skill_Saint_ArrowBase"){
		
			Dictionary<string, string> attackInfo = CreateInfoThrowSkillType();
			csSkillEffectManager.ShotTheThown(
				this.gameObject, 
				"Skill_Saint_ArrowBase", 
				(mSpriteBody.transform.localScale.x > 0f) ? csThrowBase.Direction.Direction_Right : csThrowBase.Direction.Direction_Left,
				attackInfo
			);
	
		}
		else if( attType == "Skill_WaterMagicEffect"){
		
			Dictionary<string, string> attackInfo = CreateInfoThrowSkillType();
			csSkillEffectManager.ShotTheThown(
				this.gameObject, 
				"Skill_WaterMagicEffect", 
				(mSpriteBody.transform.localScale.x > 0f) ? csThrowBase.Direction.Direction_Right : csThrowBase.Direction.Direction_Left,
				attackInfo
			);
	
		}
		else if( attType == "Skill_Haide_Attack"){

            Dictionary<string, string> attackInfo = CreateInfoThrowSkillType();
            csSkillEffectManager.ShotTheThown(
				this.gameObject, 
				"Skill_Haide_Attack", 
				(mSpriteBody.transform.localScale.x > 0f) ? csThrowBase.Direction.Direction_Right : csThrowBase.Direction.Direction_Left,
				attackInfo
			);

		}

		// Tutorial monsters report each attack to the tutorial controller, whatever their attack
		// type.
		if( mCurrentMonsterType == MonsterType.MonsterType_Tutorial)
		{
			GameObject findObject		= GameObject.Find( "GameController");
			csTutorialPlayGame tutoCtrl = findObject.GetComponent<csTutorialPlayGame>();
			tutoCtrl.TutorialActionDone( csTutorialPlayGame.PlayGameTuto.PlayGameTuto_MonsterCreateMoveBox);
		}
	}

	/// <summary>
	/// Builds the stat dictionary that thrown skills read. The min and max damage are equal, so
	/// there is no random spread, and critical damage is twice the normal attack.
	/// </summary>
	public Dictionary<string, string> CreateInfoThrowSkillType( string _skillName = "")
    {
		Dictionary<string, string> attackInfo = new Dictionary<string, string>();
		attackInfo["total_cri_per"]		= mMonsterInfo["cri"];
		attackInfo["total_cri_dmg_max"]	= (GetAttackDamage() * 2).ToString();
		attackInfo["total_cri_dmg_min"]	= (GetAttackDamage() * 2).ToString();

		attackInfo["total_att_min"]		= GetAttackDamage().ToString();
		attackInfo["total_att_max"]		= GetAttackDamage().ToString();
		attackInfo["total_skill_per"]	= "100";
		attackInfo["ADD_DAMAGE"]		= "0";
		return attackInfo;
	}

	/// <summary>
	/// The hit effect is placed at the center of the sprite bounds and parented to the game field,
	/// not to the monster, so it stays where it spawned.
	/// </summary>
	void ShowHitEffect_Default()
	{
		GameObject spellEffect		= csGameObjectManager.GetInstance().GetGameObjectFromPrefabString(
			"DefaultAttackEffectBase", 
			"/fx/battle");
		spellEffect.transform.parent		= csPlayGameController.GetGameController().mGameFieldObject.transform;
		spellEffect.transform.position		= this.mSpriteBody.bounds.center;
	}

	public csMonsterBase.MonsterType GetMonsterType(){

		return mCurrentMonsterType;
	}

	/// <summary>
	/// Deals contact damage to any "UserHero" collider inside a box above the monster whose height
	/// scales with mAttackSightRange and body scale. OverlapBox takes half extents. Heroes still in
	/// hit delay are skipped.
	/// </summary>
	public virtual void CheckInnerSightTarget()
	{
		Vector2 trnsformVector	= (Vector2)this.transform.localScale;

		Vector3 attackPos;
		attackPos   = this.transform.position;
		attackPos.y	= attackPos.y + mAttackSightRange * trnsformVector.y / 2f;

		Vector3 attackScale	= new Vector3( 0.6f * trnsformVector.x, mAttackSightRange * trnsformVector.y, 0f);

		Collider[] hitColliders		= Physics.OverlapBox( attackPos, attackScale);
		for( int i = 0; i < hitColliders.Length; i++)
		{
			if( hitColliders[i].tag == "UserHero"){
				csHeroBase heroController    = hitColliders[i].gameObject.GetComponent<csHeroBase>();
                
                if ( heroController.IsHitDelay() == false) {
                    heroController.HitHandicap (
                        base.gameObject, 
                        GetAttackDamage ()
                    );
                }
			}
		}
	}


	// Sight Range Debug.
	void OnDrawGizmos() {
		// Draws the contact box in black and the forward attack box in red, built from the same
		// values as CheckInnerSightTarget and IsEnableAttackTargetDistance.
		Vector2 trnsformVector				= (Vector2)this.transform.localScale;

		Vector3 attackPos;
		attackPos   = this.transform.position;
		attackPos.y	= attackPos.y + mAttackSightRange * trnsformVector.y / 2f;

		Vector3 attackScale	= new Vector3( 0.6f * trnsformVector.x, mAttackSightRange * trnsformVector.y, 0f);

		Gizmos.color		= Color.black;
		Gizmos.DrawWireCube ( attackPos, attackScale);

		Gizmos.color		= Color.red;
		attackScale			= new Vector3( mAttackRange/2f, 1.2f, 1.0f);
		attackPos			= this.transform.position;
		attackPos.y			= attackPos.y + 0.6f;
		if( mSpriteBody.transform.localScale.x > 0f){
			attackPos.x		= attackPos.x + mAttackRange/4f;
		}else{
			attackPos.x		= attackPos.x - mAttackRange/4f;
		}
	
		Gizmos.DrawWireCube ( attackPos, attackScale);
	}

	public void MonsterHit()
	{
	}

	/// <summary>
	/// Returns every collider tagged _tagType inside a box in front of the body, using the same
	/// layout as IsEnableAttackTargetDistance but with _length in place of mAttackRange.
	/// </summary>
	public List<GameObject> GetEnableAttackInsight( string _tagType, float _length = 2f)
	{
		Vector3 monsterRange	= new Vector3( _length/2f, 1f, 0f);

		Vector3 findPoint;
		findPoint				= this.transform.position;
		findPoint.y				+= 0.5f;

		Vector3 heroSize		= this.mSpriteBody.transform.localScale;

		if( heroSize.x > 0f) {
			findPoint.x		+= _length/4f;
		} else {
			findPoint.x		-= _length/4f;
		}

		List<GameObject> returnList		= new List<GameObject>();

		Collider[] hitColliders			= Physics.OverlapBox( findPoint, monsterRange);
		for( int i = 0; i < hitColliders.Length; i++)
		{
			if( hitColliders[i].tag == _tagType){
				returnList.Add( hitColliders[i].gameObject);
			}
		}

		return returnList;
	}

	/// <summary>
	/// Rolls a critical hit against "cri" using &lt;=, and returns "STATE" ("CRI" or "NORMAL") with
	/// "DAMAGE" as a string: the attack damage, doubled on a crit.
	/// </summary>
	public Dictionary<string, string> CreateDamageInfo()
    {
		Dictionary<string, string> damageInfo	= new Dictionary<string, string>();

		float criPercent	= float.Parse(mMonsterInfo["cri"]);
		if( UnityEngine.Random.Range( 0f, 100f) <= criPercent){
			damageInfo[ "STATE"]	= "CRI";
            damageInfo["DAMAGE"]    = (GetAttackDamage() * 2).ToString();
        }
		else{
			damageInfo[ "STATE"]	= "NORMAL";
			damageInfo["DAMAGE"]	= GetAttackDamage().ToString();
		}

		return damageInfo;
	}

	/// <summary>
	/// True when the target's collider overlaps a box in front of the way the body faces. Example:
	/// mAttackRange 2.5 gives a center 0.625 ahead and half-width 1.25, covering 0.625 behind to
	/// 1.875 ahead.
	/// </summary>
	public bool IsEnableAttackTargetDistance(GameObject _targetObject)
    {
		Vector3 monsterRange	= new Vector3( mAttackRange/2f, 1f, 0f);

		Vector3 findPoint;
		findPoint				= this.transform.position;
		findPoint.y				+= 0.5f;

		if( mSpriteBody.transform.localScale.x > 0f) {
			findPoint.x		+= mAttackRange/4f;
		} else {
			findPoint.x		-= mAttackRange/4f;
		}

		Collider[] hitColliders			= Physics.OverlapBox( findPoint, monsterRange);
		for( int i = 0; i < hitColliders.Length; i++)
		{
			if( hitColliders[i].gameObject == _targetObject){
				
				return true;
			}
		}


		return false;
	}

	/// <summary>
	/// Derives damage from "total_att". The Skill_07 field debuff and the Skill_49 passive each
	/// remove a percent. Example: 49 with Skill_49 = 10 gives 44.1, and cutting at the decimal
	/// point returns 44.
	/// </summary>
	public BigInteger GetAttackDamage()
    {
		if( mMonsterInfo == null || mMonsterInfo.Count == 0){
			return 0;
		}


		float baseAttack			= float.Parse(mMonsterInfo["total_att"]);

		if( csFieldBUFF_DEBUFF.GetInstance().IsActiveBUFF( "Skill_07", csHPBase.CharacterType.CharacterType_Player)){

			float downValue	= csFieldBUFF_DEBUFF.GetInstance().GetBuffValue( "Skill_07", csHPBase.CharacterType.CharacterType_Player);

			baseAttack			= baseAttack - ((baseAttack * downValue)/100f);
		}

        if (csPlayerController.GetInstance().mPassiveMerge.ContainsKey("Skill_49")) {

            baseAttack		= baseAttack - ((baseAttack * float.Parse(csPlayerController.GetInstance().mPassiveMerge["Skill_49"])) / 100f);
           

            if (baseAttack < 0)
            {
                baseAttack = 0;
            }
        }
	
		if( baseAttack.ToString().Contains(".") == true){
			return new BigInteger( baseAttack.ToString().Split('.')[0], 10);
		}

        return new BigInteger( baseAttack.ToString(), 10);
	}

	void ShowDefaultAnimIdle()
	{
		// Only Seed and Ent loop the walk animation as their idle. Each finished cycle starts the
		// next, with no stop condition. Other types do nothing here.
		if( mMonsterInfo["att_type"] == "Seed" || mMonsterInfo["att_type"] == "Ent"){

			csCharacterRenderer charRenderer = this.gameObject.GetComponent<csCharacterRenderer> ();

			charRenderer.AnimWalk( (float _time) => {
				ShowDefaultAnimIdle();
			});
		}
	}

}
