/*
 * Drives a side-scrolling character through a Unity CharacterController. Each frame it builds a
 * per-second velocity in amountToMove and applies it with Move. Update runs one exclusive mode in
 * priority order: an active dash skill, then AI movement toward an object, a position or the next
 * map, and otherwise normal play with gravity, jumps, dashes, knockback and joystick steering.
 * Other components steer it by setting state between frames through SetMoveType, TryToJump,
 * SetAttackingState, KnockBack, the MoveTo methods and TargetToMove_Dash. Completion is reported
 * through the stored ArrivedTarget and KnockBackDone callbacks or
 * csNewCharacterController.DashSkillDone. Facing is expressed only by the sign of
 * Body.localScale.x.
 */
using UnityEngine;
using CymeDor;

public class csPlayerMove : MonoBehaviour
{

    public enum KnockBackDirection
    {
        KnockBackDirection_Left,
        KnockBackDirection_Right,

    }

    /// <summary>
    /// Downward acceleration in units per second squared, subtracted from amountToMove.y on each
    /// airborne frame, five times as fast during knockback.
    /// </summary>
    public float gravity = 20.0f;
    public float runSpeed = 1.0f;
    /// <summary>
    /// Rate in units per second per second at which IncrementTowards moves currentSpeed toward its
    /// target.
    /// </summary>
    public float acceleration = 12.0f;
    /// <summary>
    /// Vertical speed set directly when a jump starts, not a height in units; gravity then reduces
    /// it every airborne frame.
    /// </summary>
    public float jumpHeight = 12.0f;
    /// <summary>
    /// Jumps permitted before landing; totalJumps counts against it and is reset only on a grounded
    /// frame.
    /// </summary>
    public int jumpsAllowed = 1;

    /// <summary>
    /// Gates the keyboard jump branch in Update; Start sets it to false.
    /// </summary>
    private bool mIsEditor = false;


    private bool mIsPause;
    public void SetPause(bool _isPause)
    { mIsPause = _isPause; }
    public bool IsPause()
    { return mIsPause; }

    /// <summary>
    /// Reads the Below flag left by the last Move call, so it reflects the previous frame; returns
    /// false when no controller is assigned.
    /// </summary>
    public bool IsGround()
    {
        if (null == _characterController)
        { return false; }

        return ((_characterController.collisionFlags & CollisionFlags.Below) != 0);
    }

    public delegate void KnockBackDone();
    /// <summary>
    /// Set by KnockBack and called by Update once the knockback speed has decayed to exactly zero
    /// while grounded.
    /// </summary>
    KnockBackDone OnKnockBackDone;

    public enum TargetDirection
    {
        TargetDirection_Left,
        TargetDirection_Right,
    }

    public Transform Body;
    /// <summary>
    /// Signed horizontal speed in units per second, negative meaning left; airborne frames apply it
    /// at 1.3 times.
    /// </summary>
    public float currentSpeed;
    /// <summary>
    /// Velocity per second that is scaled by Time.deltaTime and passed to Move; y persists between
    /// frames, so gravity accumulates in it.
    /// </summary>
    private Vector3 amountToMove;
    private int totalJumps = 0;

    /// <summary>
    /// Latest joystick state; it decides the target speed, the dash direction and the facing when
    /// stopped.
    /// </summary>
    public csUIJoystickController.TryMoveState mCurrentType;
    public CharacterController _characterController;
    public csCharacterRenderer _characterRenderer;

    public bool mIsAttacking = false;
    public bool mIsKnockBack = false;
    /// <summary>
    /// Dash request raised by SetAttackingState and cleared on the next Update, whether the dash
    /// fired or knockback discarded it.
    /// </summary>
    public bool mIsDash = false;

    // Sprite Trail script
    public CymeDor.SpriteTrail mMotionEffectComponent;

    /// <summary>
    /// Pending jump request from TryToJump; it is cleared only when a jump actually happens, so a
    /// request made with no jumps left waits until landing resets totalJumps.
    /// </summary>
    public bool mIsJumping;
    public bool mIsMainChar;

