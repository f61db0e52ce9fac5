/*
 * Turns buttons and device tilt into what the player's controllers read each frame: power,
 * sustainJump, forceDecelerate and the held buttons. It also starts jumps, and action presses go
 * to a spend target, a throw of the held object or a cord throw. Locks from DisableInput,
 * PlayerInput or inputLockTime zero everything. A changed power is passed on to the player to set
 * its facing.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections.Generic.Extensions;


public class CordyInput : ReloadableMonoBehaviour
{
    public static CordyInput Inst;

    public float accelerometerFactor;
    public float accelerometerCurve;
    public float accelerometerMax;
    public float accelerometerEase;
    public float accelerometerEase2;
    public float accelerometerDeadzone;
    public float lowpassEasing;
    public float jerkFactor;
    
    /// <summary>
    /// Input counts as locked until Time.time reaches this value.
    /// </summary>
    [System.NonSerialized] public float inputLockTime;
    [System.NonSerialized] public bool raceStartHack;

    private Cordy mCordy;
    private CordyJump mJump;
    private CordyCamera mCordyCam;
    private Camera mCam;
    private Transform mCamRoot;
    private ITouchable mCachedBestTouchTarget;
    private float lastNonzeroSelectionTwist;
    private float prevVerticalAxis;
    private CoroutineHandle rawCalibrateCoro;
    /// <summary>
    /// Used as a stack: the newest target gets the spend button, and while any target is present
    /// grab does not count as held.
    /// </summary>
    private List<SpendTarget> spendTargets;
    private bool accelerationFlipped;
    private bool viewFlipped;
    private bool smoothWorldTouchPosValid;
    private int nPrevSliderTouches;
    private bool mInputEnabled = true;
    private float mTilt;
    private float mTiltZero;
    private float mAppliedPower;
    /// <summary>
    /// One flag for each InputButtons value, indexed by the enum's value.
    /// </summary>
    private bool[] mButtonsHeld = new bool[System.Enum.GetValues(typeof(Cordy.InputButtons)).Length];

    // What the player's controllers read: the run input (-1 left .. 1 right), whether jump is held,
    // and whether the player must brake because input is off.
    [System.NonSerialized] public float power;
    [System.NonSerialized] public bool sustainJump;
    [System.NonSerialized] public bool forceDecelerate;
    // The one the player's touches would reach (TouchableManager and CordyThrow ask for it).
    public ITouchable mCurrentTouchable { get { return mCachedBestTouchTarget; } }
    private bool mTouchableUpdatesPaused;

    public bool ButtonStay(Cordy.InputButtons button)
    {
        return mButtonsHeld[(int)button];
    }

    // The push against an obstacle used up this step's run input.
    public void PushConsume()
    {
        power = 0f;
    }

    // Stops choosing the current touchable while TouchableManager revises its list; true if this call paused it.
    public bool PauseUpdatingTouchable()
    {
        // Returns false when updates are already paused, so only a caller that got true should
        // resume them.
        if (mTouchableUpdatesPaused) return false;
        mTouchableUpdatesPaused = true;
        return true;
    }

    public void ResumeUpdatingTouchable()
    {
        mTouchableUpdatesPaused = false;
    }

    public void EnableInput(Dispatcher sender)
    {
        mInputEnabled = true;
    }

    public void DisableInput(Dispatcher sender)
    {
        mInputEnabled = false;
    }

    public void ShowRaceStartInput(Dispatcher sender)
    {

    }

    public void HideRaceStartInput(Dispatcher sender)
    {

    }

    public void PushSpendTarget(SpendTarget target)
    {
        spendTargets.Add(target);
    }

    public void PopSpendTarget(SpendTarget target)
    {
        spendTargets.Remove(target);
    }

    void Awake()
    {
        Inst = this;
        spendTargets = new List<SpendTarget>();
    }

    void OnDestroy()
    {
        if (Inst == this) Inst = null;
    }

    void Start()
    {
        CalibrateAccelerometer(false);
    }

    void OnCordyStarted(Cordy c)
    {
        mCordy = c;
        mJump = c.controller_jump;
    }

    // The tilt along the screen's width: landscape-left devices read -y, flipped ones +y.
    float RawTilt()
    {
        return accelerationFlipped ? Input.acceleration.y : -Input.acceleration.y;
    }

    // Takes the device's present tilt as level when asked to redefine down, else levels at zero.
    public void CalibrateAccelerometer(bool redefineDown)
    {
        mTiltZero = redefineDown ? RawTilt() : 0f;
        // The smoothed tilt starts again from zero.
        mTilt = 0f;
    }

    void Update()
    {
        ButtonMgr buttons = ButtonMgr.Inst;
        bool locked = !mInputEnabled || PlayerInput.isLocked || Time.time < inputLockTime;

        float tilt = RawTilt() - mTiltZero;
        // For example, with a deadzone of 0.1, a factor of 2 and a tilt of 0.35, the strength is
        // 0.5. A curve of 2 makes it 0.25, then the cap applies and the tilt's sign is restored.
        float strength = Mathf.Max(0f, Mathf.Abs(tilt) - accelerometerDeadzone) * accelerometerFactor;
        if (accelerometerCurve > 0f) strength = Mathf.Pow(strength, accelerometerCurve);
        // The ease is the fraction of the way moved per frame. A value of 0 or less means no
        // smoothing.
        mTilt = Mathf.Lerp(mTilt, Mathf.Sign(tilt) * Mathf.Min(strength, accelerometerMax), accelerometerEase > 0f ? accelerometerEase : 1f);

        // With no Options present, tilt steers.
        bool tiltSteers = Options.Inst == null || Options.Inst.mControlScheme == ControlScheme.ScreenTiltsSteers;
        float axis = buttons != null ? buttons.xAxis : 0f;
        // A button axis that is not zero wins over tilt. Tilt is used only under the tilt scheme,
        // and a lock gives 0.
        power = locked ? 0f : axis != 0f || !tiltSteers ? axis : mTilt;
        // Any zero power, locked or not, makes the player brake.
        forceDecelerate = power == 0f;

        bool jump = !locked && buttons != null && (buttons.jumpButton.held || buttons.screenButton.held);
        bool action = !locked && buttons != null && buttons.actionButton.held;
        // A jump starts only on the frame the button goes down. Holding it afterwards only
        // sustains the jump.
        if (jump && mJump != null && (buttons.jumpButton.down || buttons.screenButton.down))
            mJump.Jump(true);
        sustainJump = jump;
        mButtonsHeld[(int)Cordy.InputButtons.jump] = jump;
        mButtonsHeld[(int)Cordy.InputButtons.grab] = action && spendTargets.Count == 0;
        if (!mTouchableUpdatesPaused && TouchableManager.Inst != null && mCordy != null)
            mCachedBestTouchTarget = TouchableManager.Inst.GetBestTouchable(mCordy.transform.position);
        // action is true only when buttons exist. A press is handled in order: paying the top
        // spend target, then throwing the held object, then throwing the cord at a touchable.
        if (action && buttons.actionButton.down)
        {
            CordyThrow thrower = mCordy != null ? mCordy.GetComponent<CordyThrow>() : null;
            if (spendTargets.Count > 0)
            {
                if (spendTargets[spendTargets.Count - 1].CanPay())
                    spendTargets[spendTargets.Count - 1].OnSpendButton();
            }
            else if (thrower != null && mCordy.LiftingSomething)
                thrower.ThrowHeldObject();
            else if (mCachedBestTouchTarget != null && thrower != null)
                thrower.ThrowCord();
        }

        // Only a change of input turns the player, so the level's RunToTheRight/StopRunning hold.
        if (mCordy != null && power != mAppliedPower)
        {
            mAppliedPower = power;
            mCordy.inputDirectionAnalog = power;
        }
    }

    void OnEnable()
    {
    }

    void OnDisable()
    {
    }

    void OnTouchEnd(TouchRef touch)
    {

    }

    public void Cleanup()
    {

    }

    void OnOrientationChanged(ScreenRotator.Orientation orientation)
    {
        // Only LandscapeRight flips the sign of the tilt.
        accelerationFlipped = orientation == ScreenRotator.Orientation.LandscapeRight;
    }

    public bool isBreakDancing
    {
        get { return mCordy != null && mCordy.breakDancing; }
    }
}
