/*
 * Player control panel that turns left/right button presses, attack presses and the auto toggle
 * into delegate calls for the character code. Presses go through a small state machine that
 * remembers the held direction, and OnChangeMoveState fires only when the resulting move state
 * actually changes. Pressing the same direction twice within 0.5 seconds fires
 * OnJumpActionDelegate. Attack release is gated by a cooldown coroutine that also fills
 * mAttackCoolProgress. Auto mode is read from stored "Y"/"N" strings in csPlayerSecure and pushed
 * to the main member controller. OnEnable subscribes to the game controller's retry-mode event so
 * that changes there re-apply ChangeAutoTryMode.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class csUIJoystickController : csUIPlayerControlBase
{
    /// <summary>
    /// Last raw press or release seen; only NONE, LEFT_DOWN and RIGHT_DOWN are stored by
    /// CheckJoystickState.
    /// </summary>
    public enum JoysticState
    {
        JoysticState_NONE,
        JoysticState_LEFT_UP,
        JoysticState_LEFT_DOWN,
        JoysticState_RIGHT_UP,
        JoysticState_RIGHT_DOWN,
    }

    /// <summary>
    /// Move intent sent to listeners; derived from the joystick state.
    /// </summary>
    public enum TryMoveState
    {
        TryMoveState_Idle,
        TryMoveState_Left,
        TryMoveState_Right,
    }

    public enum AttackBTNState
    {
        AttackBTNState_Down,
        AttackBTNState_Up,
    }

    public delegate void ChangeMoveState(TryMoveState _state);

    public delegate void AttackActionDelegate(AttackBTNState _state);

    public delegate void JumpActionDelegate();

    /// <summary>
    /// Receives the new move state only when it differs from the previous one.
    /// </summary>
    public ChangeMoveState OnChangeMoveState;

    public AttackActionDelegate OnAttackActionDelegate;

    public JumpActionDelegate OnJumpActionDelegate;
    public JoysticState mRecentJoysticState = JoysticState.JoysticState_NONE;
    public TryMoveState mCurrentMoveState = TryMoveState.TryMoveState_Idle;

    public Button mButtonLeft;
    public Button mButtonRight;

    public GameObject mButtonLeftOn;
    public GameObject mButtonRightOn;

    public Image mAttackIcon;

    public Image mAttackCoolProgress;

    //auto play세팅을 위한 영역


    public GameObject mAutoStateObject;

    public GameObject mSpeedStateBase;

    public Text mSpeedStateText;

    public GameObject mRetryModeEffectObject;

    /// <summary>
    /// Start sets this to false. Keyboard input in Update runs only while it is true, and while it
    /// is true the on-screen buttons only toggle their highlight.
    /// </summary>
    private bool mIsEditor = false;

    /// <summary>
    /// Seconds left before the next attack release is accepted; it counts down inside
    /// AttCoolTimeAction.
    /// </summary>
    public float mCurrentAttackCoolTime;
    /// <summary>
    /// Full cooldown length, used as the denominator of the progress fill and set in
    /// SettingHeroKey.
    /// </summary>
    public float mAttackCoolTime;
    bool mEnableState = true;

    // Use this for initialization
    void Start()
    {
        mIsEditor = false;

        // Applies the stored auto settings once the object starts.
        ChangeAutoTryMode();
    }

    private void OnEnable()
    {
        // Lets a retry-mode change elsewhere re-run ChangeAutoTryMode on this panel.
        csPlayGameController.GetGameController().OnChangeAutoRetryMode += ChangeAutoTryMode;
    }

    void OnDisable()
    {

    }

    #region 조이스틱 이벤트
    void Update()
    {
        if (mIsEditor)
        {
            // Keyboard input is checked as an else-if chain, so at most one key event is handled
            // per frame.
            if (Input.GetKeyDown(KeyCode.A) || Input.GetKeyDown(KeyCode.LeftArrow))
            {
                CheckJoystickState(JoysticState.JoysticState_LEFT_DOWN);
            }
            else if (Input.GetKeyUp(KeyCode.A) || Input.GetKeyUp(KeyCode.LeftArrow))
            {
                CheckJoystickState(JoysticState.JoysticState_LEFT_UP);
            }
            else if (Input.GetKeyDown(KeyCode.D) || Input.GetKeyDown(KeyCode.RightArrow))
            {
                CheckJoystickState(JoysticState.JoysticState_RIGHT_DOWN);
            }
            else if (Input.GetKeyUp(KeyCode.D) || Input.GetKeyUp(KeyCode.RightArrow))
            {
                CheckJoystickState(JoysticState.JoysticState_RIGHT_UP);
            }
            else if (Input.GetKeyDown(KeyCode.Space))
            {
                ButtonActionAttackDown();
            }
            else if (Input.GetKeyUp(KeyCode.Space))
            {
                ButtonActionAttackUp();
            }
        }
    }



    public void ButtonActionLeftDown()
    {
        // Presses are ignored while disabled. The up handlers have no such check, so a release
        // still clears the highlight and the state.
        if (!mEnableState)
        {
            return;
        }

        mButtonLeftOn.SetActive(true);

        if (mIsEditor)
        {
            return;
        }

        // Updates the move state first, then checks for a double tap on the same button.
        CheckJoystickState(JoysticState.JoysticState_LEFT_DOWN);

        TryToJump_Left();
    }

    public void ButtonActionLeftUp()
    {
        mButtonLeftOn.SetActive(false);

        if (mIsEditor)
        {
            return;
        }

        CheckJoystickState(JoysticState.JoysticState_LEFT_UP);
    }

    // Drag가 끝날 때 호출됨    
    public void ButtonActionDragLeft()
    {
        Debug.Log("ButtonActionDragLeft");
    }

    public void ButtonActionRightDown()
    {
        if (!mEnableState)
        {
            return;
        }

        mButtonRightOn.SetActive(true);

        if (mIsEditor)
        {
            return;
        }

        CheckJoystickState(JoysticState.JoysticState_RIGHT_DOWN);

        TryToJump_Right();
    }

    public void ButtonActionRightUp()
    {
        mButtonRightOn.SetActive(false);

        if (mIsEditor)
        {
            return;
        }

        CheckJoystickState(JoysticState.JoysticState_RIGHT_UP);
    }

    /// <summary>
    /// Tracks which direction is held and switches to the other direction when it is pressed, so
    /// the latest direction pressed wins. Releasing a direction that is not currently held does
    /// nothing: holding left, pressing right, then releasing left leaves RIGHT_DOWN and a Right
    /// move state.
    /// </summary>
    private void CheckJoystickState(JoysticState _state)
    {
        if (mRecentJoysticState == JoysticState.JoysticState_NONE)
        {
            if (_state == JoysticState.JoysticState_LEFT_DOWN)
            {
                mRecentJoysticState = JoysticState.JoysticState_LEFT_DOWN;
                CheckMoveState(TryMoveState.TryMoveState_Left);
            }
            else if (_state == JoysticState.JoysticState_RIGHT_DOWN)
            {
                mRecentJoysticState = JoysticState.JoysticState_RIGHT_DOWN;
                CheckMoveState(TryMoveState.TryMoveState_Right);
            }
        }
        else if (mRecentJoysticState == JoysticState.JoysticState_LEFT_DOWN)
        {
            if (_state == JoysticState.JoysticState_LEFT_UP)
            {
                mRecentJoysticState = JoysticState.JoysticState_NONE;
                CheckMoveState(TryMoveState.TryMoveState_Idle);
            }
            else if (_state == JoysticState.JoysticState_RIGHT_DOWN)
            {
                mRecentJoysticState = JoysticState.JoysticState_RIGHT_DOWN;
                CheckMoveState(TryMoveState.TryMoveState_Right);
            }
        }
        else if (mRecentJoysticState == JoysticState.JoysticState_RIGHT_DOWN)
        {
            if (_state == JoysticState.JoysticState_RIGHT_UP)
            {
                mRecentJoysticState = JoysticState.JoysticState_NONE;
                CheckMoveState(TryMoveState.TryMoveState_Idle);
            }
            else if (_state == JoysticState.JoysticState_LEFT_DOWN)
            {
                mRecentJoysticState = JoysticState.JoysticState_LEFT_DOWN;
                CheckMoveState(TryMoveState.TryMoveState_Left);
            }
        }
        else
        {
            // Covers any other stored value, for example an UP state assigned from outside, by
            // dropping back to idle.
            mRecentJoysticState = JoysticState.JoysticState_NONE;
            CheckMoveState(TryMoveState.TryMoveState_Idle);
        }
    }

    private void CheckMoveState(TryMoveState _moveState)
    {
        // Repeated calls with the same state do not re-notify listeners.
        if (mCurrentMoveState != _moveState)
        {
            mCurrentMoveState = _moveState;

            if (OnChangeMoveState != null)
            {
                OnChangeMoveState(mCurrentMoveState);
            }
        }
    }

    public TryMoveState GetCurrentMoveState()
    {
        return mCurrentMoveState;
    }

    /// <summary>
    /// A press is forwarded immediately. Only the release is subject to the cooldown.
    /// </summary>
    public void ButtonActionAttackDown()
    {
        if (OnAttackActionDelegate != null)
        {
            OnAttackActionDelegate(AttackBTNState.AttackBTNState_Down);
        }
    }

    public void ButtonActionAttackUp()
    {
        // Releases during the cooldown are dropped.
        if (mCurrentAttackCoolTime > 0f)
        {
            return;
        }


        if (OnAttackActionDelegate != null)
        {
            OnAttackActionDelegate(AttackBTNState.AttackBTNState_Up);
        }

        // A new cooldown starts from the main member's attack delay after each accepted release.
        StartAttCoolTimeAction(csPlayerController.GetInstance().mMainMemeberController.GetAttackDelay());

    }






    public void StartAttCoolTimeAction(float _coolTime)
    {
        StartCoroutine(AttCoolTimeAction(_coolTime));
    }

    /// <summary>
    /// Counts the remaining time down by frame time and fills the bar as 1 minus remaining over
    /// full. For example, a 1 s cooldown after 0.25 s leaves 0.75, so the fill is 0.25. On the last
    /// frame the remaining time goes negative, the ratio clamps to 0, and the bar ends full.
    /// </summary>
    IEnumerator AttCoolTimeAction(float _coolTime)
    {
        mCurrentAttackCoolTime = _coolTime;

        while (mCurrentAttackCoolTime > 0)
        {
            mCurrentAttackCoolTime -= Time.deltaTime;

            float fillValue = mCurrentAttackCoolTime / mAttackCoolTime;

            if (fillValue < 0f)
            {
                fillValue = 0f;
            }

            if (fillValue > 1f)
            {
                fillValue = 1f;
            }

            this.mAttackCoolProgress.fillAmount = 1f - fillValue;

            yield return new WaitForEndOfFrame();
        }
    }
    #endregion

    #region 오토설정이벤트
    /// <summary>
    /// When "Normal_Auto_Battle" is "Y", auto play and the retry effect are forced on. Otherwise
    /// the "Character_Auto_Mode" flag decides, and the retry effect stays hidden. Both paths
    /// refresh the speed text with an "x" suffix.
    /// </summary>
    public void ChangeAutoTryMode()
    {
        string normalAutoState = csPlayerSecure.GetInstance().GetString("Normal_Auto_Battle");

        if (normalAutoState == "Y")
        {
            mAutoStateObject.SetActive(true);

            mSpeedStateBase.SetActive(true);

            mRetryModeEffectObject.SetActive(true);

            mSpeedStateText.text = csLabManager.GetAutoSpd().ToString() + "x";

            AutoModeSetting(true);
        }
        else
        {
            string autoState = csPlayerSecure.GetInstance().GetString("Character_Auto_Mode");
            bool isAuto = autoState == "Y" ? true : false;

            AutoModeSetting(isAuto);

            mAutoStateObject.SetActive(isAuto);

            mSpeedStateText.text = csLabManager.GetAutoSpd().ToString() + "x";

            mSpeedStateBase.SetActive(isAuto);
            mRetryModeEffectObject.SetActive(false);
        }

        // Buffs are refreshed last, after the auto state has been pushed to the character.
        csPlayGameController.GetGameController().RefreshBuffState();
    }


    public void ButtonActionAuto()
    {
        if (!mEnableState)
        {
            return;
        }

        Debug.Log("ButtonActoinAuto");

        // Toggling is blocked while the tutorial reports its default state.
        if (csTutorialManager.CheckTutorialState() == csTutorialManager.EnableTutoralState.EnableTutoralState_Default)
        {
            return;
        }

        string normalAutoState = csPlayerSecure.GetInstance().GetString("Normal_Auto_Battle");

        // While normal auto battle is on, the character flag cannot be toggled; a notice is shown
        // instead.
        if (normalAutoState == "Y")
        {
            csPlayGameController.GetGameController().mPopupController.ShowSystemPopup(LO.UILabelString("Text1749"));
        }
        else
        {
            string autoState = csPlayerSecure.GetInstance().GetString("Character_Auto_Mode");
            // Any stored value other than "Y", including an empty one, is treated as off and
            // becomes "Y".
            autoState = autoState == "Y" ? "N" : "Y";

            csPlayerSecure.GetInstance().SetString("Character_Auto_Mode", autoState);

            ChangeAutoTryMode();
        }
    }


    public void AutoModeSetting(bool _isAuto)
    {
        // Turning auto on releases any held direction, so the state machine returns to idle and
        // listeners receive an Idle move state.
        if (_isAuto)
        {
            if (mButtonLeftOn.activeSelf)
            {
                mButtonLeftOn.SetActive(false);
                CheckJoystickState(JoysticState.JoysticState_LEFT_UP);
            }

            if (mButtonRightOn.activeSelf)
            {
                mButtonRightOn.SetActive(false);
                CheckJoystickState(JoysticState.JoysticState_RIGHT_UP);
            }
        }

        // Skipped when there is no main member yet.
        if (csPlayerController.GetInstance().mMainMemeberController != null)
        {
            csPlayerController.GetInstance().mMainMemeberController.SwitchingAUTO(_isAuto);
        }
    }
    #endregion

    #region 점프이벤트

    /// <summary>
    /// Double-tap detection. A press starts a 0.5 s Invoke timer, and a second press of the same
    /// side while that timer is pending fires the jump. For example, presses at 0 s and 0.3 s jump;
    /// a second press at 0.6 s just starts a new timer.
    /// </summary>
    public void TryToJump_Left()
    {
        if(csPlayerController.GetInstance().mMainMemeberController.IsCharAUTO())
        {
            return;
        }

        // Pressing the other side cancels its pending timer, so a left tap followed by a right tap
        // does not count as a double tap.
        CancelInvoke("WaitJumpRight");

        if (IsInvoking("WaitJumpLeft"))
        {
            CancelInvoke("WaitJumpLeft");
            ActionJump();
        }
        else
        {
            Invoke("WaitJumpLeft", 0.5f);
        }
    }

    public void TryToJump_Right()
    {
        if (csPlayerController.GetInstance().mMainMemeberController.IsCharAUTO())
        {
            return;
        }

        CancelInvoke("WaitJumpLeft");

        if (IsInvoking("WaitJumpRight"))
        {
            CancelInvoke("WaitJumpRight");
            ActionJump();
        }
        else
        {
            Invoke("WaitJumpRight", 0.5f);
        }
    }

    /// <summary>
    /// Left empty on purpose. These methods serve only as Invoke targets, whose pending state marks
    /// the double-tap window.
    /// </summary>
    private void WaitJumpLeft()
    {

    }

    private void WaitJumpRight()
    {

    }

    private void ActionJump()
    {
        if (OnJumpActionDelegate != null)
        {
            OnJumpActionDelegate();
        }
    }

    #endregion

    public override void SettingHeroKey(GameObject _heroObject)
    {
        // The base class handles its own setup first.
        base.SettingHeroKey(_heroObject);

        csNewCharacterController characterController = _heroObject.GetComponent<csNewCharacterController>();

        Dictionary<string, string> heroDic = csHeroInfoManager.GetHeroInfo_Table(characterController.mHeroInfoContainer["key"]);

        string reloadTime = heroDic["reload_time"];

        // A "reload_time" of "NULL" hides the attack count display; other values leave it as it
        // is.
        if (reloadTime != "NULL")
        {
        }
        else
        {
            if (mEnableAttackCount != null)
            {
                mEnableAttackCount.gameObject.SetActive(false);
            }
        }

        // This becomes the denominator for the cooldown fill in AttCoolTimeAction.
        mAttackCoolTime = csPlayerController.GetInstance().mMainMemeberController.GetAttackDelay(); ;
    }

    public void SetEnableJoystick(bool _enable)
    {
    }

    public bool IsJoystickEanble()
    {
        return mEnableState;
    }

    public override void StopAllActionsAndReset()
    {
        base.StopAllActionsAndReset();

        // The fields are assigned directly, not through CheckMoveState, so no OnChangeMoveState
        // call is made for this reset.
        mCurrentMoveState = TryMoveState.TryMoveState_Idle;
        mRecentJoysticState = JoysticState.JoysticState_NONE;
        // Stopping the coroutine halts the cooldown. Zeroing the timer and filling the bar then
        // lets the next attack release through at once.
        StopAllCoroutines();

        mCurrentAttackCoolTime = 0f;
        mAttackCoolProgress.fillAmount = 1f;

        csPlayerController.GetInstance().mMainMemeberController.mReloadStateObject.SetActive(false);
    }
}