    void Start()
    {
        mIsEditor = false;
    }

    void Update()
    {
        /*
         _characterController.collisionFlags 가능한 값

         None = 0,
         Sides = 1,
         Above = 2,
         Below = 4,
         */

        if ((_characterController.collisionFlags & CollisionFlags.Sides) != 0)
        {
            // A side collision zeroes horizontal speed and also ends an active dash skill early,
            // reporting the start position to csNewCharacterController just as normal arrival
            // does.
            currentSpeed = 0;

            // 2차 dash skill 
            if( true == mIsDashSkill )
            {
                mIsDashSkill = false;

                csNewCharacterController controller
                    = this.gameObject.GetComponent<csNewCharacterController>();
                if( controller != null )
                {
                    controller.DashSkillDone( mBeginDashSkillPos );
                }
            }
        }

        // While a dash skill runs, gravity, input and every other mode are skipped for the frame.
        if( true == mIsDashSkill )
        {
            mMotionEffectComponent.enabled = true;
            CharacterChargeDash();
            return;
        }

        if (AIMoveType.AIMoveType_FollowTarget == mCurrentMoveType
            && false == IsTargeting() )
        {
            mCurrentMoveType = AIMoveType.AIMoveType_Idle;

            // 타겟 도달에 대한 이벤트.
            if (null != OnArrivedTarget )
            {
                // A FollowTarget whose object is gone drops to Idle; a destroyed GameObject also
                // compares equal to null here. The listener is cleared before it is invoked, so it
                // fires once, and a new listener installed by the callback itself survives.
                ArrivedTarget tmpListener = OnArrivedTarget;
                OnArrivedTarget = null;
                tmpListener();
            }
        }
        
        // Grounded state from the previous Move, shared by every branch below.
        bool isGround = ((_characterController.collisionFlags & CollisionFlags.Below) != 0);


        // indicator 타겟 이동 모드.
        if (AIMoveType.AIMoveType_FollowTarget == mCurrentMoveType)
        {
            // 이펙트 처리. 
            mMotionEffectComponent.enabled = false;

            // AI modes move the character directly and return, so none of the gravity, jump, dash
            // or knockback logic below runs for them.
            MoveTowardsTargetObject();
            return;
        } // 목표지점 이동.
        else if (AIMoveType.AIMoveType_ToPosition == mCurrentMoveType)
        {
            // 이펙트 처리. 
            mMotionEffectComponent.enabled = false;

            MoveTowardsTargetObject();
            return;

        } // 다음 맵 이동.
        else if (AIMoveType.AIMoveType_NextMap == mCurrentMoveType)
        {
            mMotionEffectComponent.enabled = false;

            // NextMap has its own routine, which waits on the stage controller before it reports
            // arrival.
            MoveTowardsNextMap();
            return;
        }

        // 이펙트 처리. 
        mMotionEffectComponent.enabled = (isGround == false) ? true : false;

        // Gravity
        if (isGround)
        {
            // Attacking on the ground freezes horizontal speed each frame; airborne attacks keep
            // their momentum.
            if( true == mIsAttacking  )
            { currentSpeed = 0; }

            // A nonzero jump count on the ground means the character has just landed: the count is
            // reset, landing dust is shown and, in the tutorial, the move-jump step is reported to
            // the GameController object.
            if (totalJumps != 0)
            {
                totalJumps = 0;

                csNewCharacterController controller 
                    = this.gameObject.GetComponent<csNewCharacterController>();
                if (null != controller)
                {
                    controller.ShowDustEffect_Jump();

                    // 튜토리얼.
                    if (true == mIsTutoState)
                    {
                        GameObject gameController = GameObject.Find("GameController");
                        gameController.GetComponent<csTutorialPlayGame>().TutorialActionDone(csTutorialPlayGame.PlayGameTuto.PlayGameTuto_MoveJump);
                    }
                }
            }
        }
        else
        {
            // knockbak 상황과 일반 중력.
            if (mIsKnockBack)
            {
                // Knockback falls five times faster; for example with gravity 20 and a 0.02 s
                // frame, y drops by 2 instead of 0.4 per frame.
                amountToMove.y -= (gravity * Time.deltaTime*5.0f);
            }
            else
            {
                amountToMove.y -= gravity * Time.deltaTime;
            }
        }

        // user action.
        if ( mIsEditor && true == mIsMainChar )
        {
            // 점프.
            if ( Input.GetKeyDown(KeyCode.W) || Input.GetKeyDown(KeyCode.UpArrow))
            {
                // Keyboard jumps act on the key press itself and are not buffered the way
                // mIsJumping is.
                if (totalJumps < jumpsAllowed)
                {
                    totalJumps++;
                    amountToMove.y = jumpHeight;

                    csNewCharacterController controller 
                        = this.gameObject.GetComponent<csNewCharacterController>();
                    if (null != controller)
                    {
                        controller.ShowDustEffect_Jump();
                    }                 
                }
            }
        }
        else
        {
            if (true == mIsJumping)
            {
                // 점프.
                if( totalJumps < jumpsAllowed )
                {                
                    mIsJumping = false;
                    totalJumps++;
                    amountToMove.y = jumpHeight;

                    csNewCharacterController controller
                        = this.gameObject.GetComponent<csNewCharacterController>();
                    if (null != controller)
                    {
                        controller.ShowDustEffect_Jump();
                    }
                }
            }
        }


        // 좌우 이동.
        if (false == mIsKnockBack)
        {
            // A grounded dash sets speed to 10 in the joystick direction, or in the facing
            // direction when the joystick is idle. It decays one step here, and later frames
            // accelerate from it toward the joystick target speed.
            if (true == mIsDash && true == isGround)
            {
                if (csUIJoystickController.TryMoveState.TryMoveState_Left == mCurrentType)
                {
                    currentSpeed = -10;
                }
                else if (csUIJoystickController.TryMoveState.TryMoveState_Right == mCurrentType)
                {
                    currentSpeed = 10;
                }
                else
                {
                    if (Body.localScale.x > 0)
                    {
                        currentSpeed = 10;
                    }
                    else
                    {
                        currentSpeed = -10;
                    }
                }

                currentSpeed = IncrementTowards(currentSpeed, 0, acceleration);
                mIsDash = false;
            }
            else
            {
                float targetSpeed = GetTargetSpeed();
                currentSpeed = IncrementTowards(currentSpeed, targetSpeed, acceleration);
            }
            
        }
        else
        {
            // 넉백 된 몬스터가 캐릭터보다 좌표상으로 위에 있는 경우 넉백이
            // 계속 유지 되는 문제가 있어서 force 값을 감소시킴.
            currentSpeed = IncrementTowards(currentSpeed, 0, 18.0f);

            // 넉백을 알림.
            if (0 == currentSpeed)
            {
                // Knockback ends only when speed has snapped to exactly 0, which IncrementTowards
                // returns on overshoot, and the character is grounded. For example a knockback of
                // 20 decays at 18 per second and ends after about 1.1 s, or later if the character
                // is still airborne.
                if (true == isGround)
                {
                    mIsKnockBack = false;
                    if (null != OnKnockBackDone)
                    {
                        OnKnockBackDone();
                    }
                }

            }

            // Dash requests made during knockback are discarded.
            mIsDash = false;
        }

        // z 값 이동 제한.(강제)
        if (0 != this.transform.position.z)
        {
            // Sets a z velocity equal to minus the z offset; after deltaTime scaling only part of
            // the offset is removed each frame.
            amountToMove.z = -this.transform.position.z;
        }

        // Airborne frames move 1.3 times faster horizontally; for example speed 5 becomes 6.5.
        amountToMove.x = (false == isGround) ? currentSpeed * 1.3f : currentSpeed;

        // move direction control.
        if (0 == currentSpeed)
        {
            // 0 이면 일단 최근에 건 방향으로 전환 시킴.
            if (csUIJoystickController.TryMoveState.TryMoveState_Left == mCurrentType)
            {
                // When stopped, facing follows the last joystick direction, so the character can
                // turn in place; an idle joystick leaves facing unchanged.
                Body.localScale = new Vector2(-1, 1);
            }
            else if (csUIJoystickController.TryMoveState.TryMoveState_Right == mCurrentType)
            {
                Body.localScale = new Vector2(1, 1);
            }
        }
        else
        {
            // 넉백 당한다면 방향 바꾸지 않음. 조이스틱에 영향을 받게 됨.
            if (false == mIsKnockBack)
            {
                // Facing follows the sign of the applied x velocity while keeping the magnitude of
                // the scale; during knockback facing is left as it is.
                Vector2 tmpScale 
                    = new Vector2(Mathf.Sign(amountToMove.x) * Mathf.Abs(Body.localScale.x), Body.localScale.y);
                
                Body.localScale = tmpScale;
            }
        }

        if (mIsPause)
        {
            // A paused character only gets a fixed downward push of 2 units per frame, not scaled
            // by deltaTime, which keeps it pressed down and keeps the Below flag current.
            _characterController.Move(new Vector3(0.0f, -2.0f, 0.0f));
        }
        else
        {
            // Move
            Vector3 movePower = amountToMove * Time.deltaTime;
            _characterController.Move(movePower);
        }
    }

