/*
 * Constrains the rigidbody that Util.FindParentWithBody finds from this object to a plane, or to
 * an arc around a centre, and shapes its motion there. SetPlane and SetArc store the target and
 * set flags. FixedUpdate acts on those flags in the next physics step: a queued swap between the
 * two planes a PlaneToggle offers, a one-time turn to face the plane, and a one-time push along
 * its normal. Awake must find the root and body first, since nearly every method reads mRoot or
 * mBody. IgnorePlane and RestorePlane nest through a counter that locks SetPlane and SetArc.
 */
using UnityEngine;
using System.Runtime.InteropServices;

// Attach to rigidbody
public class PlaneBody : Dispatcher
{
	public const float kPositionSlop = 0.04f;
	public const float kVelocitySlop = 0.1f;
	// Squared speed scales along the plane, up and across it, and the way the plane's x axis runs.
	public const float vx = 25f;
	public const float vy = 25f;
	public const float vz = 0f;
	public const float Sign = 1f;

	public event Delegates.Action<PlaneBody> onTurn;

	// User controlled
	public float maxSpeedXZ;
	/// <summary>
	/// Vertical limits used only by CapSpeed. A cap applies only when maxVelocityY is above zero or
	/// minVelocityY is below zero, so leaving either at zero turns that cap off.
	/// </summary>
	public float maxVelocityY;
	public float minVelocityY;

	public int underwaterness;

	/// <summary>
	/// Set in Awake from Util.FindParentWithBody, and mBody is its rigidbody; both stay null when
	/// nothing is found.
	/// </summary>
	protected internal Transform mRoot;
	protected Transform mParent;
	protected Rigidbody mBody;
	/// <summary>
	/// A default Plane has a zero normal, which GetPlane reads as no plane set.
	/// </summary>
	private Plane mPlane;
	/// <summary>
	/// When true, mPlane runs through the arc centre facing the body, and Snap puts the body on the
	/// arc instead of projecting it onto mPlane.
	/// </summary>
	private bool mArc;
	private float mArcRadius;
	private float mArcSign;
	/// <summary>
	/// Written by a PlaneToggle trigger on entry and cleared on exit, with mToggleCurrent and
	/// mToggleOther holding its two planes. IgnorePlane drops it, and so does any SetPlane or
	/// SetArc that passes its guards.
	/// </summary>
	internal IPlaneToggle mToggle;
	internal Plane mToggleCurrent;
	internal Plane mToggleOther;

	/// <summary>
	/// Non-zero asks FixedUpdate to swap between the toggle's two planes while a toggle is held;
	/// nothing in this class resets it.
	/// </summary>
	protected int mWantsToggle;

	protected bool mWantsRotate;
	protected RigidbodyConstraints mRotationConstraints;
	protected bool mAllowLocalRotationZ;
	/// <summary>
	/// Force size applied once along the plane normal in the next FixedUpdate and then reset to
	/// zero; zero or less means no push.
	/// </summary>
	protected float mWantsPush;
	protected PlaneToggle mInPlaneToggle;
	/// <summary>
	/// Nesting depth of IgnorePlane calls. While it is above zero, SetPlane and SetArc do nothing
	/// and GetPlane reports no plane.
	/// </summary>
	public int mIgnorePlaneCount;
	/// <summary>
	/// Extra cap on speed along the plane, used by CapSpeed only when above zero; it can only take
	/// effect when it is lower than maxSpeedXZ.
	/// </summary>
	[System.NonSerialized]
	public float capSpeedOverride;
	private PlaneWrapper mWrapper;
	protected bool mRising;

	public Rigidbody body
	{
		get { return mBody; }
	}

	public ref Plane plane
	{
		get { return ref mPlane; }
	}

	// The body's plane-space physics, added the first time it is asked for.
	public PlaneWrapper wrapper
	{
		get
		{
			if (mWrapper == null)
				mWrapper = GetComponent<PlaneWrapper>() ?? gameObject.AddComponent<PlaneWrapper>();
			return mWrapper;
		}
	}

