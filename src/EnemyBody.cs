using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// This is a PlaneBody specialized for use in enemies.  This class handles queries against the environment
/// for things like "are you touching the ground?" and "are you near a wall?" and "are you at the edge of a ledge?"
/// This secondary raycasting is necessary because Vert's physics engine uses stride-stepping instead of raycasts,
/// so the Vert rigidbody can sometimes tunnel right into and under the geometry out from under its feet.
/// This class keeps precise tabs on Vert's relationship with the environment in order to make many navigation decisions.
/// </summary>
/// 
public class EnemyBody : PlaneBody
{
    // Distance of our cast for "are we touching ground?"
    public const float kCastSlop = 0.25f;
    public const float kGroundSlop = 0.1f;
    public const float kGroundCastDistance = 5.0f;
    public const float kWhiskerCastDistance = 0.79999995f;
    public const float kSnapDistance = 0.4f;
    
    public static float kGroundFovCos = 0;
    public static float kShallowGroundFovCos;
    internal float minWallStickSpeed;
    
    public static float kDefaultMinWallStickSpeed;
    
    protected bool mGrounded;
    protected Transform mGroundTransform;
    protected float mGroundDistanceFromRoot;
    protected float mRotatedGroundDistance;
    protected float mTimeSinceGrounded;
    protected float mTimeSinceAirborne;
    protected float mPrevTimeSinceAirborne;
    protected bool mTryEdgeStick;
    protected bool mJustDidEdgeStick;
    protected bool mJustTriedEdgeStick;
    protected float mTimeSinceEdgeStick;
    
    public bool destroyByWeakpoint;
    public bool snapToPlane;
    public int gearRewardCount;
    public float gearDragExtra;
    public float gearSpewExtraTimeBeforeCollectible;
    public KillboxReaction killBoxReaction;
    private Sensor mNeigh;
    private int mLayerMask; // populated lazily.
    public enum KillboxReaction{ Vanish = 0, Die = 1, Ignore = 2 };

    private List<CoroutineHandle> coros = new List<CoroutineHandle>();

    public event Dispatcher.Callback onDestroyed;

    // The shared state of the enemies' AI: its weak point, whether its loop runs, its status and timers, and what it has seen.
    public class Blackboard
    {
        public WeakPoint weakPoint;
        public bool loop = true;
        public int status;
        public float idleTimer;
        public float confidence;
        public Transform target;
    }

    [System.NonSerialized]
    public Blackboard blackboard = new Blackboard();

    // The walk velocity an enemy asks for; FixedUpdate gives its x to the body, unless it moves itself (is2d) or is being killed.
    public Vector3 constrainedVelocity;
    public bool is2d;
    [System.NonSerialized] public bool killSituation;
    [System.NonSerialized] public Vector3 killForce;
    [System.NonSerialized] public int killKnockDir;
    [System.NonSerialized] public bool isDead;

    public Vector3 camera3DMove;
    public bool makeBodyRotateWithStatus;
    public float bodyRotateWhenTurning;
    public float bodyRotateSpeed;
    public Vector3 originalBodyScale;
    public float bodyShrinkSpeed;
    const float kSpawnDuration = 0.5f;

    private Vector3 mGroundNormal;
    private bool mFacingLeft;
    private float mWalkSpeed;
    private Vector3? mHomePosition;
    private bool mDied;

    public bool IsGrounded { get { return mGrounded; } set { mGrounded = value; } }
    public Vector3 GroundNormal { get { return mGroundNormal; } set { mGroundNormal = value; } }

    private Transform Root
    {
        get { return mRoot != null ? mRoot : transform; }
    }

    protected override void Awake()
    {
        base.Awake();
        blackboard.weakPoint = GetComponentInChildren<WeakPoint>();
    }

    protected override void FixedUpdate()
    {
        base.FixedUpdate();
        if (mHomePosition == null)
            mHomePosition = Root.position;
        UpdateGrounded();
        if (mBody != null && !is2d && !killSituation)
            mBody.velocity = new Vector3(constrainedVelocity.x, mBody.velocity.y, mBody.velocity.z);
    }