    /// <summary>
    /// Steps n toward target by a times deltaTime and returns target when the sign of the remaining
    /// gap flips. With n 10, target 0, a 12 and deltaTime 0.02, n becomes 9.76. From n 0.1 the step
    /// gives -0.14, the sign flips and exactly 0 is returned, which the knockback end check relies
    /// on.
    /// </summary>
    private float IncrementTowards(float n, float target, float a)
    {
        if (n == target)
        {
            return n;
        }
        else
        {
            float dir = Mathf.Sign(target - n);
            n += a * Time.deltaTime * dir;
            return (dir == Mathf.Sign(target - n)) ? n : target;
        }
    }

    public void SetAttackingState(bool _isAttacking, bool _isDash = false)
    {
        mIsAttacking = _isAttacking;

        // A dash is raised only when an attack starts with _isDash while the character is grounded
        // and no dash is already pending; the attack flag itself is always stored.
        if (_isAttacking && mIsDash == false)
        {
            if (_isDash)
            {
                bool isGround = ((_characterController.collisionFlags & CollisionFlags.Below) != 0);

                if (isGround != false)
                {
                    mIsDash = _isDash;
                }
            }
        }
    }

    public bool GetAttackingState()
    {
        return mIsAttacking;
    }

    public void SetMoveType(csUIJoystickController.TryMoveState _type)
    {
        mCurrentType = _type;
    }