	public Vector3 movement
	{
		get { return mBody.velocity; }
	}

	// Rising from the ground: a character body is not snapped to the ground until it falls.
	public void BeginRising()
	{
		mRising = true;
	}

	// Turns a vector about the vertical by the angle whose cosine is given.
	public static Vector3 ApproxRotate(float cos, Vector3 v)
	{
		// The sine is taken as the positive root, so the turn always goes the same way round, and
		// a cosine outside -1 to 1 gives a sine of 0. Example: cos 0 maps (1, 2, 0) to (0, 2, 1).
		float sin = Mathf.Sqrt(Mathf.Max(0f, 1f - cos * cos));
		return new Vector3(cos * v.x - sin * v.z, v.y, sin * v.x + cos * v.z);
	}

	public Vector3 GetNormal()
	{
		return mPlane.normal;
	}

	// The horizontal direction along the plane.
	public Vector3 GetTangent()
	{
		// Zero when the normal points straight up or down, because the cross product with up then
		// vanishes.
		return Vector3.Cross(mPlane.normal, Vector3.up).normalized;
	}

	// The plane's normal through the body.
	public Plane GetNormalPlane()
	{
		return new Plane(mPlane.normal, mRoot.position);
	}

	public void ResetParent()
	{
		// Records the root's current parent, which PullableBlock reads; null when there is no
		// root.
		mParent = mRoot != null ? mRoot.parent : null;
	}

	// The plane to keep to, when one is set and not ignored.
	public bool GetPlane(out Plane plane)
	{
		plane = mPlane;
		// The plane is copied out even when false is returned, so callers must check the result.
		return mIgnorePlaneCount == 0 && mPlane.normal != Vector3.zero;
	}

	public Vector3 velocity
	{
		get { return mBody.velocity; }
		set { mBody.velocity = value; }
	}

	// Physics off holds the body still; on, it moves again.
	public void SetPhysics(bool on)
	{
		mBody.isKinematic = !on;
	}

	public Vector3 HiddenVelocity
	{
		set
		{
			mBody.velocity = value;
		}
	}

	/// <summary>
	/// Re-anchors the plane through the root's present position and keeps its normal, so the plane
	/// passes through where the body is now.
	/// </summary>
	public void EnablePlaneToggle(Dispatcher sender)
	{
		isEnabled = true;
		
		if (mRoot != null)
		{
			mPlane = PlaneUtil.Normal_Plane(mRoot.position, mPlane.normal);
		}
	}
	
	public void DisablePlaneToggle(Dispatcher sender)
	{
		isEnabled = false;
	}
	
	/// <summary>
	/// Each call must be matched by one RestorePlane; the held toggle is dropped at once.
	/// </summary>
	public void IgnorePlane(Dispatcher sender)
	{
		++mIgnorePlaneCount;
		mToggle = null;
	}
	
	/// <summary>
	/// Going below zero is only logged and the count stays negative. GetPlane then keeps returning
	/// false until later IgnorePlane calls bring the count back to zero.
	/// </summary>
	public void RestorePlane(Dispatcher sender)
	{
		--mIgnorePlaneCount;
		
		if (mIgnorePlaneCount < 0)
		{
			Debug.LogError(name + "Invalid plane restore!" + mIgnorePlaneCount);
		}
	}

	/// <summary>
	/// Re-anchors the plane the same way as EnablePlaneToggle but leaves isEnabled alone; the body
	/// itself is not moved, since moving it is Snap's job.
	/// </summary>
	public void SnapToPlaneNow(Dispatcher sender)
	{
		if (mRoot != null)
		{
			mPlane = PlaneUtil.Normal_Plane(mRoot.position, mPlane.normal);
		}
	}

	protected override void Awake()
	{
		base.Awake();

		mRoot = Util.FindParentWithBody(transform);
		mBody = mRoot == null ? null : mRoot.rigidbody;
	}

