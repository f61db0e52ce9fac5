/*
 * Ground controller for the player. Each fixed step, FixedUpdateController pushes back against
 * motion opposite the facing, accelerates with input and picks a speed cap. It limits speed
 * differently on the ground and in the air, slows down without input, arms a breaker after a few
 * steps at breaking speed, and turns a queued break into a jump or super jump. It also chooses
 * run, turn, decelerate and idle animations and pushes off a wall the player hangs on. Sensor
 * callbacks track the ground platform; leaving stops animations, restores drag and, off the
 * ground, gives a sideways push.
 */
using System.Collections.Generic;
using UnityEngine;

public class CordyWalk : ReloadableMonoBehaviour, ICordyController
{
	public event Delegates.Action onWalk;

	[System.Serializable]
	public class SlopeBoostParams
	{
		public float maxSpeed;
		public float multifier;
		public float liftingMultifier;
	}

	[System.Serializable]
	public class ObstacleCollisionParams
	{
		public float forcePower;
	}

	public float naturalMaxSpeed;
	public float slopeMaxSpeed;
	public float breakObjectEnterSpeed;
	public float breakObjectExitSpeed;
	public float liftingDrag;
	public float unhinderedDrag;
	public float inputDisabledIdleDrag;
	public float forceXAccelerate;
	public float forceXDecelerateSlow;
	public float forceXDecelerateFast;
	public float forceXDecelerateTurning;
	public float liftingExtraGravity;
	public float maxPushBoostSpeed;
	public float pushBoostFactor;
	public SlopeBoostParams slopeBoostUp;
	public SlopeBoostParams slopeBoostDown;
	public float boostBlendTime;
	public ObstacleCollisionParams obstacleCollision;

	Cordy mCordy;
	CordyFX fx;
	float mOrigDrag;
	bool canBreakObjectNow;
	int breakerDelay;
	float mBoostTimer;
	bool mDecelerating;
	bool mJumpQueued;
	bool mInstantBoostQueued;
	int mNotGroundedCount;
	List<PlaneBody> mNearbyBlocks;
	CordyThrow mThrowState;

	/// <summary>
	/// A cap above zero replaces maxSpeed and sets unhindered drag; ResetSpeedCap clears it.
	/// </summary>
	struct SpeedCap
	{
		public int mCurrentCap;
		public float mTick;
	}

	SpeedCap mSpeedCap;

	CordyInput mCordyInput;

	MoveWithPlatforms mMoveWithPlatforms;

	bool mInController;

	[System.NonSerialized]
	public bool controlsStartedUpsideDown;

	public void Smack(Vector3 force, ForceMode mode)
	{
		mCordy.body.AddForce(force, mode);
	}


	public void InitializeController(Cordy cordy)
	{
		mCordy = cordy;
		mCordyInput = mCordy.input;
		mOrigDrag = mCordy.plane.body.drag;
		mMoveWithPlatforms = mCordy.GetComponent<MoveWithPlatforms>();
		fx = cordy.fx;
	}
	
	public void EnterController(ICordyController previousController)
	{
		enabled = true;
		mInController = true;
	}
	