    private float GetTargetSpeed()
    {
        float direction = 0.0f;

        // Joystick left or right gives -1 or +1 times the buffed run speed; any other state gives
        // 0, so the character decelerates to a stop.
        if (mCurrentType == csUIJoystickController.TryMoveState.TryMoveState_Left)
        {
            direction = -1.0f;
        }
        else if (mCurrentType == csUIJoystickController.TryMoveState.TryMoveState_Right)
        {
            direction = 1.0f;
        }

        float targetSpeed = direction * GetRunSpeed();

        return targetSpeed;
    }

    public void SettingMoveSpeed(float _speed)
    {
        runSpeed = _speed;
    }

    // 이속 증가 buff.
    public float GetRunSpeed()
    {
        float resultSpeed = runSpeed;

        // The Skill_06 buff value is a percentage added to runSpeed; for example runSpeed 5 with
        // value 20 gives 5 + 100 / 100 = 6.
        if (null != mCharacterBuff && true == mCharacterBuff.IsContainBuff("Skill_06"))
        {
            float buffValue = mCharacterBuff.GetBuffValue("Skill_06");
            resultSpeed += (resultSpeed * buffValue) / 100.0f;
        }

        return resultSpeed;
    }

    public void SettingCharMain(bool _isMain)
    {
        mIsMainChar = _isMain;
    }

