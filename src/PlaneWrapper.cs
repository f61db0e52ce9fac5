/*
 * The plane-space view of a PlaneBody: pos and vel in the coordinates of its plane (x along the
 * plane, y up, z away from the plane along its normal), read from and written to the body's
 * Rigidbody. Each fixed step the body's ax (scaled by mass over stressMass), its extra gravity
 * (gravityMultiplier) and the push velocities act on it; drag and mass are the Rigidbody's.
 */
using UnityEngine;

public class PlaneWrapper : MonoBehaviour
{
	public class Body
	{
		PlaneWrapper mWrapper;

		public float ax;
		public float gravityMultiplier = 1f;
		public float stressMass;
		public bool AutoInterpolate = true;

		public Body(PlaneWrapper wrapper)
		{
			mWrapper = wrapper;
		}

		public float drag
		{
			get { return mWrapper.rigid.drag; }
			set { mWrapper.rigid.drag = value; }
		}

		public float mass
		{
			get { return mWrapper.rigid.mass; }
			set { mWrapper.rigid.mass = value; }
		}

		// Gravity in plane space.
		public Vector3 localGravity
		{
			get { return mWrapper.rigid.useGravity ? mWrapper.ToPlane(Physics.gravity) : Vector3.zero; }
		}

		public void ResetStressMass()
		{
			stressMass = mass;
		}

		// Leaves the ground: no ground plane, and the body rises free of the ground snap.
		public void Off()
		{
			mWrapper.onGroundPlane = null;
			mWrapper.mPlaneBody.BeginRising();
		}

		public void ResetAnimation()
		{
			ax = 0f;
			AutoInterpolate = true;
		}

		// The plane-space normal of the ground below a plane-space point, zero where there is none.
		public Vector3 PointIsFlatForces(Vector3 point)
		{
			RaycastHit hit;
			Vector3 up = mWrapper.axisY;
			if (Physics.Raycast(new Ray(mWrapper.ToWorld(point) + up * CharacterBody.kCastSlop, -up), out hit, CharacterBody.kGroundCastDistance, Layers.DefaultMask))
				return mWrapper.ToPlane(hit.normal);
			return Vector3.zero;
		}
	}

	public bool worldObject;

	[System.NonSerialized] public Vector3 pushVelocity;
	[System.NonSerialized] public Vector3 solidPushVelocity;
	[System.NonSerialized] public PlaneWrapper onGroundPlane;
	[System.NonSerialized] public PlaneWrapper onLeftPlane;
	[System.NonSerialized] public PlaneWrapper onRightPlane;
	[System.NonSerialized] public bool isHangingOnLeft;
	[System.NonSerialized] public bool isHangingOnRight;
	[System.NonSerialized] public bool inGroundedTrigger;

	internal PlaneBody mPlaneBody;
	Body mBody;

	public Body body
	{
		get { return mBody ?? (mBody = new Body(this)); }
	}

	public float mass
	{
		get { return body.mass; }
	}

	Rigidbody rigid
	{
		get { return mPlaneBody.body; }
	}

	Vector3 axisN
	{
		get
		{
			var n = mPlaneBody.plane.normal;
			return n == Vector3.zero ? Vector3.back : n;
		}
	}

	internal Vector3 axisX
	{
		get
		{
			var x = Vector3.Cross(axisN, Vector3.up);
			return x.sqrMagnitude < 1e-6f ? transform.right : x.normalized;
		}
	}

	internal Vector3 axisY
	{
		get { return Vector3.Cross(axisX, axisN); }
	}

	public Vector3 ToPlane(Vector3 world)
	{
		return new Vector3(Vector3.Dot(world, axisX), Vector3.Dot(world, axisY), Vector3.Dot(world, axisN));
	}

	Vector3 ToWorld(Vector3 local)
	{
		return axisX * local.x + axisY * local.y + axisN * local.z;
	}

	// Facing along the plane's x axis.
	public bool normal
	{
		get { return Vector3.Dot(transform.right, axisX) * transform.localScale.x >= 0f; }
	}

	public Vector3 pos
	{
		get { var p = ToPlane(rigid.position); p.z += mPlaneBody.plane.distance; return p; }
		set { rigid.position = ToWorld(new Vector3(value.x, value.y, value.z - mPlaneBody.plane.distance)); }
	}

	public Vector3 vel
	{
		get { return ToPlane(rigid.velocity); }
		set { rigid.velocity = ToWorld(value); }
	}

	void Awake()
	{
		mPlaneBody = GetComponent<PlaneBody>();
	}

	void FixedUpdate()
	{
		var r = rigid;
		if (r == null || r.isKinematic)
			return;
		var b = body;
		var effectiveMass = b.stressMass > 0f ? b.stressMass : b.mass;
		var accel = ToWorld(new Vector3(b.ax * b.mass / effectiveMass, 0f, 0f) + (b.gravityMultiplier - 1f) * b.localGravity);
		if (accel != Vector3.zero)
			r.AddForce(accel, ForceMode.Acceleration);
		var push = pushVelocity + solidPushVelocity;
		if (push != Vector3.zero)
			r.position += ToWorld(push) * Time.fixedDeltaTime;
	}
}