	/// <summary>
	/// Handles the queued requests in this order: plane swap, turn to face the plane, push. A swap
	/// made here through SetPlane sets mWantsRotate, so the turn in the same step already uses the
	/// new normal.
	/// </summary>
	protected virtual void FixedUpdate()
	{
		var toggle = this.mToggle;
		
		if (mWantsToggle != 0 && toggle!=null)
		{
			// Normals are compared exactly. A body on the toggle's first plane moves to the
			// second; on the second plane, or on any other plane, it moves to the first.
			if (mToggleCurrent.normal == mPlane.normal)
			{
				SetPlane(mToggleOther);
            }
			else
			{
				SetPlane(mToggleCurrent);
			}
        }
		
		if (mWantsRotate)
		{
			var normal = mPlane.normal;
			// Turns the root so that its local -Z axis lines up with the plane normal, which means
			// its forward faces against the normal.
			mRoot.rotation = Quaternion.FromToRotation
            (
				-Vector3.forward, 
				normal
			);
            mWantsRotate = false;
		}
		
		if (mWantsPush > 0.0f)
		{
			// Uses the default force mode, so the push's effect depends on the body's mass.
			mBody.AddForce(mPlane.normal * mWantsPush);
			mWantsPush = 0.0f;
		}
	}
	/// <summary>
	/// Refused while the plane is ignored, and while this component is inactive unless force is
	/// true. On success it drops the held toggle and arc mode, queues the facing turn for
	/// FixedUpdate and reapplies the rotation constraints.
	/// </summary>
	public virtual void SetPlane(Plane plane, bool force = false)
	{
		if (mIgnorePlaneCount > 0) return;
		if (!isActiveAndEnabled && !force) return;
		mToggle = null;
		mPlane = plane;
		mArc = false;
		mWantsRotate = true;
		ApplyConstraint();
	}
	public virtual void SetArc(Vector3 center, float radius, float directionSign)
	{
		if (mIgnorePlaneCount > 0) return;
		if (!isActiveAndEnabled) return;
		mToggle = null;
		mArc = true;
		// The normal points from the centre toward the body, so the body must not sit exactly on
		// the centre or the normal is zero.
		mPlane = PlaneUtil.Normal_Plane(center, (mBody.position - center).normalized);
		mArcRadius = radius;
		mArcSign = directionSign;
		ApplyConstraint();
	}
	public virtual void ResetPlane()
	{
	}
	/// <summary>
	/// Subclasses override this to pick their own constraints; here it restores
	/// mRotationConstraints.
	/// </summary>
	public virtual void ApplyConstraint()
	{
		mBody.constraints = mRotationConstraints;
	}
	