    public void KnockBack( GameObject _attacker, KnockBackDone _listener, float _knockbackValue)
    {
        // Ignored during a dash skill. It is also ignored while a knockback is already running, in
        // which case the new listener is dropped and the first one remains.
        if (true == mIsDashSkill)
        {
            return;
        }

        // 이미 넉백중이면 패스. 그렇지 않으면 콤보형태와 비슷해짐.
        if (false == mIsKnockBack)
        {
            // 방향설정.
            if (_attacker.transform.position.x > this.transform.position.x)
            {
                // Pushes away from the attacker on x: an attacker to the right pushes left. A
                // value of 20 gives currentSpeed of 20 in that direction.
                currentSpeed = -_knockbackValue;
            }
            else
            {
                currentSpeed = _knockbackValue;
            }
            mIsKnockBack = true;

            // Upward speed is a quarter of the value; for example 20 gives 5.
            amountToMove.y = (_knockbackValue / 4.0f);

            // 공격중이면 캔슬.
            mIsAttacking = false;

            // callback function.
            OnKnockBackDone = _listener;
        }
    }


    /// <summary>
    /// Called when an AI move finishes; each MoveTo method replaces the stored listener.
    /// </summary>
    public delegate void ArrivedTarget();
    ArrivedTarget OnArrivedTarget;

    // 복사된 객체 섞이는 문제 때문에 변수를 들고있음.
    public enum AIMoveType { AIMoveType_Idle
                   , AIMoveType_Left
        , AIMoveType_Right
        , AIMoveType_FollowTarget
        , AIMoveType_ToPosition
        , AIMoveType_NextMap
    }

    // 있을때만 이동 하도록.
    public GameObject mTargetObject;
    /// <summary>
    /// Distance at which an AI move counts as arrived, measured in 3D from this transform to the
    /// target.
    /// </summary>
    public float mTargetDistanceOffset;
    public AIMoveType mCurrentMoveType;

    // 대시 스킬 처리.
    public bool mIsDashSkill;

    public bool mIsTutoState;


    /// <summary>
    /// Only sets the request flag; Update performs the jump once one is available.
    /// </summary>
    public void TryToJump()
    {
        if( false == mIsJumping )
        {
            mIsJumping = true;
        }
    }

    public csCharacterBUFF mCharacterBuff;

    public void MoveToPosition(Vector2 _position, float _offsetDistance = 3.0f, ArrivedTarget _listener = null)
    {
        // Starts ToPosition mode, which Update runs from the next frame; arrival is reported
        // through _listener.
        mTargetPOS = _position;
        OnArrivedTarget = _listener;
        mTargetDistanceOffset = _offsetDistance;
        mCurrentMoveType = AIMoveType.AIMoveType_ToPosition;
    }
    public void MoveToTargetObject(GameObject _target, float _offsetDistance = 3.0f, ArrivedTarget _listener = null)
    {
        mTargetObject = _target;
        OnArrivedTarget = _listener;
        mTargetDistanceOffset = _offsetDistance;
        mCurrentMoveType = AIMoveType.AIMoveType_FollowTarget;
    }

    public void MoveToNextMap(Vector2 _position, float _offsetDistance = 3.0f, ArrivedTarget _listener = null)
    {
        // Clearing joystick input makes GetTargetSpeed return 0 once the mode ends, so the
        // character stands still instead of resuming an old direction.
        mCurrentType = csUIJoystickController.TryMoveState.TryMoveState_Idle;

        // 바라보는 방향.
        this.Body.localScale = new Vector2(1.0f, 1.0f);

        mTargetPOS = _position;
        OnArrivedTarget = _listener;
        mTargetDistanceOffset = _offsetDistance;
        mCurrentMoveType = AIMoveType.AIMoveType_NextMap;
    }

