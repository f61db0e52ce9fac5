using System;
using System.Collections.Generic;
using UnityEngine;

public class Cordy : CharacterBody
{
    private struct ControllerRequest
    {
        public ICordyController controller;
        public bool force;
    }

    public delegate void ControllerEvent(ICordyController prev, ICordyController next);

    public enum InputDirection
    {
        None = 0, Left = 1, Right = 2
    }

    [Serializable]
    public class InertParams
    {
        public float groundCheck;
    }

    // -----

    public InertParams inert;
    public Iris irisPrefab;
    public static Cordy Inst;
    
    private CordyRig mRig;
    private Collider mCollider;
    private CordyThrow mThrow;
    private CordyCamera mCamera;
    private ICordyController mCurrentController;
    private ICordyController mLastRequestedController;
    private MonoBehaviour mCurrentControllerMB;
    private List<ControllerRequest> mNextControllers;
    private bool mSnapToPlane;
    private Sensor mSensor;
    private SpawnPoint mSpawnPoint;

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

    // controllers

    [NonSerialized] public CordyFreefall controller_freefall;
    [NonSerialized] public CordyJump controller_jump;
    [NonSerialized] public CordyPuppet controller_puppet;
    [NonSerialized] public CordyStunned controller_stunned;
    [NonSerialized] public CordyWalk controller_walk;
    [NonSerialized] public CordySwing controller_swing;

    private bool controllersCached;

    // Events
    //
    
    public event ControllerEvent onControllerDidChange;
    public event Delegates.Action onLeftTurn;
    public event Delegates.Action onRightTurn;

    // Methods
    //

    public void RunToTheRight(Dispatcher sender)
    {
    }

    public void RunToTheLeft(Dispatcher sender)
    {
    }

    public void StopRunning(Dispatcher sender)
    {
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
        }
    }

    public float inputDirectionAnalog
    {
        set
        {
        }
    }

    public void EnableSnapToPlane(bool enable)
    {
    }

    public void EnableCollision(bool enable)
    {
    }

    public void RegisterInputModule()
    {
    }

    public void RequestController<T>() where T : MonoBehaviour, ICordyController
    {
    }

    public void RequestController<T>(bool force) where T : MonoBehaviour, ICordyController
    {
    }

    public void RequestController(ICordyController next, bool force)
    {
    }

    public void SaveSpawnPoint()
    {
    }

    public void SetSpawnPoint(Dispatcher sender)
    {
    }
    
    public void RegisterCordySFX(bool boolean)
    {
    }

    public void Respawn()
    {
    }

    public void DetachStuff(Dispatcher sender)
    {
    }

    protected override void Awake()
    {
    }

    void OnDisable()
    {
    }

    void Start()
    {
    }

    void LateUpdate()
    {
    }

    protected override void FixedUpdate()
    {
    }

    void OnDestroy()
    {
    }

    public void SetPlaneNoSideEffects(Plane plane)
    {
    }

    public override void SetPlane(Plane plane, bool force = false)
    {
    }

    void HandleControllerChange()
    {
    }

    public void Hide(Dispatcher sender = null)
    {
    }

    public void Show(Dispatcher sender = null)
    {
    }

    public void DisablePOI(Dispatcher sender = null)
    {
    }

    public void EnablePOI(Dispatcher sender = null)
    {
    }
}
