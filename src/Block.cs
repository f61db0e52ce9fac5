/*
 * A pushable block that drives itself back onto its plane at a capped constant speed on each
 * physics step while no pusher touches it, turning slowly about z. AutoPusher calls AddPusher, and
 * any positive count pauses restoration and resets a 0.15-second warm-up that must pass before
 * restoration resumes. Hitting a GroundConstraint raises the restoring power. A rotor shock-wave
 * effect spawns at most once every two seconds while the block moves.
 */
using UnityEngine;

public class Block : PlaneBody
{
	protected const float AUDIO_PLAY_MIN_INTERVAL = 2f;

	public float restorationPower = 1000f;
	public float fallingRestorationPower = 250f;
	public float fallingThreshold = 3.5f;
	public float restorationElevationRate = 5f;

	/// <summary>
	/// Number of active pushers; restoration runs only while this is zero.
	/// </summary>
	protected int mPusherCount;
	protected Transform mRotor;
	protected bool mGrounded;
	protected float mWarmUp;
	protected float mTimeSinceLastAudioPlay;
	protected float mFallPowerExtra;
	protected int mGroundCount;
	protected int mLastGroundCount;
	protected float mGroundSlop;

	public void AddPusher()
	{
		mPusherCount++;
	}

	public void RemovePusher()
	{
		// The count stops at zero, so extra removals leave it there.
		mPusherCount--;
		if (mPusherCount < 0)
		{
			mPusherCount = 0;
		}
	}

	// Whether the root stands on this block's plane.
	public bool IsOnMyPlane (Transform root)
	{
		Plane p;
		return GetPlane(out p) && Mathf.Abs(p.SignedDistanceAlongNormalTo(root.position)) <= kPositionSlop;
	}

	public override void SetPlane (Plane p, bool force = false)
	{
		base.SetPlane(p, force);
	}

	protected virtual void Start ()
	{
		mRotor = transform.Find("Rotor");
	}

	protected override void FixedUpdate ()
	{
		base.FixedUpdate();
		ComputeGrounded();

		if (mPusherCount > 0)
		{
			// Resetting the warm-up makes restoration wait another 0.15 s after the last pusher
			// leaves.
			mWarmUp = 0;
			return;
		}

		Plane p;
		if (!GetPlane(out p))
		{
			return;
		}

		const float warmUpThreshold = 0.15f;
		if (mWarmUp < warmUpThreshold)
		{
			mWarmUp += Time.deltaTime;
			return;
		}

		Vector3 finalVelocity;

		float restorePower = restorationPower + mFallPowerExtra;

		// use constant velocity logic
		float distance = p.SignedDistanceAlongNormalTo(body.position);
		float velocity = restorePower*Time.deltaTime/5; // surely there is not a Block that is more than 5 units away from it's plane
		// Caps speed so one step cannot overshoot: power 1000 at dt 0.02 gives 4 units/s, or 0.08
		// per step, and a gap of 0.05 lowers it to 2.5.
		if (velocity * Time.deltaTime > Mathf.Abs(distance))
		{
			velocity = Mathf.Abs(distance) / Time.deltaTime;
		}

		Vector3 down = p.normal.normalized; // signed distance will be negative for everything above
		// A positive distance flips the sign, so the block moves against the normal, toward the
		// plane.
		if (distance > 0)
		{
			velocity = -velocity;
		}
		finalVelocity = velocity * down;

		body.velocity = finalVelocity;

		Vector3 euler = body.rotation.eulerAngles;
		// Rebuilding the rotation from z alone clears any x and y tilt while adding
		// restorationElevationRate degrees per second about z.
		body.MoveRotation(Quaternion.Euler(0, 0, euler.z + restorationElevationRate * Time.fixedDeltaTime));

		// play sound if it has a rotor (it should)
		mTimeSinceLastAudioPlay += Time.deltaTime;
		// Any nonzero speed counts as moving, including the slow final approach.
		bool moving = Mathf.Abs(velocity * Time.deltaTime) > 0;
		if (moving && mTimeSinceLastAudioPlay > AUDIO_PLAY_MIN_INTERVAL)
		{
			if (mRotor != null)
			{
				Transform shockWave = Particles.ForceInstantiate("RotorShockWave");
				shockWave.parent = Core.WorldTransform;
				shockWave.localScale = Vector3.one;
				Vector3 pos = mRotor.position;
				// The effect sits one unit past the plane's distance on z.
				pos.z = plane.distance + 1f;
				shockWave.position = pos;
				mTimeSinceLastAudioPlay = 0f;
			}
			else
			{
				Debug.Log("Block.cs, fixedUpdate, mRotor == null");
			}
		}
	}

	void OnTriggerEnter (Collider c)
	{
	}

	protected virtual void ComputeGrounded()
	{
	}


	void OnCollisionEnter(Collision collision)
	{
		if (collision.collider.GetComponent<GroundConstraint>() != null)
		{
			// With the defaults each such collision adds 250 × 3.5 = 875, and the extra
			// accumulates across collisions.
			mFallPowerExtra += fallingRestorationPower * fallingThreshold;
		}
	}
}