    /// <summary>
    /// Start of the current dash skill, handed back through DashSkillDone whether the dash arrives
    /// or hits a wall.
    /// </summary>
    private Vector3 mBeginDashSkillPos = Vector2.zero;

    // 가상의 타겟 위치를 두고 그 위치로 이동.
    public Vector3 mTargetPOS = Vector2.zero;
    public float mSpeedForTarget = 10.0f;
    public void TargetToMove_Dash(Vector2 _position, float _moveSpeed = 1.0f)
    {
        // Starts a dash skill. From the next Update, CharacterChargeDash takes over all movement
        // until arrival or a side collision.
        mBeginDashSkillPos = this.transform.position;

        mTargetPOS = _position;
        mIsDashSkill = true;
        mSpeedForTarget = _moveSpeed;
    }

    private void CharacterChargeDash()
    {
        // Moves straight at mTargetPOS at 30 units per second on every axis, with no gravity,
        // until within 0.2 units; it then ends the dash skill and reports the start position. For
        // example a target 6 units away takes about 0.2 s.
        float speedValue = 30.0f;
        CharacterController myController = this.GetComponent<CharacterController>();

        Vector3 movePower = mTargetPOS - this.transform.position;

        if (movePower.magnitude > 0.2f)
        {
            movePower = movePower.normalized * speedValue;
            myController.Move(movePower * Time.deltaTime);
        }
        else
        {
            // 도달.
            mIsDashSkill = false;

            csNewCharacterController controller
                = this.gameObject.GetComponent<csNewCharacterController>();
            if (controller != null)
            {
                controller.DashSkillDone( mBeginDashSkillPos );
            }
        }
    }

    private void MoveTowardsTarget()
    {
        float speedValue = 30.0f;
        CharacterController myController = this.GetComponent<CharacterController>();

        Vector3 movePower = mTargetPOS - this.transform.position;

        if (movePower.magnitude > 0.2f)
        {
            movePower = movePower.normalized * speedValue;
            myController.Move(movePower * Time.deltaTime);
        }
        else
        {
            // 도달.
            mIsDashSkill = false;

            csNewCharacterController controller
                = this.gameObject.GetComponent<csNewCharacterController>();
            if (controller != null)
            {
                controller.DashSkillDone(mBeginDashSkillPos);
            }
        }
    }

