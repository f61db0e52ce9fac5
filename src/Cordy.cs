/*
 * Runs the player character on top of CharacterBody. Awake caches the character's components and
 * controllers, and Start gives every ICordyController component this body, disables it, saves the
 * spawn position and asks for the walk controller. Controllers never switch at the moment they are
 * asked for. RequestController queues a request, and each FixedUpdate first runs the base physics,
 * then applies the queued requests in order, then runs the fixed update of whichever controller is
 * in charge. CordyInput feeds the run input through inputDirectionAnalog, which sets the facing
 * and raises the turn events.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class Cordy : CharacterBody
{
    /// <summary>
    /// A queued controller switch. With force set, the switch skips the consent checks of both the
    /// leaving and the entering controller.
    /// </summary>
    private struct ControllerRequest
    {
        public ICordyController controller;
        public bool force;
    }

    /// <summary>
    /// Raised after each switch, once the new controller has entered. prev is null on the very
    /// first switch.
    /// </summary>
    public delegate void ControllerEvent(ICordyController prev, ICordyController next);

    public enum InputDirection
    {
        None = 0, Left = 1, Right = 2, Forward = 3, ForwardInverted = 4, BackAndForth = 5
    }

    public enum InputButtons
    {
        jump, grab
    }

    [Serializable]
    public class InertParams
    {
        public float groundCheck;
    }

    // -----

    public InertParams inert;
    public Iris irisPrefab;
    /// <summary>
    /// Set in Awake and cleared in OnDestroy only while it still points at this body, so the latest
    /// character to wake is the one reached.
    /// </summary>
    public static Cordy Inst;
    
    private CordyRig mRig;
    private Collider mCollider;
    private CordyThrow mThrow;
    private CordyCamera mCamera;
    private ICordyController mCurrentController;
    /// <summary>
    /// Records the newest request whether or not HandleControllerChange later accepts it.
    /// </summary>
    private ICordyController mLastRequestedController;
    private MonoBehaviour mCurrentControllerMB;
    /// <summary>
    /// Any code may fill this list at any time. HandleControllerChange empties it once per fixed
    /// step.
    /// </summary>
    private List<ControllerRequest> mNextControllers;
    private bool mSnapToPlane;
    private Sensor mSensor;
    private SpawnPoint mSpawnPoint;
    private Vector3 mSpawnPosition;

    [NonSerialized] public bool respawning;
    [NonSerialized] public bool attachingRobot;
    [NonSerialized] public bool hitSpawnPoint;
    [NonSerialized] public MaterialSwitchTrigger activeMaterialSwitchTrigger;

    private bool mInert;
    private bool mFreeze;

    private InputDirection mInputDirection;
    private float mInputDirectionAnalog;
    
    [NonSerialized] private int mInputNoneCount;
    [NonSerialized] private int mRegisteredInputCount;
    [NonSerialized] private bool mIsStarted;
    [NonSerialized] public bool IsDying;
    [NonSerialized] public bool WasDying;
    
    bool inPreDeathSlomo;
    [NonSerialized] public bool smashOn;
    [NonSerialized] public bool magnetOn;
    [NonSerialized] public bool copterOn;
    [NonSerialized] public bool startCovered;
    [NonSerialized] public bool endCovered;
    [NonSerialized] public Transform origParent;
    [NonSerialized] public Cordy swapTarget;
    [NonSerialized] public CordyFX fx;
    [NonSerialized] public CordyInput input;
    /// <summary>
    /// True faces right and false faces left. Only the inputDirection setter changes it, and None
    /// leaves it as it was.
    /// </summary>
    [NonSerialized] public bool direction = true;
    [NonSerialized] public AnimationPlayer anim;
    [NonSerialized] public bool breakDancing;
    [NonSerialized] public PlaneWrapper breakDancingTargetPlatform;
    [NonSerialized] public bool isStickedToWalls;
    [NonSerialized] public bool LiftingSomething;

    // animation states of the rig's AnimationPlayer
    public IAnimationState idleState;
    public IAnimationState walkState;
    public IAnimationState runState;
    public IAnimationState turn;
    public IAnimationState decelerate;
    public IAnimationState jumpState;
    public IAnimationState superJumpState;
    public IAnimationState superJumpSpecialState;

    [NonSerialized] public Parametric involuntaryParametric;
    [NonSerialized] public float involuntaryParametricUV;

    public new PlaneWrapper plane { get { return wrapper; } }

    public Vector3 up
    {
        get { return transform.up; }
    }

    // The path of the ground it stands on, if that ground is one.
    public Parametric groundedSurface
    {
        get { return mGrounded && mGroundTransform != null ? mGroundTransform.GetComponentInParent<Parametric>() : null; }
    }

    public CordyRig rig
    {
        get { return mRig; }
    }

    public Camera cam
    {
        // Falls back to Camera.main when Awake found no CordyCamera in the scene.
        get { return mCamera != null ? mCamera.GetComponentInChildren<Camera>() : Camera.main; }
    }

    public bool inputDirectionIsRight
    {
        get { return mInputDirection == InputDirection.Right; }
    }

    // controllers

    [NonSerialized] public CordyFreefall controller_freefall;
    [NonSerialized] public CordyJump controller_jump;
    [NonSerialized] public CordyPuppet controller_puppet;
    [NonSerialized] public CordyStunned controller_stunned;
    [NonSerialized] public CordyWalk controller_walk;
    [NonSerialized] public CordySwing controller_swing;
    [NonSerialized] public ICordyController magnetController;

    private bool controllersCached;

    public ICordyController controller
    {
        get { return mCurrentController; }
    }

    // Events
    //
    
    public event ControllerEvent onControllerDidChange;
    public event Delegates.Action onLeftTurn;
    public event Delegates.Action onRightTurn;

    // Methods
    //

    public void RunToTheRight(Dispatcher sender)
    {
        inputDirection = InputDirection.Right;
    }

    public void RunToTheLeft(Dispatcher sender)
    {
        inputDirection = InputDirection.Left;
    }

    public void StopRunning(Dispatcher sender)
    {
        inputDirection = InputDirection.None;
    }

    public void EnableInert(bool flag)
    {
    }

    public void EnableFreezePosition(bool flag)
    {
    }

    public InputDirection inputDirection
    {
        set
        {
            // The events fire only on a real change, so setting Right twice raises onRightTurn
            // once.
            if (value == mInputDirection)
                return;

            mInputDirection = value;

            // Going to None or to any other value leaves direction alone. Right followed by None
            // still faces right.
            if (value == InputDirection.Left)
            {
                direction = false;
                if (onLeftTurn != null)
                    onLeftTurn();
            }
            else if (value == InputDirection.Right)
            {
                direction = true;
                if (onRightTurn != null)
                    onRightTurn();
            }
        }
    }

    public float inputDirectionAnalog
    {
        set
        {
            mInputDirectionAnalog = value;
            // Only the sign picks the direction, while the value itself is kept. For example, 0.3
            // gives Right, -0.01 gives Left and 0 gives None.
            inputDirection = value > 0f ? InputDirection.Right : value < 0f ? InputDirection.Left : InputDirection.None;
        }
    }

    public static Vector2 ConvertPointToLocalSpace(Vector3 point)
    {
        // Inst must be set. The returned Vector2 keeps the local x and y and drops z.
        return Inst.transform.InverseTransformPoint(point);
    }

    public float ManySpeed(float speed)
    {
        return speed;
    }

    // Plays the state in place of the one given (or whatever plays).
    public void ReplaceAnimation(IAnimationState next, IAnimationState prev)
    {
        // Checking first keeps BlendTo from being called for a state that already plays on any
        // layer.
        if (anim != null && next != null && !anim.IsPlaying(next.logicId))
            anim.BlendTo(next);
    }

    public void RemoveAnimation(IAnimationState state)
    {
        // The state is looked for on every layer, but the stop is done on the base layer.
        if (anim != null && state != null && anim.IsPlaying(state.logicId))
            anim.Stop(AnimationPlayer.Layer.Base);
    }

    public void EnableSnapToPlane(bool enable)
    {
    }

    public void EnableCollision(bool enable)
    {
    }

    public void RegisterInputModule()
    {
        input = CordyInput.Inst;
    }

    public void RequestController<T>() where T : MonoBehaviour, ICordyController
    {
        RequestController<T>(false);
    }

    public void RequestController<T>(bool force) where T : MonoBehaviour, ICordyController
    {
        // The controller is looked up among the components of this object.
        RequestController(GetComponent<T>(), force);
    }

    public void RequestController(ICordyController next, bool force)
    {
        // Only queued. The controller in charge stays the same until the next FixedUpdate reaches
        // HandleControllerChange.
        mLastRequestedController = next;
        mNextControllers.Add(new ControllerRequest { controller = next, force = force });
    }

    public void SaveSpawnPoint()
    {
        mSpawnPosition = mRoot.position;
    }

    public void SetSpawnPoint(Dispatcher sender)
    {
        var spawnPoint = sender.GetComponent<SpawnPoint>();
        // The spawn point is told about the old one (null before the first) and the new one before
        // the field changes.
        SpawnPoint.OnSwitchedActiveSpawnPoint(mSpawnPoint, spawnPoint);
        mSpawnPoint = spawnPoint;
        hitSpawnPoint = true;
        SaveSpawnPoint();
    }
    
    // Hooks the player's sounds to its jump and cord events, or unhooks them.
    public void RegisterCordySFX(bool on)
    {
        // BroadcastMessage reaches this object and its children, and DontRequireReceiver lets it
        // pass when none of them has the method.
        BroadcastMessage(on ? "OnCordySFXOn" : "OnCordySFXOff", this, SendMessageOptions.DontRequireReceiver);
    }

    public void Respawn()
    {
        respawning = true;
        // The root and the body are both moved, and their velocity is cleared, so nothing carries
        // over from before the respawn.
        mRoot.position = mSpawnPosition;
        mBody.position = mSpawnPosition;
        ClearVelocity();

        if (mSpawnPoint != null)
            mSpawnPoint.OnRespawn();

        // Forced, so walking takes over in the next fixed step whatever controller is in charge.
        // By then respawning is already false again.
        RequestController(controller_walk, true);
        respawning = false;
    }

    // Lets go of what it holds and takes the cord back.
    public void DetachStuff(Dispatcher sender)
    {
        if (mThrow != null)
        {
            // The held object is dropped before the cord is taken back.
            mThrow.DropHeldObject();
            mThrow.Leave();
        }
    }

    protected override void Awake()
    {
        base.Awake();
        Inst = this;
        // This list has to exist before Start, because Start queues the walk request.
        mNextControllers = new List<ControllerRequest>();
        mCollider = GetComponentInChildren<Collider>();
        mThrow = GetComponent<CordyThrow>();
        mRig = GetComponentInChildren<CordyRig>();
        anim = GetComponentInChildren<AnimationPlayer>();
        fx = GetComponentInChildren<CordyFX>();
        mCamera = FindObjectOfType<CordyCamera>();
        mSensor = GetComponentInChildren<Sensor>();
        if (mSensor != null)
        {
            // An enter also sends OnSensorEnterOrStay, so receivers of that message see the first
            // frame of contact as well as the later ones.
            mSensor.onSensorEnter += c => { SendMessage("OnSensorEnter", c, SendMessageOptions.DontRequireReceiver); SendMessage("OnSensorEnterOrStay", c, SendMessageOptions.DontRequireReceiver); };
            mSensor.onSensorStay += c => SendMessage("OnSensorEnterOrStay", c, SendMessageOptions.DontRequireReceiver);
            mSensor.onSensorExit += c => SendMessage("OnSensorExit", c, SendMessageOptions.DontRequireReceiver);
        }

        controller_freefall = GetComponent<CordyFreefall>();
        controller_jump = GetComponent<CordyJump>();
        controller_puppet = GetComponent<CordyPuppet>();
        controller_stunned = GetComponent<CordyStunned>();
        controller_walk = GetComponent<CordyWalk>();
        controller_swing = GetComponent<CordySwing>();
        controllersCached = true;
    }

    void OnDisable()
    {
    }

    void Start()
    {
        RegisterInputModule();

        foreach (var controller in GetComponents<ICordyController>())
        {
            // Each controller starts disabled and only runs once it is entered. Freefall and
            // Freezed set enabled themselves in EnterController.
            controller.InitializeController(this);
            controller.AsBehaviour.enabled = false;
        }

        // The start position is the first spawn position until a SpawnPoint sets a new one.
        SaveSpawnPoint();

        BroadcastMessage("OnCordyStarted", this, SendMessageOptions.DontRequireReceiver);
        RegisterCordySFX(true);
        // The camera and the input module are messaged on their own, because they are found
        // through FindObjectOfType and CordyInput.Inst and not through this object.
        if (mCamera != null)
            mCamera.SendMessage("OnCordyStarted", this, SendMessageOptions.DontRequireReceiver);
        if (input != null)
            input.SendMessage("OnCordyStarted", this, SendMessageOptions.DontRequireReceiver);

        // Forced, so the first controller comes in without any consent checks. It takes charge at
        // the first FixedUpdate.
        if (controller_walk != null)
            RequestController(controller_walk, true);

        mIsStarted = true;
    }

    void LateUpdate()
    {
    }

    protected override void FixedUpdate()
    {
        // The player turns at every plane toggle it runs through, unless DisablePlaneToggle said not to.
        mWantsToggle = isEnabled ? 1 : 0;
        // The base physics runs first, then the switch, then the controller's step. A controller
        // requested during the previous step therefore already runs in this one.
        base.FixedUpdate();
        HandleControllerChange();

        if (mCurrentController != null)
            mCurrentController.FixedUpdateController();
    }

    void OnDestroy()
    {
        if (Inst == this)
            Inst = null;
    }

    public void SetPlaneNoSideEffects(Plane plane)
    {
    }

    public override void SetPlane(Plane plane, bool force = false)
    {
        base.SetPlane(plane, force);
    }

    void HandleControllerChange()
    {
        // The count is read again on every pass, so requests added by LeaveController or
        // EnterController during this loop are handled in the same step.
        for (int i = 0; i < mNextControllers.Count; i++)
        {
            var request = mNextControllers[i];
            var next = request.controller;

            // The comparison is made against the controller that earlier requests of this same
            // pass may already have put in charge.
            if (next == mCurrentController)
                continue;

            // An unforced request needs the current controller (if there is one) to let go and the
            // next one to accept. A rejected request is dropped and not tried again.
            if (!request.force && ((mCurrentController != null && !mCurrentController.CanLeaveController(next)) || !next.CanEnterController(mCurrentController)))
                continue;

            var prev = mCurrentController;

            // The old controller leaves before the new one enters, so the two are never enabled
            // together.
            if (prev != null)
                prev.LeaveController(next);

            mCurrentController = next;
            mCurrentControllerMB = next.AsBehaviour;
            next.EnterController(prev);

            if (onControllerDidChange != null)
                onControllerDidChange(prev, next);
        }

        mNextControllers.Clear();
    }

    public void Hide(Dispatcher sender = null)
    {
        // GetComponentsInChildren without true skips inactive objects, so renderers under an
        // inactive child keep their state.
        foreach (var r in GetComponentsInChildren<Renderer>())
            r.enabled = false;
    }

    public void Show(Dispatcher sender = null)
    {
        foreach (var r in GetComponentsInChildren<Renderer>())
            r.enabled = true;
    }

    public void DisablePOI(Dispatcher sender = null)
    {
        // Like Hide and Show, this only reaches responders on active objects.
        foreach (var poi in GetComponentsInChildren<PoiResponder>())
            poi.enabled = false;
    }

    public void EnablePOI(Dispatcher sender = null)
    {
        foreach (var poi in GetComponentsInChildren<PoiResponder>())
            poi.enabled = true;
    }

    // the cord to the plug: its links, its target end and the line drawn along it
    public Transform[] cord;
    public Transform target;
    public LineRenderer line;

    // the player's controls, as the NPCs read them
    public CordyInput controls { get { return input; } }
}