	// make sure we are on the plane, e.g. after a discontinuity
	public void Snap()
	{
		if (mArc)
		{
			mBody.position = PlaneUtil.Intersect_Arc_Plane_Near(mBody.position, mArcRadius, mArcSign, mPlane);
		}
		else
		{
			mBody.position = PlaneUtil.Project_Point_Plane(mBody.position, mPlane);
		}
	}
	/// <summary>
	/// Caps speed along one direction in the plane, then caps vertical speed. The root-local XZ
	/// velocity is made unit length, turned a quarter turn by mapping (x, z) to (-z, 0, x), and
	/// tilted by the rotation from up to the plane normal. currentSpeed is the velocity's component
	/// along that vector.
	/// </summary>
	public void CapSpeed()
	{
		float currentSpeed;
		Vector3 planeVelocity;
		
		Vector3 localVelocity = mRoot.InverseTransformDirection(mBody.velocity);
		Vector2 localPlaneVelocity = new Vector2(localVelocity.x, localVelocity.z);
		
		// At or below kVelocitySlop the vector is not normalized, so a near-still body gives a
		// short direction and a scaled-down speed.
		if (localPlaneVelocity.sqrMagnitude > kVelocitySlop*kVelocitySlop)
		{
			localPlaneVelocity.Normalize();
		}
		
		planeVelocity = Quaternion.FromToRotation(Vector3.up, mPlane.normal) * new Vector3(-localPlaneVelocity.y, 0f, localPlaneVelocity.x);
		currentSpeed = Vector3.Dot(mBody.velocity, planeVelocity);

		// Only the component along planeVelocity changes: direction times (cap - currentSpeed) is
		// added. Example: unit direction, currentSpeed 12 and maxSpeedXZ 10 add -2 along it. The
		// branches are tried in order, so the override is reached only when the speed is within
		// maxSpeedXZ.
		if (currentSpeed > maxSpeedXZ)
		{
			var planeVelocityCapped = planeVelocity * maxSpeedXZ;
			var planeVelocityOld = planeVelocity * currentSpeed;
			mBody.velocity += planeVelocityCapped - planeVelocityOld;
		}
		else if (capSpeedOverride > 0 && currentSpeed > capSpeedOverride)
		{
			var planeVelocityCapped = planeVelocity * capSpeedOverride;
			var planeVelocityOld = planeVelocity * currentSpeed;
			mBody.velocity += planeVelocityCapped - planeVelocityOld;
		}
		else if (currentSpeed < -maxSpeedXZ)
		{
			var planeVelocityCapped = planeVelocity * -maxSpeedXZ;
			var planeVelocityOld = planeVelocity * currentSpeed;
			mBody.velocity += planeVelocityCapped - planeVelocityOld;
		}
		else if (capSpeedOverride > 0 && currentSpeed < -capSpeedOverride)
		{
			var planeVelocityCapped = planeVelocity * -capSpeedOverride;
			var planeVelocityOld = planeVelocity * currentSpeed;
			mBody.velocity += planeVelocityCapped - planeVelocityOld;
		}
		
		// Vertical speed cap.
		if(maxVelocityY > 0f && mBody.velocity.y > maxVelocityY)
			mBody.velocity = new Vector3(mBody.velocity.x, maxVelocityY, mBody.velocity.z);
		
		// Vertical speed-down cap.
		if(minVelocityY < 0f && mBody.velocity.y < minVelocityY)
			mBody.velocity = new Vector3(mBody.velocity.x, minVelocityY, mBody.velocity.z);
	}
	public void ClearVelocity()
	{
		mBody.velocity = Vector3.zero;
	}
	public void ResetBody()
	{
		mBody.velocity = Vector3.zero;
		mBody.angularVelocity = Vector3.zero;
		mBody.constraints = RigidbodyConstraints.None;
	}
	
	private Vector3 mStoredVelocity;
	private Vector3 mStoredAngularVelocity;
	/// <summary>
	/// Stores the current linear and angular velocity for a later RestoreVelocity; a second store
	/// overwrites the first.
	/// </summary>
	public void StoreVelocity()
	{
		mStoredVelocity = mBody.velocity;
		mStoredAngularVelocity = mBody.angularVelocity;
	}
	/// <summary>
	/// When av is omitted, the stored angular velocity is the zero vector.
	/// </summary>
	public void StoreVelocity(Vector3 v, [Optional] Vector3 av)
	{
		mStoredVelocity = v;
		mStoredAngularVelocity = av;
	}
	
	public void RestoreVelocity()
	{
		mBody.velocity = mStoredVelocity;
		mBody.angularVelocity = mStoredAngularVelocity;
	}

	public void AutoStoreRestoreVelocity(float storedVelocityRestoreThreshold, Vector3 ignoreDirection)
	{
		if(ignoreDirection != Vector3.zero)
		{
			// Only the horizontal part of the velocity counts. Example: ignoreDirection (1, 0, 0),
			// velocity (3, 5, 0) and threshold 2 give a dot of 3, so nothing is restored.
			float dotProduct = Vector3.Dot(ignoreDirection, new Vector3(mBody.velocity.x, 0f, mBody.velocity.z));
			// No restoring if we are moving, for example, up in a different plane.
			if(Mathf.Abs(dotProduct) >= storedVelocityRestoreThreshold)
				return;
		}
		RestoreVelocity();
	}
}
