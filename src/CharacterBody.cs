/*
 * Declares the grounding state a plane-bound character body tracks: whether and how long it has
 * been grounded or airborne, its ground transform and distances, and its edge-stick attempts, plus
 * tunable cast, snap and slope constants.
 */
using UnityEngine;

public partial class CharacterBody : PlaneBody
{
	public const float kCastSlop = 0.25f;
	public const float kGroundSlop = 0.1f;
	public const float kGroundCastDistance = 5f;
	public const float kWhiskerCastDistance = 0.79999995f;
	public const float kSnapDistance = 0.4f;
	
	public static float kGroundFovCos = Cos(40);
	public static float kShallowGroundFovCos = Cos(15);
	public static float kDefaultMinWallStickSpeed = 2f;
	/// <summary>
	/// Each instance copies the static default when constructed, so a later change to the default
	/// affects only bodies created afterwards.
	/// </summary>
	internal float minWallStickSpeed = kDefaultMinWallStickSpeed;
	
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
	
	Sensor mNeigh;
	int mLayerMask;

	Vector3 mGroundNormal;

	// The cosine of an angle in degrees.
	static float Cos(float degrees)
	{
		return Mathf.Cos(degrees * Mathf.Deg2Rad);
	}

	public bool IsGrounded {
		get { return mGrounded; }
		set
		{
			mGrounded = value;
		}
	}

	public Vector3 GroundNormal {
		get { return mGroundNormal; }
		set
		{
			mGroundNormal = value;
		}
	}

	protected override void Awake ()
	{
		base.Awake();
		mLayerMask = Layers.DefaultMask;
	}

	protected override void FixedUpdate()
	{
		base.FixedUpdate();
		UpdateGrounded();
	}

	// Casts down from just above the root along the plane's up. Ground within the snap distance
	// grounds the body and stands it on the ground, unless it is rising from a jump.
	public virtual void UpdateGrounded()
	{
		var plane = wrapper;
		var up = plane.axisY;
		var dt = Time.fixedDeltaTime;
		RaycastHit hit;
		bool found = Physics.Raycast(new Ray(mRoot.position + up * kCastSlop, -up), out hit, kGroundCastDistance, mLayerMask);
		mGroundDistanceFromRoot = found ? hit.distance - kCastSlop : kGroundCastDistance;

		if (mRising && plane.vel.y <= kVelocitySlop)
			mRising = false;

		bool wasGrounded = mGrounded;
		IsGrounded = found && !mRising && mGroundDistanceFromRoot <= kSnapDistance;

		if (mGrounded)
		{
			mGroundTransform = hit.collider.transform;
			GroundNormal = hit.normal;
			mRotatedGroundDistance = mGroundDistanceFromRoot;
			mBody.position -= up * mGroundDistanceFromRoot;
			if (plane.vel.y < 0f)
				plane.vel = new Vector3(plane.vel.x, 0f, plane.vel.z);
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
}
