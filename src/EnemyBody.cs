using UnityEngine;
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

    public bool IsGrounded { set{} }
    public Vector3 GroundNormal { set{} }

    protected override void Awake(){}

    public virtual void UpdateGrounded(){}

    [System.Diagnostics.Conditional("UNITY_EDITOR")]
    protected void EnemyDebugLog(string msg) {}

    protected void OnDestroy(){}

    private void OnEnable(){}

    private void OnTriggerEnter(Collider c){}

    protected void SpewGears(){}
    
    protected void PrepareSpewGears(CollectibleGear gearPrefab, ref int i, int gearRewardCount, List<CollectibleGear> gearPrefabs) {}
    
    private void OnCollisionEnter(Collision collision){}

    public void StealGear(GameObject go, CollectibleGear gear = null){}
}