    // Casts down from just above the root: ground within the snap distance grounds the enemy and stands it on the ground.
    public virtual void UpdateGrounded()
    {
        if (mLayerMask == 0)
            mLayerMask = Layers.DefaultMask & ~LayerHelper.kPlayerMask;
        var dt = Time.fixedDeltaTime;
        RaycastHit hit;
        bool found = Physics.Raycast(new Ray(Root.position + Vector3.up * kCastSlop, Vector3.down), out hit, kGroundCastDistance, mLayerMask);
        mGroundDistanceFromRoot = found ? hit.distance - kCastSlop : kGroundCastDistance;
        bool wasGrounded = mGrounded;
        IsGrounded = found && mGroundDistanceFromRoot <= kSnapDistance && (mBody == null || mBody.velocity.y <= kVelocitySlop);
        if (mGrounded)
        {
            mGroundTransform = hit.collider.transform;
            GroundNormal = hit.normal;
            if (mBody != null)
            {
                mBody.position -= Vector3.up * mGroundDistanceFromRoot;
                if (mBody.velocity.y < 0f)
                    mBody.velocity = new Vector3(mBody.velocity.x, 0f, mBody.velocity.z);
            }
            mTimeSinceGrounded = 0f;
            mPrevTimeSinceAirborne = mTimeSinceAirborne;
            mTimeSinceAirborne = wasGrounded ? mTimeSinceAirborne + dt : 0f;
        }
        else
        {
            mGroundTransform = null;
            mTimeSinceGrounded += dt;
        }
    }

    // A solid thing within the whisker distance on that side.
    public bool IsWallAhead(bool left)
    {
        RaycastHit hit;
        var origin = Root.position + Vector3.up * kCastSlop;
        var dir = left ? Vector3.left : Vector3.right;
        return Physics.Raycast(new Ray(origin, dir), out hit, kWhiskerCastDistance, Layers.DefaultMask & ~LayerHelper.kPlayerMask) || Solid(Physics2D.RaycastAll(origin, dir, kWhiskerCastDistance));
    }

    // No ground below the point a whisker ahead on that side (only a grounded enemy stands at a ledge).
    public bool IsLedgeAhead(bool left)
    {
        if (!mGrounded)
            return false;
        RaycastHit hit;
        var origin = Root.position + (left ? Vector3.left : Vector3.right) * kWhiskerCastDistance + Vector3.up * kCastSlop;
        return !Physics.Raycast(new Ray(origin, Vector3.down), out hit, kCastSlop + kSnapDistance, Layers.DefaultMask & ~LayerHelper.kPlayerMask);
    }

    bool Solid(RaycastHit2D[] hits)
    {
        foreach (var h in hits)
            if (!h.collider.isTrigger && !h.collider.transform.IsChildOf(transform))
                return true;
        return false;
    }

    // Whether the player is within those distances across and up of the enemy.
    protected bool isPlayerInRange(float rangeX, float rangeY)
    {
        if (Cordy.Inst == null)
            return false;
        var d = Cordy.Inst.transform.position - Root.position;
        return Mathf.Abs(d.x) <= rangeX && Mathf.Abs(d.y) <= rangeY;
    }

    // Walks that way, speeding up to the velocity; at a wall or a ledge it stops and the other way is returned.
    protected T doPatrolMove<T>(float acceleration, float velocity, T movement) where T : struct, System.Enum
    {
        if (mHomePosition == null)
            mHomePosition = Root.position;
        bool left = movement.ToString() == "GoLeft";
        if (IsWallAhead(left) || IsLedgeAhead(left))
        {
            mWalkSpeed = 0f;
            SetWalkVelocity(0f);
            return (T)System.Enum.Parse(typeof(T), left ? "GoRight" : "GoLeft");
        }
        mFacingLeft = left;
        mWalkSpeed = Mathf.Min(velocity, mWalkSpeed + acceleration * Time.fixedDeltaTime);
        SetWalkVelocity(left ? -mWalkSpeed : mWalkSpeed);
        return movement;
    }

    // Walks back towards home that way, without passing it.
    protected void Reposition(Direction direction, float acceleration, float velocity)
    {
        mFacingLeft = direction == Direction.Left;
        mWalkSpeed = Mathf.Min(velocity, mWalkSpeed + acceleration * Time.fixedDeltaTime);
        float speed = Mathf.Min(mWalkSpeed, Mathf.Abs(HomePosition.x - Root.position.x) / Time.fixedDeltaTime);
        SetWalkVelocity(direction == Direction.Left ? -speed : speed);
    }

    // Which way home is; at home the enemy stands.
    protected Direction getHomeDirection()
    {
        float dx = HomePosition.x - Root.position.x;
        if (Mathf.Abs(dx) > kPositionSlop)
            return dx < 0f ? Direction.Left : Direction.Right;
        mWalkSpeed = 0f;
        SetWalkVelocity(0f);
        return Direction.None;
    }

    Vector3 HomePosition
    {
        get { return mHomePosition ?? Root.position; }
    }

    void SetWalkVelocity(float vx)
    {
        var body2D = rigidbody2D;
        if (body2D != null)
            body2D.velocity = new Vector2(vx, body2D.velocity.y);
        else
            constrainedVelocity = new Vector3(vx, constrainedVelocity.y, constrainedVelocity.z);
    }

