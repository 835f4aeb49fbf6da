/*
 * Moves a character through a Unity CharacterController. Each frame, Update turns a move mode
 * (idle, left, right, follow an object, go to a point, go to the next map) into a horizontal speed
 * that eases toward its goal, and adds its own gravity. Once the distance falls under the offset,
 * follow, point and next-map moves stop and fire a one-shot arrival callback. A knockback
 * overrides normal steering until the speed decays to zero on the ground, and then fires its own
 * callback. Callers switch modes through the public Move, Attack and KnockBack methods.
 */
using UnityEngine;

public class csCharacterMove : MonoBehaviour
{
    public enum TargetDirection
    {
        TargetDirection_Left,
        TargetDirection_Right
    }

    public enum KnockBackDirection
    {
        KnockBackDirection_Left,
        KnockBackDirection_Right
    }
    public enum MoveType
    {
        MoveType_Idle,
        MoveType_Left,
        MoveType_Right,
        MoveType_FollowTarget,
        MoveType_ToPosition,
        MoveType_NextMap,
    }

    private bool mIsEditor              = false;
    private ArrivedTarget OnArrivedTarget;
    private KnockBackDone OnKnockBackDone;

    public Transform Body;
    private float currentSpeed;
    private Vector3 amountToMove;
    private int totalJumps;

    public float gravity                = 20.0f;
    public float runSpeed               = 1.0f;
    public float acceleration           = 30.0f;
    public float jumpHeight             = 12.0f;
    public MoveType mCurrentType        = MoveType.MoveType_Idle;

    /// <summary>
    /// Fetched in Start; Update uses it without a null check, so the component must be on the same
    /// object.
    /// </summary>
    private CharacterController _characterController;

    private bool mIsAttacking           = false;
    private bool mIsKnockBack           = false;
    private bool mIsDash                = false;
    private bool mIsMain                = false;

    public GameObject mTargetObject;
    public float mTargetDistanceOffset = 0.0f;
    public Vector2 mTargetPOS           = Vector2.zero;

    // Use this for initialization
    void Start()
    {
        mIsEditor = false;
        _characterController = GetComponent<CharacterController>();
    }

