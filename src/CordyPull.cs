/*
 * Grab controller for pushing and pulling. Sensor callbacks note a pullable in reach, turn on the
 * PullHook, raise the body's stress mass and, with grab held, ask for this controller. Each step,
 * FixedUpdateController returns control to walking once grab is released and keeps the target
 * pulled from its side. It holds the player idle with idleDrag while mIsGroundedTimer runs, and
 * afterwards moves the player by the hook and sets its speed from input. Leaving restores the drag
 * and lets the target go.
 */
using UnityEngine;

public class CordyPull : ReloadableMonoBehaviour, ICordyController, IPuller
{
	public enum State
	{
		Idle,
		Pushing,
		Pulling
	}

	[System.Serializable]
	public class SlopeBoostParams
	{
		public float maxSpeed;
		public float multifier;
	}

	/// <summary>
	/// Seconds the player stays idle after touching a pullable while not yet pulling, or after
	/// losing one in the air.
	/// </summary>
	const float GROUND_TIMER_MAX = 0.5f;

	public float idleDrag;
	public float forceX;
	public SlopeBoostParams slopeBoost;

	Cordy mCordy;

	float mOrigDrag;
	PullHook mPullHook;
	IPullable mPullTarget;
	bool mIsLeftFromCordy;
	State mState;
	float mIsGroundedTimer;
	bool mIdleDragged;

	// Lets go of the pulled target.
	public void ClearPullTarget()
	{
		if (mPullTarget != null)
			mPullTarget.detach();
		mPullTarget = null;
	}


	public Vector3 LinearVelocity
	{
		get { return mCordy.body.velocity; }
	}

	public void InitializeController(Cordy cordy)
	{
		mCordy = cordy;
		// Kept so the idle drag can be undone.
		mOrigDrag = mCordy.plane.body.drag;
		mPullHook = cordy.GetComponentInChildren<PullHook>();
	}

	// The hooked target follows the player, from the side it is on.
	void CheckPullDirection()
	{
		if (mPullTarget == null || !mPullHook.isActiveAndEnabled)
			return;

		mIsLeftFromCordy = mPullTarget.Root.position.x < mCordy.transform.position.x;
		mPullTarget.EnablePull(true, this);
	}

	public void EnterController(ICordyController previousController)
	{
		enabled = true;
	}

	public void FixedUpdateController()
	{
		if (!mCordy.input.ButtonStay(Cordy.InputButtons.grab))
			mCordy.RequestController(mCordy.controller_walk, false);

		CheckPullDirection();

		mIsGroundedTimer -= FixedUpdateHandler.DeltaTime;

		// A node target sets 0.005, which any fixed step longer than that uses up, so the next
		// step no longer holds idle.
		if (mIsGroundedTimer > 0f)
		{
			mState = State.Idle;
			mPullHook.enabled = false;
			mIdleDragged = true;
			mCordy.plane.body.ax = 0f;
			mCordy.plane.body.drag = idleDrag;
			return;
		}
		else if (mIdleDragged)
		{
			mCordy.plane.body.drag = mOrigDrag;
			mIdleDragged = false;
		}

		// Only a push that can no longer go on falls back to idle. Any other case, including the
		// idle state once the timer runs out, pulls.
		if ((mCordy.input.ButtonStay(Cordy.InputButtons.grab) && mState != State.Idle && mCordy.IsGrounded && !mCordy.LiftingSomething) && mState != State.Pulling)
		{
			if (mState == State.Pushing)
			{
				if (!mCordy.IsGrounded || mCordy.LiftingSomething || !mPullTarget.breakable)
				{
					mState = State.Idle;
					mPullHook.enabled = false;
					mCordy.plane.body.drag = idleDrag;
					mIdleDragged = true;
				}
			}
		}
		else
		{
			var pullSpeed = mCordy.input.power * forceX;
			// The player shifts by the hook's power times damping, and its horizontal speed
			// becomes input power times forceX.
			mCordy.plane.pos = new Vector3(mPullHook.power * mPullHook.damping + mCordy.plane.pos.x, mCordy.plane.pos.y, 0f);
			mCordy.plane.vel = new Vector3(pullSpeed, mCordy.plane.vel.y);

			mState = State.Pulling;

			mPullHook.enabled = false;
			mPullHook.Move(FixedUpdateHandler.DeltaTime, mCordy.plane.pos);
		}
	}

	public void LeaveController(ICordyController nextController)
	{
		enabled = false;

		mCordy.plane.body.drag = mOrigDrag;
		mState = State.Idle;
		mPullHook.enabled = false;
		ClearPullTarget();
	}

	void OnSensorEnterOrStay(Collider c)
	{
		var body = c.GetComponentInParent<PlaneBody>();

		if (body != null)
		{
			var plat = body.GetComponent<PlaneWrapper>();

			if (plat != null && !plat.worldObject)
				mCordy.plane.onGroundPlane = plat;
		}

		var pullable = c.GetComponentInParent<IPullable>();

		if (pullable != null)
		{
			mPullTarget = pullable;

			// Set to the larger of the target's scaled mass and the player's, only while the hook
			// is still off, so once per approach.
			if (!mPullHook.isActiveAndEnabled)
				mCordy.plane.body.stressMass = Mathf.Max(pullable.body.mass * mPullTarget.pullMassFactor, mCordy.plane.mass);

			mPullHook.enabled = true;

			// Holding the grab at a pullable takes hold of it.
			if (mCordy.input.ButtonStay(Cordy.InputButtons.grab))
				mCordy.RequestController(this, false);

			if (pullable.isNode)
				mIsGroundedTimer = 0.005f;
			else if (mCordy.controller != this)
				mIsGroundedTimer = GROUND_TIMER_MAX;
		}
	}

	void OnSensorExit(Collider c)
	{
		// Ignored inside a grounded trigger. In the air, the idle timer restarts; on the ground,
		// the target is let go and the stress mass is reset. Either way, the target is forgotten.
		if (c.GetComponentInParent<IPullable>() != null && !mCordy.plane.inGroundedTrigger)
		{
			if (!mCordy.IsGrounded)
			{
				mIsGroundedTimer = GROUND_TIMER_MAX;
			}
			else
			{
				if (mPullTarget != null)
					mPullTarget.detach();

				mPullHook.enabled = false;
				mState = State.Idle;
				mCordy.plane.body.ResetStressMass();
			}

			mPullTarget = null;
		}
	}
}