    private void MoveTowardsTargetObject()
    {
        // Speed and direction depend on the mode: FollowTarget chases the object at run speed, and
        // ToPosition walks to mTargetPOS at a third of run speed. Within the offset the mode
        // switches to Idle and the listener is invoked without being cleared.
        float speedValue = 0.0f;

        Vector3 movePower = Vector3.zero;

        // 타겟 필요.
        if (AIMoveType.AIMoveType_FollowTarget == mCurrentMoveType)
        {
            if (null == mTargetObject)
            {
                // Target lost between frames: the move stops and arrival is reported anyway.
                mCurrentMoveType = AIMoveType.AIMoveType_Idle;
                if (null != OnArrivedTarget)
                {
                    OnArrivedTarget();
                }

                return;
            }

            speedValue = GetRunSpeed();
            movePower = mTargetObject.transform.position - this.transform.position;
        }
        else if (AIMoveType.AIMoveType_ToPosition == mCurrentMoveType)
        {
            // For example run speed 6 gives 2 units per second.
            speedValue = GetRunSpeed() / 3.0f;
            movePower = mTargetPOS - this.transform.position;
        }
        else if (AIMoveType.AIMoveType_NextMap == mCurrentMoveType)
        {
            speedValue = GetRunSpeed()*5.0f;
            movePower =  mTargetPOS - this.transform.position;

            this.Body.localScale = new Vector2(1.0f, 1.0f);
        }
        else
        {
            return;
        }

        CharacterController myController = this.GetComponent<CharacterController>();

        // With offset 3, a target 5 units away is approached, while one 2.5 units away counts as
        // arrived at once.
        if (movePower.magnitude > mTargetDistanceOffset)
        {
            movePower = movePower.normalized * speedValue;

            // While airborne, the vertical part of the direction is replaced by a fall of 5 units
            // per second; on the ground the character faces its direction of travel.
            bool isGround = ((_characterController.collisionFlags & CollisionFlags.Below) != 0);

            if ( false == isGround )
            {
                // 공중에서 그냥 이동하면 이상함. 강제로 떨어트림.
                movePower.y = -5.0f;
            }
            // 이동 방향에 따라 x -1, 1 처리
            else if (AIMoveType.AIMoveType_NextMap == mCurrentMoveType)
            {
                this.Body.localScale = Vector2.one;
            }
            else
            {
                // Facing is set to a unit scale by the sign of x, discarding any other scale
                // magnitude.
                Vector2 tmpScale = new Vector2((movePower.x < 0.0f) ? -1.0f : 1.0f, 1.0f);

                this.Body.localScale = tmpScale;
            }

            // 목적지로 이동.
            myController.Move(movePower * Time.deltaTime);
        }
        else
        {
            // 타겟에 근접한 타입에 도달 처리. 
            if (AIMoveType.AIMoveType_FollowTarget == mCurrentMoveType
                || AIMoveType.AIMoveType_ToPosition == mCurrentMoveType
                )
            {

                mCurrentMoveType = AIMoveType.AIMoveType_Idle;
                if (null != OnArrivedTarget)
                {
                    OnArrivedTarget();
                }
            }

            else if( AIMoveType.AIMoveType_NextMap == mCurrentMoveType )
            {
                mCurrentMoveType = AIMoveType.AIMoveType_Idle;

                this.Body.localScale = Vector2.one;

                if (null != OnArrivedTarget)
                {
                    OnArrivedTarget();
                }
            }
        }
    }

    private void MoveTowardsNextMap()
    {        
        // Moves toward mTargetPOS at five times run speed and always faces right. Arrival within
        // the offset ends the mode only once the stage controller's mIsMovingNextMap is false;
        // until then the character stays in NextMap mode without moving and rechecks every frame.
        float speedValue = 0.0f;

        Vector3 movePower = Vector3.zero;

        speedValue = GetRunSpeed()*5.0f;
        movePower = mTargetPOS - this.transform.position;

        CharacterController myController = this.GetComponent<CharacterController>();


        // 바라보는 방향.
        this.Body.localScale = Vector2.one;

        if (movePower.magnitude > mTargetDistanceOffset)
        {
            movePower = movePower.normalized * speedValue;

            bool isGround = ((_characterController.collisionFlags & CollisionFlags.Below) != 0);

            if (false == isGround)
            {
                // 공중에서 그냥 이동하면 이상함. 강제로 떨어트림.
                movePower.y = -5.0f;
            }                

            // 목적지로 이동.
            myController.Move(movePower * Time.deltaTime);
        }
        else
        {
            // 타겟에 근접한 타입에 도달 처리. 
            if (AIMoveType.AIMoveType_NextMap == mCurrentMoveType
                && csStageController.GetInstance().mIsMovingNextMap == false         )
            {
                mCurrentMoveType = AIMoveType.AIMoveType_Idle;
                if (null != OnArrivedTarget)
                {
                    OnArrivedTarget();
                }
            }
        }
    }

    public bool IsDashSkill()
    {
        return mIsDashSkill;
    }


    public bool IsTargeting()
    {
        // True while a target object is assigned; arrival does not clear mTargetObject, so this
        // stays true after a follow completes until the object is destroyed or replaced.
        if( null != mTargetObject )
        {
            return true;
        }

        return false;
    }

    public AIMoveType GetCurrentState()
    {
        return mCurrentMoveType;
    }

    public void CancelFallowTarget()
    {
        // Drops any AI mode to Idle without invoking the stored arrival listener.
        mCurrentMoveType = AIMoveType.AIMoveType_Idle;
    }
}