    // Update is called once per frame
    void Update()
    {
        // Running into a wall sideways cancels horizontal speed.
        if ((_characterController.collisionFlags & CollisionFlags.Sides) != 0)
        {
            currentSpeed = 0;
        }

        if (mIsAttacking)
        {
            currentSpeed = 0;
        }
        else if( mTargetDistanceOffset > GetDistanceTarget() && mIsKnockBack == false)
        {
            currentSpeed = 0;

            if (mCurrentType == MoveType.MoveType_FollowTarget)
            {
                mCurrentType = MoveType.MoveType_Idle;

                if (OnArrivedTarget != null)
                {
                    // The listener is cleared before it runs, so the callback can register a new
                    // one, for example by starting another move, without it being wiped.
                    ArrivedTarget tempTargetDele = OnArrivedTarget;
                    OnArrivedTarget = null;
                    tempTargetDele();
                }
            }
            else if(mCurrentType == MoveType.MoveType_ToPosition)
            {
                mCurrentType = MoveType.MoveType_Idle;

                if (OnArrivedTarget != null)
                {
                    ArrivedTarget tempTargetDele = OnArrivedTarget;
                    OnArrivedTarget = null;
                    tempTargetDele();
                }
            }
            else if (mCurrentType == MoveType.MoveType_NextMap)
            {
                mCurrentType = MoveType.MoveType_Idle;

                if (OnArrivedTarget != null)
                {
                    ArrivedTarget tempTargetDele = OnArrivedTarget;
                    OnArrivedTarget = null;
                    tempTargetDele();
                }
            }
        }

        if(mCurrentType == MoveType.MoveType_FollowTarget)
        {
            // A destroyed target compares equal to null under Unity's equality, so losing the
            // target ends the follow and still fires the arrival callback.
            if (IsTargeting() == false)
            {
                mCurrentType = MoveType.MoveType_Idle;

                if (OnArrivedTarget != null)
                {
                    ArrivedTarget tempTargetDele = OnArrivedTarget;
                    OnArrivedTarget = null;
                    tempTargetDele();
                }
            }
        }

        bool isG = (_characterController.collisionFlags & CollisionFlags.Below) != 0;

        if (isG && amountToMove.y <= 0)
        {
            // While grounded and not rising, a small constant downward push keeps the controller
            // touching the floor, so the Below flag stays set.
            amountToMove.y = -1;
        }
        else
        {
                if (mIsKnockBack)
                {
                // Gravity is five times stronger during knockback, so the pushed character lands
                // quickly.
                amountToMove.y -= gravity * Time.deltaTime * 5;
                }
                else
                {
                amountToMove.y -= gravity * Time.deltaTime;
                }
        }

        if (mIsKnockBack == false)
        {
            // A dash only starts on the ground. It sets the speed to 10 and applies one easing
            // step toward 0 in the same frame; with acceleration 30 and a delta of 0.02 that gives
            // 9.4. The flag is then cleared, and later frames ease back to the mode's normal
            // speed.
            if (mIsDash && isG != false)
            {
                currentSpeed = 10;
                currentSpeed = IncrementTowards(currentSpeed, 0, acceleration);
                mIsDash = false;
            }
            else if (mCurrentType == MoveType.MoveType_Idle)
            {
                currentSpeed = 0;
            }
            else if (mCurrentType == MoveType.MoveType_ToPosition)
            {
                // Moving to a point runs at half speed and moving to the next map at triple speed;
                // other modes use the plain speed from GetTargetSpeed.
                float speed = GetTargetSpeed() / 2;
                currentSpeed = IncrementTowards(currentSpeed, speed, acceleration);
            }
            else if (mCurrentType == MoveType.MoveType_NextMap)
            {
                float speed = GetTargetSpeed() * 3;
                currentSpeed = IncrementTowards(currentSpeed, speed, acceleration);
            }
            else
            {
                // Left and right modes land here but GetTargetSpeed returns 0 for them, so they
                // only turn the body.
                float speed = GetTargetSpeed();
                currentSpeed = IncrementTowards(currentSpeed, speed, acceleration);
            }
        }
        else
        {
            // Knockback speed decays at 200 per second, so an initial 20 stops after about 0.1
            // seconds.
            currentSpeed = IncrementTowards(currentSpeed, 0, 200);

            if (currentSpeed == 0)
            {
                // Knockback ends only once the speed is zero and the character is on the ground,
                // so an airborne character stays in knockback until it lands.
                if (isG)
                {
                    mIsKnockBack = false;

                    mCurrentType = MoveType.MoveType_Idle;

                    if (OnKnockBackDone != null)
                    {
                        OnKnockBackDone();
                    }
                }
            }

            mIsDash = false;
        }

        // z 축이 0이 아니면 0으로...
        if (transform.position.z != 0.0f)
        {
            // A z velocity opposite the current offset pulls the character back toward the z = 0
            // plane.
            amountToMove.z = - ( transform.position.z);
        }

        amountToMove.x = currentSpeed;

        if (currentSpeed == 0)
        {
            // At a standstill, facing comes from the left or right mode: a negative x scale faces
            // left.
            if (mCurrentType == MoveType.MoveType_Left)
            {
                Body.localScale = new Vector2(-1, 1);
            }
            else if (mCurrentType == MoveType.MoveType_Right)
            {
                Body.localScale = new Vector2(1, 1);
            }
        }
        else if (!mIsKnockBack)
        {
            // While moving, the x scale takes the sign of the movement and keeps its magnitude.
            // Facing is left alone during knockback, so the character stays turned toward its
            // attacker while being pushed.
            Vector2 newScale = new Vector2(Mathf.Sign(amountToMove.x) * Mathf.Abs(Body.localScale.x), Body.transform.localScale.y);
            Body.transform.localScale = newScale;
        }

        if(mCurrentType == MoveType.MoveType_NextMap)
        {
            // The next-map move always faces right, whatever its direction.
            Body.localScale = Vector2.one;
        }

        // amountToMove holds velocities; multiplying by the frame delta turns them into this
        // frame's displacement.
        _characterController.Move(amountToMove * Time.deltaTime);

    }


    /// <summary>
    /// Moves n toward target by a per second, and snaps to target instead of overshooting. For
    /// example, n 0, target 1, a 30, delta 0.02: the first call gives 0.6; the next reaches 1.2,
    /// the sign of target minus n flips, and 1 is returned.
    /// </summary>
    private float IncrementTowards(float n, float target, float a)
    {
        if (n == target)
        {
            return n;
        }
        else
        {
            float dir = Mathf.Sign(target - n);			// must n be increased or decreased to get closer to target
            n += a * Time.deltaTime * dir;

            return (dir == Mathf.Sign(target - n)) ? n : target;	// if n has now passed target then return target, otherwise return n
        }
    }

    // 공격중 매법사에 움직임 제어.
    public void SetAttackingState(bool _isAttacking, bool _isDash = false)
    {
        // Entering an attack drops any move mode to idle. A dash request is only latched while
        // attacking and when no dash is already pending.
        mIsAttacking = _isAttacking;

        if(mIsAttacking)
        {
            mCurrentType = MoveType.MoveType_Idle;
        }

        if (_isAttacking && mIsDash == false)
        {
            if (_isDash)
            {
                mIsDash = _isDash;
            }
        }
    }

    public bool GetAttackingState()
    {
        return mIsAttacking;
    }

    public void SetMoveType(MoveType _type)
    {
        mCurrentType = _type;
    }