	public void FixedUpdateController()
	{
		bool inputSensed = Mathf.Abs(mCordyInput.power) > 0f;
		bool onSlopeWhileNoInput = false;
		var direction = mCordy.direction;
		// True when the facing flag equals inputDirectionIsRight.
		var inversedRun = direction == mCordy.inputDirectionIsRight;
		var noInputDecelerate = mCordyInput.forceDecelerate;

		float decelerateForce = forceXDecelerateSlow;

		// Grounded and not lifting, motion against the facing is slowed by half of
		// forceXAccelerate, otherwise by forceXDecelerateTurning; in the air or while lifting, by
		// a quarter. With forceXAccelerate 40, that is 20 or 10 per second.
		if (mCordy.IsGrounded && !mCordy.LiftingSomething)
		{
			if (Mathf.Sign(mCordy.plane.vel.x) != (direction ? 1 : -1) && mCordy.plane.vel.x != 0f)
				decelerateForce = forceXAccelerate * 0.5f;
			else
				decelerateForce = forceXDecelerateTurning;
		}
		else
		{
			decelerateForce = forceXAccelerate * 0.25f;
		}

		// This step is not clamped at zero, so it can carry the speed past it.
		if (!direction && mCordy.plane.vel.x > 0f)
			mCordy.plane.vel = new Vector3(mCordy.plane.vel.x - decelerateForce * FixedUpdateHandler.DeltaTime, mCordy.plane.vel.y);
		else if (direction && mCordy.plane.vel.x < 0f)
			mCordy.plane.vel = new Vector3(mCordy.plane.vel.x + decelerateForce * FixedUpdateHandler.DeltaTime, mCordy.plane.vel.y);

		// Acceleration scales with the input's size, not its sign.
		if (inputSensed)
			mCordy.plane.vel = new Vector3(mCordy.plane.vel.x + (direction ? 1f : -1f) * Mathf.Abs(mCordyInput.power) * forceXAccelerate * FixedUpdateHandler.DeltaTime, mCordy.plane.vel.y);

		bool curDirection = direction;
		// Break dancing caps at naturalMaxSpeed, sticking to walls at half of slopeMaxSpeed, and
		// otherwise at slopeMaxSpeed.
		float maxSpeed = mCordy.breakDancing ? naturalMaxSpeed : mCordy.isStickedToWalls ? slopeMaxSpeed * 0.5f : slopeMaxSpeed;

		var breakingSpeed = mCordy.ManySpeed(breakObjectEnterSpeed);

		//max speed caps
		if (mSpeedCap.mCurrentCap > 0)
		{
			mSpeedCap.mTick = 1f;
			maxSpeed = mSpeedCap.mCurrentCap;
			mCordy.plane.body.drag = unhinderedDrag;
		}

		if (mCordy.breakDancing)
		{
			// Above the target platform, sparks fly while faster than 70% of the cap and heading
			// toward its x; at or below it, the player is held at that x.
			if (mCordy.plane.pos.y > mCordy.breakDancingTargetPlatform.pos.y)
			{
				if (Mathf.Abs(mCordy.plane.vel.x) > maxSpeed * 0.7f)
				{
					if ((mCordy.plane.pos.x < mCordy.breakDancingTargetPlatform.pos.x) == (mCordy.plane.vel.x >= 0f))
					{
						fx.PlayWalkSparks(mCordy.plane.vel.x);
					}
				}
			}
			else
			{
				mCordy.plane.pos = new Vector3(mCordy.breakDancingTargetPlatform.pos.x, mCordy.plane.pos.y, 0f);
			}
		}

		// Sparks fly on the ground at breaking speed in either direction.
		if (breakingSpeed <= mCordy.plane.vel.x && mCordy.plane.vel.x >= 0f)
		{
			if (mCordy.IsGrounded)
				fx.PlayWalkSparks(mCordy.plane.vel.x);
		}
		else if (breakingSpeed <= -mCordy.plane.vel.x && mCordy.plane.vel.x <= 0f)
		{
			if (mCordy.IsGrounded)
				fx.PlayWalkSparks(mCordy.plane.vel.x);
		}

		if (mMoveWithPlatforms.hasFrictionPlatform)
			mMoveWithPlatforms.UpdateMove(FixedUpdateHandler.DeltaTime);

		// With input on the ground, when PointIsFlatForces one unit to the left (right when
		// plane.normal is false) has positive y, ax is set against a quarter of the sideways
		// gravity.
		if (inputSensed && mCordy.IsGrounded && mCordy.plane.body.PointIsFlatForces(mCordy.plane.pos - ((mCordy.plane.normal ? 1f : -1f) * Vector3.right)).y > 0f)
			mCordy.plane.body.ax = -mCordy.plane.body.localGravity.x * 0.25f * (mCordy.plane.normal ? 1f : -1f);

		// On the ground, or four or more steps off it, gravity is normal and, with input, speed is
		// clamped to maxSpeed.
		if (!onSlopeWhileNoInput && !mCordy.LiftingSomething && (mCordy.IsGrounded || mNotGroundedCount >= 4))
		{
			mCordy.plane.body.gravityMultiplier = 1f;

			if (inputSensed)
			{
				if (Mathf.Abs(mCordy.plane.vel.x) > maxSpeed)
					mCordy.plane.vel = new Vector3(Mathf.Sign(mCordy.plane.vel.x) * maxSpeed, mCordy.plane.vel.y);
			}
		}
		else
		{
			mCordy.plane.body.gravityMultiplier = 2f;

			// In the air, gravity doubles. The limit is naturalMaxSpeed when inversedRun or break
			// dancing. When stuck to walls, capped, or already above 1.025 times naturalMaxSpeed,
			// the current speed is kept, but at least natural. Example with natural 10: 12 stays
			// 12, and 10.2 drops to 10.
			var speedLimit = inversedRun || mCordy.breakDancing ? naturalMaxSpeed : mCordy.isStickedToWalls || mSpeedCap.mCurrentCap > 0 || Mathf.Abs(mCordy.plane.vel.x) > mCordy.controller_walk.naturalMaxSpeed * 1.025f ? Mathf.Max(Mathf.Abs(mCordy.plane.vel.x), naturalMaxSpeed) : naturalMaxSpeed;

			if (Mathf.Abs(mCordy.plane.vel.x) > speedLimit)
				mCordy.plane.vel = new Vector3(Mathf.Sign(mCordy.plane.vel.x) * speedLimit, mCordy.plane.vel.y);
		}

		// Cleared on each step.
		mCordy.plane.solidPushVelocity = new Vector3();

		bool idleBreaking = false;

		if (!inputSensed)
		{
			if (!mCordyInput.ButtonStay(Cordy.InputButtons.jump))
			{
				// Grounded under the walk or swing controller, stopping uses forceXDecelerateFast
				// times 1.15, or times 0.95 while break dancing.
				if ((mCordy.controller == mCordy.controller_walk || mCordy.controller == mCordy.controller_swing) && mCordy.IsGrounded)
				{
					if (mCordy.breakDancing)
					{
						decelerateForce = forceXDecelerateFast * 0.95f;
					}
					else
					{
						decelerateForce = forceXDecelerateFast * 1.15f;
					}
				}

				if (Mathf.Abs(mCordy.plane.vel.x) > 0f && (mCordy.IsGrounded || mNotGroundedCount >= 4))
				{
					Vector3 decelerationStep = Vector3.zero;

					// The slowing step applies only when the input asks for it, and never passes
					// zero: 0.3 with a step of 1 stops at 0.
					if (noInputDecelerate)
					{
						if (mCordy.plane.vel.x < 0f)
							decelerationStep = new Vector3(Mathf.Min(decelerateForce * FixedUpdateHandler.DeltaTime, -mCordy.plane.vel.x), 0f, 0f);
						else if (mCordy.plane.vel.x > 0f)
						{
							decelerationStep = new Vector3(-Mathf.Min(decelerateForce * FixedUpdateHandler.DeltaTime, mCordy.plane.vel.x), 0f, 0f);
						}
						else
						{
							decelerationStep = Vector3.zero;
						}
					}

					mCordy.plane.vel += decelerationStep;

					// Speed beyond twice the cap drops straight to the cap.
					if (Mathf.Abs(mCordy.plane.vel.x) > maxSpeed * 2f)
					{
						mCordy.plane.vel = new Vector3(Mathf.Sign(mCordy.plane.vel.x) * maxSpeed, mCordy.plane.vel.y);
					}
				}
			}
		}
		else if (mCordy.plane.vel.x > 0f == !mCordy.direction)
		{
			idleBreaking = false;
		}

		if (onSlopeWhileNoInput || mCordy.LiftingSomething || (!mCordy.IsGrounded && mNotGroundedCount < 4))
		{
			mCordy.plane.vel = new Vector3(mCordy.plane.vel.x, mCordy.plane.vel.y, 0f);

			if (mCordy.input.sustainJump && (mCordy.plane.isHangingOnLeft || mCordy.plane.isHangingOnRight) && mCordy.plane.vel.y > 0f)
				mCordy.plane.vel = new Vector3(mCordy.plane.vel.x, mCordy.plane.vel.y, 0f);
		}

		// mDecelerating stays true only while it already was, there is no input, and the player is
		// grounded or two steps off. The deceleration effect and a turn or decelerate animation
		// follow.
		if ((mDecelerating = ((mCordy.IsGrounded || mNotGroundedCount >= 2) && !inputSensed && mDecelerating)))
		{
			if (mCordy.IsGrounded || mNotGroundedCount >= 2)
				fx.PlayDeceleration(mCordy.anim.IsPlaying(mCordy.idleState.logicId));

			if (inversedRun)
				mCordy.ReplaceAnimation(mCordy.turn, mCordy.idleState);
			else
				mCordy.ReplaceAnimation(mCordy.decelerate, mCordy.idleState);
		}

		if (mCordy.IsGrounded)
		{
			// Reaching the breaking speed on the ground arms the breaker a few steps later.
			if (breakerDelay <= 0 && !canBreakObjectNow && Mathf.Abs(mCordy.plane.vel.x) >= breakingSpeed)
				breakerDelay = 3;

			// When the countdown ends, enough speed arms the breaker. If the facing differs from
			// inversedRun and jump is held, it also queues a jump; otherwise the player starts to
			// decelerate.
			if (breakerDelay > 0 && --breakerDelay <= 0)
			{
				if (!canBreakObjectNow && Mathf.Abs(mCordy.plane.vel.x) >= breakObjectEnterSpeed)
				{
					if (direction != inversedRun && mCordyInput.ButtonStay(Cordy.InputButtons.jump))
						mJumpQueued = true;

					canBreakObjectNow = true;
				}
				else
				{
					mDecelerating = true;
				}
			}

			// Disarms only below breakObjectExitSpeed, a separate value from the arming speed.
			if (canBreakObjectNow && Mathf.Abs(mCordy.plane.vel.x) < breakObjectExitSpeed)
			{
				canBreakObjectNow = false;
			}
		}
		else
		{
			// Leaving the ground with a queued jump fires it with the break effect: a super jump
			// when the facing differs from inversedRun, else a jump.
			if (mJumpQueued)
			{
				mJumpQueued = false;
				
				if (direction != inversedRun)
					mCordy.controller_jump.SuperJump(false);
				else
					mCordy.controller_jump.Jump(false);

				fx.PlayBreak();
			}

			canBreakObjectNow = false;
		}

		if (mJumpQueued)
		{
			// On a platform, the running speed moves into pushVelocity.x, which the jump
			// controller reads at takeoff, and the velocity becomes the platform's vertical speed.
			var currentPlane = mCordy.plane.onGroundPlane;

			if (currentPlane)
			{
				mCordy.plane.pushVelocity = mCordy.plane.pushVelocity.withX(mCordy.plane.vel.x);

				mCordy.plane.vel = new Vector3(0f, currentPlane.vel.y, 0f);

				mCordy.controller_jump.Jump(false);

				mJumpQueued = false;
			}
		}

		// Moving the facing way without input on the ground plays decelerate; an inverted run
		// plays turn.
		if (Mathf.Sign(mCordy.plane.vel.x) == (direction ? 1 : -1) && !inputSensed && !idleBreaking && mCordy.IsGrounded)
		{
			mCordy.ReplaceAnimation(mCordy.decelerate, mCordy.idleState);
			mDecelerating = true;
		}
		else if (inversedRun)
		{
			if (mCordyInput.power != 0f)
				mDecelerating = true;

			mCordy.ReplaceAnimation(mCordy.turn, mCordy.walkState);
		}

		// At a full stop on the ground, decelerate and turn give way to idle.
		if (!inputSensed && mCordy.IsGrounded && !idleBreaking && mCordy.plane.vel.x == 0f && mCordy.plane.vel.y <= 0f)
		{
			mCordy.RemoveAnimation(mCordy.decelerate);
			mCordy.RemoveAnimation(mCordy.turn);

			idleBreaking = false;

			if (mCordy.anim.IsPlaying(mCordy.runState.logicId))
			{
				fx.AbortDeceleration();
				mCordy.ReplaceAnimation(mCordy.idleState, mCordy.decelerate);
				mCordy.ReplaceAnimation(mCordy.idleState, mCordy.turn);
			}
			else
			{
				mCordy.ReplaceAnimation(mCordy.idleState, mCordy.runState);
			}
		}
		else if (mCordy.IsGrounded && ((inputSensed && curDirection != direction && !mDecelerating && !canBreakObjectNow)))
			mCordy.ReplaceAnimation(mCordy.turn, mCordy.runState);
		else
			mCordy.ReplaceAnimation(mCordy.runState, mCordy.turn);
		
		enabled = true;

		if (mCordyInput.power != 0f)
		{
			// Against an obstacle, a player hanging on a side and past that plane's x is put back
			// at it. It gains forcePower * DeltaTime in both push components, and the push input
			// is used up.
			if (Player.IsObstacle(mCordy.plane.normal))
			{
				if (mCordy.plane.isHangingOnLeft)
				{
					if (mCordy.plane.pos.x > mCordy.plane.onLeftPlane.pos.x)
					{
						mCordy.plane.pos = new Vector3(mCordy.plane.onLeftPlane.pos.x, mCordy.plane.pos.y, 0f);
						mCordy.plane.pushVelocity = new Vector3(mCordy.plane.pushVelocity.x + obstacleCollision.forcePower * FixedUpdateHandler.DeltaTime, mCordy.plane.pushVelocity.y + obstacleCollision.forcePower * FixedUpdateHandler.DeltaTime);
						mCordyInput.PushConsume();
					}
				}
				else
				{
					if (mCordy.plane.pos.x < mCordy.plane.onRightPlane.pos.x)
					{
						mCordy.plane.pos = new Vector3(mCordy.plane.onRightPlane.pos.x, mCordy.plane.pos.y, 0f);
						mCordy.plane.pushVelocity = new Vector3(mCordy.plane.pushVelocity.x + obstacleCollision.forcePower * FixedUpdateHandler.DeltaTime, mCordy.plane.pushVelocity.y + obstacleCollision.forcePower * FixedUpdateHandler.DeltaTime);
						mCordyInput.PushConsume();
					}
				}
			}
		}
	}

