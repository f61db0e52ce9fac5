/*
 * A throwable ball that lives on a movable plane in the 3D world, where pulling, throwing, socket
 * pulls and trigger contacts all work by shifting or rebuilding its Plane and passing it to
 * SetPlane. Start makes it kinematic and steps the plane forward until the ball is not behind it.
 * BeganPull frees the body, Throw launches it within the plane, and the socket calls switch
 * between a free push and a kinematic freeze. FixedUpdate reports a break whenever the ball moves
 * faster than breakSpeed.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public partial class Ball : PlaneBody, IThrowable, IBreaker, IGravitySocketPullee
{
	public float throwFactor = 3000f;
	public float breakSpeed = 0;

	Collider mCollider;
	ThrowHelper mThrower;
	Plug mPlug;
	bool mIsThrown = false;
	bool mIsHeld = false;
	bool mIsPullable = false;
	bool justBrokeObject = false;

	// The ball last thrown, and how long a weak point holds a ball still before sending it back.
	public class Manager
	{
		public Ball activeBall;
		public float restTime;
	}
	public static readonly Manager Mgr = new Manager();


	// START IGravitySocketPullee interface
	void IGravitySocketPullee.AddForce (Vector3 force)
	{
		// Zeroing velocity first makes each pull start from rest, and Acceleration mode ignores
		// the ball's mass.
		rigidbody.isKinematic = false;
		rigidbody.velocity = Vector3.zero;
		rigidbody.AddForce(force, ForceMode.Acceleration);
	}

	void IGravitySocketPullee.Freeze (Vector3 position, bool disablePlaneConstraints)
	{
		rigidbody.MovePosition(position);
		rigidbody.isKinematic = true;
		rigidbody.velocity = Vector3.zero;
	}

	bool IGravitySocketPullee.IsPullable ()
	{
		return mIsPullable;
	}

	MonoBehaviour IGravitySocketPullee.GetMonoBehaviour ()
	{
		return this;
	}
	// END IGravitySocketPullee interface



	// START IThrowable interface
	PlaneBody IThrowable.AsPlaneBody ()
	{
		return this;
	}

	GameObject IThrowable.GetColliderGroup ()
	{
		return gameObject;
	}

	bool IThrowable.CanPull ()
	{
		return !mIsHeld;
	}

	bool IThrowable.BeginLift ()
	{
		mIsHeld = true;
		return true;
	}

	void IThrowable.BeginPull (Plug plug)
	{
		// The plug is kept so Throw can read its pull speed, so BeginPull must run before Throw.
		mPlug = plug;
	}

	void IThrowable.BeganPull ()
	{
		rigidbody.isKinematic = false;
		mIsPullable = true;

		// The plane faces the parent's up axis, or world up when unparented, and passes through
		// the ball's current position.
		if (transform.parent != null)
		{
			plane = new Plane(transform.parent.up, transform.position);
		}
		else
		{
			plane = new Plane(Vector3.up, transform.position);
		}

		plane.Translate(0.25f * -plane.normal); // since the ball has a radius of 0.5

		SetPlane(plane, true);
		BeginRising();
	}

	void IThrowable.Throw (Vector3 direction)
	{
		Mgr.activeBall = this;
		// If the ball has ended up behind the plane, the plane first steps a quarter unit forward.
		if (plane.Distance(transform.position) < 0)
		{
			plane.Translate(0.25f * plane.normal);
			SetPlane(plane, true);
		}

		// The direction loses its part along the plane's normal and is normalized, so the launch
		// lies within the plane.
		direction = (direction - Vector3.Dot(direction, plane.normal) * plane.normal).normalized;
		Vector3 tangent = GetTangent();
		Vector3 normal = GetNormal();
		float pullSpeed = mPlug.GetPullSpeed();

		// pullSpeed ranges from 0 to 1
		rigidbody.velocity = Vector3.zero;
		// Acceleration acts over one physics step, so pull speed 0.5 with the default 3000 gives
		// 1500, about 30 units/s at a 0.02 s step.
		rigidbody.AddForce(direction * pullSpeed * throwFactor, ForceMode.Acceleration);

		mIsThrown = true;
		mIsHeld = false;
		mIsPullable = false;

		BeginRising();
	}
	// END IThrowable interface



	// START IBreaker interface
	void IBreaker.OnBreak ()
	{
		// The flag, held for one frame by OnBreakCoro, stops repeated calls in that frame from
		// starting more coroutines; StartCoroutine needs an active object.
		if (gameObject.activeInHierarchy && justBrokeObject == false)
		{
			StartCoroutine("OnBreakCoro");
		}
	}

	IEnumerator OnBreakCoro()
	{
		justBrokeObject = true;
		yield return null;
		justBrokeObject = false;
	}
	// END IBreaker interface



	void Start ()
	{
		mCollider = collider;
		// The starting distance is minus half the scale vector's length, about -0.87 for scale
		// (1,1,1).
		plane.distance = -0.5f * transform.localScale.magnitude;
		rigidbody.isKinematic = true;
		mThrower = new ThrowHelper(this);

		// Steps the plane forward a quarter unit at a time until the ball's position is no longer
		// behind it.
		while (plane.Distance(transform.position) < 0)
		{
			plane.Translate(0.25f * plane.normal);
			SetPlane(plane, true);
		}

		SetPlane(plane, true);
	}

	protected override void FixedUpdate ()
	{
		base.FixedUpdate();

		// With the default breakSpeed of 0, any motion at all reports a break on every physics
		// step.
		if (rigidbody.velocity.magnitude > breakSpeed) {
			((IBreaker)this).OnBreak ();
		}
	}

	void OnTriggerEnter (Collider c)
	{
		if (c.isTrigger || !enabled)
		{
			// not a physics collider
			return;
		}

		float dt = Time.deltaTime;
		// A zero delta time, as when paused, skips contact handling entirely.
		if (dt == 0)
		{
			return;
		}

		bool hasTriangle = false;
		// Colliders with a Triangle child are handled like colliders whose up axis faces the plane
		// normal.
		Triangle t = c.GetComponentInChildren<Triangle>();
		if (t != null)
		{
			hasTriangle = true;
		}

		// NOTE: assumes mParent and body.parent are kept in sync
		Plane normalPlane = GetNormalPlane();

		Transform cTrans = c.transform;
		Quaternion cRot = cTrans.rotation;
		Vector3 cPos = cTrans.position;
		Vector3 cd = cPos - transform.position;
		// A dot product above 0.9 means the collider's right or up axis lies within about 26
		// degrees of the plane normal.
		bool is2DXCollider = Mathf.Abs(Vector3.Dot(cRot*Vector3.right, normalPlane.normal)) > 0.9f;
		Vector3 up = cRot * Vector3.up;
		bool is2DYCollider = hasTriangle || Mathf.Abs(Vector3.Dot(up, normalPlane.normal)) > 0.9f;


		// Half the current speed becomes the distance the plane shifts on contact.
		float bounce = rigidbody.velocity.magnitude * 0.5f;


		// Physically simulate 2D X collision
		if (!is2DXCollider && normalPlane.SignedDistanceAlongNormalTo(cPos) < 0f)
		{
			// For colliders not edge-on along x whose centre lies behind the normal plane, the
			// plane moves by the bounce distance along the rotated up axis and handling ends.
			GetPlane(out plane);
			plane.Translate((rigidbody.inertiaTensorRotation * Vector3.up).normalized * bounce);
			SetPlane(plane, true);
			return;
		}

		// determine and record contact direction
		if (Mathf.Abs(Vector3.Dot(cd, normalPlane.normal)) > 2 * mCollider.bounds.extents.y)
		{
			// too far behind/ahead
			return;
		}

		// it is a collision!

		Vector3 n;
		// For platforms, the normal is flipped according to the collider's side of the normal
		// plane and its up axis. The plane then tilts, backs off by the bounce distance and steps
		// a quarter unit toward the collider's forward side.
		if (is2DYCollider)
		{
			n = normalPlane.normal;
			if (Vector2.Dot( normalPlane.SignedDistanceAlongNormalTo(cPos) * (Vector2)(cTrans.rotation * Vector2.up), Vector3.up) < 0)
			{
				n = -n;
			}
			// try to support platforms at an angle
			float nz = n.z / (Mathf.Abs(n.x) + Mathf.Abs(n.z));
			float c2 = Mathf.Cos(2 * Mathf.PI * nz);
			GetPlane(out plane);
			plane.normal = ApproxRotate(c2, plane.normal);
			plane.Translate( -bounce * plane.normal);
			plane.Translate(Mathf.Sign(Vector3.Dot( cTrans.rotation * Vector3.forward, cPos - transform.position)) * 0.25f * plane.normal);
			SetPlane(plane, true);

			return;
		}

		if (is2DXCollider)
		{
			// An x edge-on collider under an object tagged EdgeAreaClear moves the plane to that
			// object's z offset and stops the ball.
			Transform edgeArea = Hierarchy.GetParentTransformWithTag(cTrans, "EdgeAreaClear");
			if (edgeArea != null)
			{
				GetPlane(out plane);
				plane.distance = edgeArea.position.z - transform.position.z;
				SetPlane(plane, true);
				rigidbody.velocity = Vector3.zero;
			}
		}

		return;
	}

	void Update ()
	{
		// Keeps body in step with the transform whenever x or y differ; z is not compared.
		if (transform.position.x != body.position.x || transform.position.y != body.position.y)
		{
			body.MovePosition(transform.position);
		}
	}

	void OnDestroy()
	{
		ResetParent();
	}

	// Shrinks the ball away over deflateTime, then tells the caller.
	public IEnumerator CoDeflate(System.Action onDeflated)
	{
		const float deflateTime = 0.5f;
		Vector3 scale = transform.localScale;
		for (float t = 0; t < deflateTime; t += Time.deltaTime)
		{
			transform.localScale = scale * (1f - t / deflateTime);
			yield return null;
		}
		transform.localScale = Vector3.zero;
		if (onDeflated != null)
			onDeflated();
	}
}