    /// <summary>
    /// Returns plus or minus runSpeed by the sign of the x gap to the goal; a gap of exactly zero
    /// counts as moving left. Left, right and idle all give 0.
    /// </summary>
    private float GetTargetSpeed()
    {
        if (mCurrentType == MoveType.MoveType_Idle)
        {
            return 0.0f;
        }
        else if (mCurrentType == MoveType.MoveType_ToPosition)
        {
            float subPos = mTargetPOS.x - gameObject.transform.position.x;

            if (subPos > 0)
            {
                return runSpeed;
            }
            else
            {
                return runSpeed * -1;
            }
        }
        else if (mCurrentType == MoveType.MoveType_FollowTarget)
        {
            if (mTargetObject != null)
            {
                float subPos;

                subPos = (mTargetObject.transform.position.x - gameObject.transform.position.x);

                if (subPos > 0)
                {
                    return runSpeed;
                }
                else
                {
                    return runSpeed * -1;
                }
            }
            else
            {
                return 0.0f;
            }
        }
        else if (mCurrentType == MoveType.MoveType_NextMap)
        {
            float subPos = mTargetPOS.x - gameObject.transform.position.x;

            if (subPos > 0)
            {
                return runSpeed;
            }
            else
            {
                return runSpeed * -1;
            }
        }

        return 0.0f;
    }

    public TargetDirection GetMonsterSightDirection()
    {
        // Every mode except left reports a right-facing sight direction.
        if (mCurrentType == MoveType.MoveType_Left)
        {
            return TargetDirection.TargetDirection_Left;
        }

        return TargetDirection.TargetDirection_Right;
    }

    public delegate void KnockBackDone();
    public void KnockBack(GameObject _attacker, KnockBackDone _listener, float _knockbackValue = 20.0f)
    {
        // A knockback that is already running ignores new ones, including their listeners.
        if (mIsKnockBack == false)
        {
            // The push is away from the attacker along x; an attacker at the same x pushes to the
            // right.
            if (_attacker.transform.position.x > transform.position.x)
            {
                currentSpeed = _knockbackValue * -1;
            }
            else
            {
                currentSpeed = _knockbackValue;
            }

            mIsKnockBack = true;
            // Upward launch of a quarter of the knockback value, so the default 20 gives 5.
            amountToMove.y = (_knockbackValue / 4);
            mIsAttacking = false;

            OnKnockBackDone = _listener;
        }
    }


    public delegate void ArrivedTarget();
    public void MoveToTargetObject(GameObject _target, float _offsetDistance = 3.0f, ArrivedTarget _listener = null)
    {
        mTargetObject = _target;
        // Any listener still pending from an earlier move is replaced without being called.
        OnArrivedTarget = _listener;

        mTargetDistanceOffset = _offsetDistance;
        mCurrentType = MoveType.MoveType_FollowTarget;
    }

    public void MoveToPosition(Vector2 _pos, float _offsetDistance = 2.0f, ArrivedTarget _listener = null)
    {
        Debug.Log("mTargetPOS  " + _pos);
        mTargetPOS = _pos;
        OnArrivedTarget = _listener;

        mTargetDistanceOffset = _offsetDistance;
        mCurrentType = MoveType.MoveType_ToPosition;
    }

    public void MoveToNextMap(Vector2 _pos, float _offsetDistance = 2.0f, ArrivedTarget _listener = null)
    {
        Debug.Log("mTargetPOS  " + _pos);
        mTargetPOS = _pos;
        OnArrivedTarget = _listener;

        mTargetDistanceOffset = _offsetDistance;
        mCurrentType = MoveType.MoveType_NextMap;
    }

    public bool IsTargeting()
    {
        if(mTargetObject != null)
        {
            return true;
        }

        return false;
    }

    private float GetDistanceTarget()
    {
        if (mCurrentType == MoveType.MoveType_ToPosition || mCurrentType == MoveType.MoveType_NextMap)
        {
            // Vector2.Distance takes the positions as Vector2, so depth is ignored and only x and
            // y count.
            float distance = Vector2.Distance(transform.position, mTargetPOS);
            return distance;
        }
        else if (mCurrentType == MoveType.MoveType_FollowTarget)
        {
            if (mTargetObject != null)
            {
                float distance = Vector2.Distance(transform.position, mTargetObject.transform.position);
                return distance;
            }
            else
            {
                // -1 marks that there is no distance to measure.
                return -1.0f;
            }
        }
        else
        {
            return -1.0f;
        }
    }

    public void SettingMoveSpeed(float _speed)
    {
        runSpeed = _speed;
    }

    public MoveType GetCurrentState()
    {
        return mCurrentType;
    }

    public bool IsGround()
    {
        // Before Start has fetched the controller, this reports not grounded instead of throwing.
        if (_characterController == null)
        {
            return false;
        }
        return ((_characterController.collisionFlags & CollisionFlags.Below) != 0);
    }
}