	public void LeaveController(ICordyController nextController)
	{
		// Stops animations one at a time until none play.
		for (; mCordy.anim.playCount > 0; mCordy.anim.Stop()) ;

		enabled = false;

		mCordy.plane.body.drag = mOrigDrag;

		if (mCordy.plane.onGroundPlane == null)
		{
			// Off the ground, ax is the sideways gravity times its multiplier, clamped to ±6 and
			// signed by facing: 10 × 2 = 20 gives 6.
			var axCap = 6f;
			var axAntiGravity = mCordy.plane.body.localGravity.x * mCordy.plane.body.gravityMultiplier;

			if (axAntiGravity > axCap)
				axAntiGravity = axCap;
			else if (axAntiGravity < -axCap)
				axAntiGravity = -axCap;

			mCordy.plane.body.ax = axAntiGravity * (mCordy.direction ? 1f : -1f);
		}

		mInController = false;
	}

	void OnSensorEnter(Collider c)
	{
		// Acts only while this controller runs, and only for enabled platform wrappers.
		if (mInController || mCordy.controller == this)
		{
			var body = c.GetComponentInParent<PlaneBody>();

			var plat = body != null && body.wrapper.enabled ? body.GetComponent<PlaneWrapper>() : null;

			if (plat != null)
				mCordy.plane.onGroundPlane = plat;
		}
	}
	
	void OnSensorExit(Collider c)
	{
		var body = c.GetComponentInParent<PlaneBody>();

		// The ground is cleared only when leaving the platform that is the current ground.
		if (body != null && mCordy.plane.onGroundPlane == body.GetComponent<PlaneWrapper>())
			mCordy.plane.onGroundPlane = null;
	}

	void ResetSpeedCap()
	{
		mSpeedCap = new SpeedCap();
	}

	/// <summary>
	/// Sticking halves the ground cap and, in the air, keeps speed above the natural limit.
	/// </summary>
	public void StickToWalls(Dispatcher sender)
	{
		mCordy.isStickedToWalls = true;
	}

	public void UnstickFromWalls(Dispatcher sender)
	{
		mCordy.isStickedToWalls = false;
	}
}
