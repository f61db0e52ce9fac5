using UnityEngine;

public class CordySwing : ReloadableMonoBehaviour, ICordyController
{
	const float maxPullTime = 1.5f;
	
	public float plugHookeWhenVertical;
	public float plugHookeWhenHorizontal;
	public float mysteriousEnergyGain;
	public float impulselessPullFactor;
	public float airControlHorizontalAcceleration;
	public float breakVelocity;
	public float extraGravity;

	Cordy mCordy;
	CordyThrow mCordyThrow;
	CordyJump mJump;
	Outlet mTarget;
	Collider mTargetCollider;
	Plug mPlug;
	bool mDetachRequested;
	float maxPullDist;
	float pullSpeedFactor;
	float pullTime;
	bool justBrokeObject;

	// Hangs on the outlet the plug went into: it pulls the player to it.
	public void SwingTo(Outlet outlet)
	{
		mTarget = outlet;
		mTargetCollider = outlet.GetComponent<Collider>();
		pullTime = 0f;
		pullSpeedFactor = outlet.swingPullSpeedFactor > 0f ? outlet.swingPullSpeedFactor : 1f;
		mCordy.RequestController(this, true);
	}

	// Lets go of the outlet; the cord comes back.
	public void Unswing()
	{
		if (mTarget == null)
			return;

		mTarget = null;
		mTargetCollider = null;
		mCordyThrow.Leave();
	}


	public void InitializeController(Cordy cordy)
	{
		mCordy = cordy;
		mCordyThrow = cordy.GetComponent<CordyThrow>();
	}
	
	public void EnterController(ICordyController previousController)
	{
		if (mTarget)
		{
			enabled = true;
		}

		justBrokeObject = false;
	}
	
	public void FixedUpdateController()
	{
		if (mDetachRequested && mTarget != null)
		{
			mTarget.Lower();
			mDetachRequested = false;
		}

		if (!mTarget || !mTargetCollider || !mTargetCollider.enabled)
		{
			if (enabled)
			{
				Unswing();
				mCordy.RequestController(mCordy.controller_jump, false);
			}
			else
			{
				mCordy.RequestController(mCordy.controller_walk ? mCordy.controller_walk as ICordyController: mCordy.controller_jump, false);
			}

			return;
		}

		AirControl();

		PullCordy();
	}

	public void LeaveController(ICordyController nextController)
	{
		enabled = false;
		Unswing();
	}

	// The cord pulls like a critically damped spring, stiffer the more upright it is, against the
	// extra gravity, lifting the player off the ground; at the outlet, or after maxPullTime, it lets go.
	void PullCordy()
	{
		float dt = FixedUpdateHandler.DeltaTime;
		Vector3 toOutlet = mTarget.transform.position - mCordy.transform.position;
		pullTime += dt;

		if (toOutlet.magnitude < 0.5f || pullTime >= maxPullTime)
		{
			Unswing();
			return;
		}

		if (mCordy.IsGrounded && toOutlet.y > 0f)
			mCordy.plane.body.Off();

		float hooke = Mathf.Lerp(plugHookeWhenHorizontal, plugHookeWhenVertical, Mathf.Abs(toOutlet.normalized.y));
		mCordy.body.velocity += (toOutlet * hooke * pullSpeedFactor - mCordy.body.velocity * 2f * Mathf.Sqrt(hooke * pullSpeedFactor) + Vector3.down * extraGravity) * dt;
	}

	void AirControl()
	{
		mCordy.plane.vel += new Vector3(mCordy.input.power * airControlHorizontalAcceleration * FixedUpdateHandler.DeltaTime, 0f, 0f);
	}
}