    // Faces the way it walks (true: left); standing, it keeps its facing.
    protected bool faceWalkDirection()
    {
        var body2D = rigidbody2D;
        float vx = body2D != null ? body2D.velocity.x : mBody != null ? mBody.velocity.x : constrainedVelocity.x;
        if (Mathf.Abs(vx) > kVelocitySlop)
            mFacingLeft = vx < 0f;
        return mFacingLeft;
    }

    protected void faceTargetDirection(Direction direction)
    {
        if (direction != Direction.None)
            mFacingLeft = direction == Direction.Left;
    }

    // The angle in degrees between the way the enemy faces and the way from one point to the other.
    protected float angleDiff(bool facingLeft, Vector3 from, Vector3 to)
    {
        Vector2 d = ((Vector2)(to - from)).normalized;
        return Mathf.Acos(Mathf.Clamp(facingLeft ? -d.x : d.x, -1f, 1f)) * Mathf.Rad2Deg;
    }

    // Plays the jump clip to its end.
    protected IEnumerator CoJump()
    {
        var anim = GetComponentInChildren<AnimationPlayer>();
        if (anim == null)
            yield break;
        anim.selectClip("jump", AnimationPlayer.PlayMode.StopAll);
        yield return new WaitForSeconds(anim.currentClip.time);
    }

    // The enemy appears: it grows from nothing to its size.
    protected IEnumerator Spawn()
    {
        var scale = transform.localScale;
        for (float t = 0f; t < kSpawnDuration; t += Time.deltaTime)
        {
            transform.localScale = scale * (t / kSpawnDuration);
            yield return null;
        }
        transform.localScale = scale;
    }

    protected void OnEnemyIntroEnd()
    {
        blackboard.loop = true;
    }

    [System.Diagnostics.Conditional("UNITY_EDITOR")]
    protected void EnemyDebugLog(string msg)
    {
        Debug.Log(name + ": " + msg);
    }

    protected void OnDestroy()
    {
        if (blackboard.weakPoint != null)
            blackboard.weakPoint.onWeakPointDestroyed -= WeakPointKilled;
    }

    private void OnEnable()
    {
        if (blackboard.weakPoint != null)
        {
            blackboard.weakPoint.onWeakPointDestroyed -= WeakPointKilled;
            blackboard.weakPoint.onWeakPointDestroyed += WeakPointKilled;
        }
    }

    void WeakPointKilled()
    {
        if (destroyByWeakpoint)
            Die();
    }

    // The enemy dies: it spews its gear reward, tells onDestroyed and is destroyed.
    public void Die()
    {
        if (mDied)
            return;
        mDied = true;
        isDead = true;
        SpewGears();
        if (onDestroyed != null)
            onDestroyed(this);
        Destroy(gameObject);
    }

    // Every other enemy dies.
    public void KillAll()
    {
        foreach (var enemy in FindObjectsOfType<EnemyBody>())
            if (enemy != this)
                enemy.Die();
    }

    private void OnTriggerEnter(Collider c){}

    // The reward drops around the enemy in the biggest gears that fit it.
    protected void SpewGears()
    {
        var globals = Globals.Inst;
        if (globals == null || gearRewardCount <= 0)
            return;
        var gearPrefabs = new List<CollectibleGear>();
        int i = 0;
        PrepareSpewGears(globals.collectibleGearRewardGigantic, ref i, gearRewardCount, gearPrefabs);
        PrepareSpewGears(globals.collectibleGearRewardHuge, ref i, gearRewardCount, gearPrefabs);
        PrepareSpewGears(globals.collectibleGearRewardBig, ref i, gearRewardCount, gearPrefabs);
        PrepareSpewGears(globals.collectibleGearReward, ref i, gearRewardCount, gearPrefabs);
        for (int k = 0; k < gearPrefabs.Count; ++k)
        {
            var gear = (CollectibleGear)Instantiate(gearPrefabs[k], Root.position + new Vector3(k - (gearPrefabs.Count - 1) * 0.5f, 1f, 0f), Quaternion.identity);
            gear.spawnedTime = Time.time + gearSpewExtraTimeBeforeCollectible;
            var gearBody = gear.GetComponent<Rigidbody>();
            if (gearBody != null)
                gearBody.drag += gearDragExtra;
        }
    }
    
    // Adds as many of that gear as fit in what is left of the reward.
    protected void PrepareSpewGears(CollectibleGear gearPrefab, ref int i, int gearRewardCount, List<CollectibleGear> gearPrefabs)
    {
        if (gearPrefab == null || gearPrefab.gearEarnAmount <= 0)
            return;
        while (i + gearPrefab.gearEarnAmount <= gearRewardCount)
        {
            gearPrefabs.Add(gearPrefab);
            i += gearPrefab.gearEarnAmount;
        }
    }
    
    private void OnCollisionEnter(Collision collision){}

    public void StealGear(GameObject go, CollectibleGear gear = null){}
}
