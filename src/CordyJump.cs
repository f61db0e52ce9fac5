/*
 * Jump controller for the player. Jump and SuperJump launch from the ground by switching the body
 * off, clearing jump bookkeeping, starting a jump animation and choosing the vertical speed. With
 * doCheck and the player airborne, they only record a wanted super jump, and Jump also queues a
 * double jump and asks for this controller. Once the player hands control here,
 * FixedUpdateController keeps the rise going while jump is held and double jumps or jump assists
 * are granted, and returns control to walking after landing. LeaveController clears the grants and
 * the assist particles.
 */
using UnityEngine;
public class CordyJump : ReloadableMonoBehaviour, ICordyController
{
	public event Delegates.Action onJump;
	public event Delegates.Action onDoubleJump;
	public event Delegates.Action onJumpAssist;
	/// <summary>
	/// Vertical speed of ultra and super jumps; the stomp controller also falls at this speed.
	/// </summary>
	public const float ultraJumpForce = 23f;
	const float walkOffLeewayTime = 0.175f;
	public float jumpForce;
	public float superJumpForce;
	public float doubleJumpPeak;
	public float minimumJumpDuration;

	public float airControl;
	public float airControlMaxSpeed;
	public float airControlDragStartTime;
	public float airControlDragFactor;
	public float airControlStopFactor;

	public Transform[] doubleJumpParticles;
	public Transform[] jumpAssistParticles;

	//Breaking bricks
	public float breakObjectEnterSpeed;
	public float breakObjectExitSpeed;
	bool canBreakObject;
	bool canBreakObjectNow;
	bool justBrokeObject;

	float prevYVel;

	/// <summary>
	/// Write-only: a count above zero makes FixedUpdateController hold the rise at doubleJumpPeak
	/// while jump is held. Every jump start and LeaveController reset it to zero.
	/// </summary>
	public int DoubleJumps
	{
		set
		{
			mDoubleJumps = value;
		}
	}

	/// <summary>
	/// Write-only: granted assists lift toward the assist ceiling while jump is held and no double
	/// jump is granted. They are reset on each jump start and on leaving.
	/// </summary>
	public int JumpAssists
	{
		set
		{
			mJumpAssists = value;
		}
	}

    public bool HasPendingAssist
    {
        set
        {
        }
    }

	Cordy mCordy;
	float mTick;

	bool mWantsSuperJump;
	bool mIsSuperJump;
	/// <summary>
	/// Set on each ground Jump. FixedUpdateController clears it at the first step whose vertical
	/// velocity has the opposite sign to the previous one, or is zero.
	/// </summary>
	[System.NonSerialized]
	public bool landAnimHack;
	bool mLastJumpWasSuperJump;
	bool mIsUltraJump;
	bool mIsLongJump;
	bool mLandBoost;
	/// <summary>
	/// Takeoff height plus 0.25; the jump assist climbs to this plus doubleJumpPeak.
	/// </summary>
	float mMaxJumpHeight;
	bool mSkipJumpForce;
	float mSuperFactor;

	int mDoubleJumps;
	int mJumpAssists;
	float mPendingExtraVelocity;
	Vector2 mCharge;

	public void Jump(bool doCheck, bool forceAlreadyApplied = false)
	{
		if (onJump != null)
			onJump();
		// With doCheck, an airborne press does not launch. It marks a wanted super jump, queues a
		// double jump for the next frame and asks the player to switch to this controller.
		if (doCheck)
		{
			if (!mCordy.IsGrounded)
			{
				mWantsSuperJump = true;
				// A press in the air is the double jump, which the jump controller lifts while held.
				RenewDoubleJump();
				mCordy.RequestController(this, false);
				return;
			}
		}

		landAnimHack = true;

		if (!mCordy.input.sustainJump && !forceAlreadyApplied)
			mCordy.plane.body.AutoInterpolate = false;

		mCordy.plane.body.Off();

		mPendingExtraVelocity = mCordy.plane.pushVelocity.x;
		mIsUltraJump = false;
		mIsSuperJump = false;
		mIsLongJump = false;
		mLastJumpWasSuperJump = false;
		mDoubleJumps = 0;
		mJumpAssists = 0;
		// Example: taking off at y = 2 gives 2.25.
		mMaxJumpHeight = mCordy.plane.pos.y + 0.25f;

		// A ground jump with doCheck asks for the walk controller, or the jump controller when
		// there is no walk controller.
		if (doCheck)
			mCordy.RequestController(mCordy.controller_walk != null ? mCordy.controller_walk as ICordyController : mCordy.controller_jump, false);

		// EnterController turns the component back on when this becomes the controller.
		enabled = false;
		mTick = 0f;
		// previousVel drops the vertical part, so finalVel keeps only the horizontal speed and
		// adds jumpForce upward, with z zeroed.
		var previousVel = new Vector3(mCordy.plane.vel.x, 0f, mCordy.plane.vel.z);
		var finalVel = new Vector3(previousVel.x, jumpForce, 0f);

		if (!forceAlreadyApplied)
			mCordy.plane.body.ResetAnimation();

		// The animation that starts picks one of three cases: a force-skipping jump animation, an
		// ordinary jump, or the super jump state (or a force already applied).
		var animationState = mCordy.rig.StartAnimation(mCordy.jumpState);

		if (animationState != null)
		{
			var jumpAnimation = animationState as JumpAnimation;

			// previousVel.y is zero here. So unless skipJumpForced gives ultraJumpForce (23), the
			// result is ultraJumpForce * 0.5 = 11.5.
			if (jumpAnimation != null && jumpAnimation.skipJumpForce)
			{
				if (jumpAnimation.skipJumpForced)
					previousVel = finalVel = new Vector3(mCordy.plane.vel.x, ultraJumpForce, 0f);
				else if (previousVel.y < 0f)
					previousVel = finalVel = new Vector3(previousVel.x, ultraJumpForce * 0.5f, 0f);
				else
					previousVel = finalVel = new Vector3(previousVel.x, Mathf.Max(previousVel.y, ultraJumpForce * 0.5f), 0f);

				mIsUltraJump = true;
				mLastJumpWasSuperJump = false;
				mSkipJumpForce = true;
			}
			else if (animationState != mCordy.superJumpState && !forceAlreadyApplied)
			{
				mCordy.plane.vel = finalVel;
				mSkipJumpForce = false;
			}
			else
			{
				// A force already applied keeps the current vertical speed; otherwise the speed is
				// jumpForce + superJumpForce.
				if (forceAlreadyApplied)
				{
					finalVel = new Vector3(finalVel.x, mCordy.plane.vel.y, 0f);
				}
				else
				{
					finalVel = new Vector3(finalVel.x, jumpForce + superJumpForce, 0f);
					mCordy.plane.vel = finalVel;
				}

				mIsSuperJump = true;
				mLastJumpWasSuperJump = true;
				mSkipJumpForce = true;
			}
		}
	}

	public void PlaySuperJumpAnim(bool extraFlourishes, bool robotAttached)
	{
		var jumpAnimation = mCordy.rig.StartAnimation(extraFlourishes && robotAttached ? mCordy.superJumpSpecialState : mCordy.superJumpState) as JumpAnimation;

		if (jumpAnimation != null)
			jumpAnimation.RunInstantly();
	}

	public void SuperJump(bool doCheck, float superFactor = 1f, bool forceAlreadyApplied = false, int animRequest = 0)
	{
		if (doCheck)
		{
			// Airborne with doCheck, only the wish and its factor are stored.
			if (!mCordy.IsGrounded)
			{
				mWantsSuperJump = true;
				mSuperFactor = superFactor;
				return;
			}
		}

		mLastJumpWasSuperJump = true;

		if (!mCordy.input.sustainJump && !forceAlreadyApplied)
			mCordy.plane.body.AutoInterpolate = false;

		mCordy.plane.body.Off();

		mPendingExtraVelocity = mCordy.plane.pushVelocity.x;
		mIsUltraJump = true;
		mIsSuperJump = false;
		mIsLongJump = false;
		mDoubleJumps = 0;
		mJumpAssists = 0;
		mMaxJumpHeight = mCordy.plane.pos.y + 0.25f;
		mSkipJumpForce = true;
		mSuperFactor = superFactor;

		if (doCheck)
			mCordy.RequestController(mCordy.controller_walk != null ? mCordy.controller_walk as ICordyController : mCordy.controller_jump, false);

		enabled = false;
		mTick = 0f;
		var previousVel = new Vector3(mCordy.plane.vel.x, 0f, mCordy.plane.vel.z);
		var finalVel = new Vector3(previousVel.x, jumpForce, 0f);

		if (!forceAlreadyApplied)
			mCordy.plane.body.ResetAnimation();

		// animRequest 0 or 2 starts the normal super jump state; any other value starts the
		// special one.
		var animationState = mCordy.rig.StartAnimation(animRequest != 0 && animRequest != 2 ? mCordy.superJumpSpecialState : mCordy.superJumpState);
		var jumpAnimation = animationState as JumpAnimation;

		if (jumpAnimation != null)
		{
			// Unless the force was applied elsewhere, the animation starts at its peak. Only
			// animRequest 0 also runs it at once.
			if (!forceAlreadyApplied)
				jumpAnimation.SkipToPeak();

			if (animRequest == 0)
				jumpAnimation.RunInstantly();

			if (!forceAlreadyApplied)
			{
				// The vertical speed is ultraJumpForce (23) when the animation skips jump force,
				// else jumpForce + superJumpForce.
				if (jumpAnimation.skipJumpForce)
					previousVel = finalVel = new Vector3(mCordy.plane.vel.x, ultraJumpForce, 0f);
				else
					previousVel = finalVel = new Vector3(previousVel.x, jumpForce + superJumpForce, 0f);
			}
			else
			{
				finalVel = new Vector3(finalVel.x, mCordy.plane.vel.y, 0f);
			}
		}
		else
		{
			// With no jump animation, the speed is 23 upward. With force applied, it is the larger
			// of 23 and the current vertical speed, so 30 stays 30 and 10 becomes 23.
			if (!forceAlreadyApplied)
			{
				previousVel = finalVel = new Vector3(previousVel.x, ultraJumpForce, 0f);
			}
			else
			{
				//No animation-driven velocity in this situation. For consistency with the animation-driven case:
				previousVel = finalVel = new Vector3(mCordy.plane.vel.x, Mathf.Max(ultraJumpForce, mCordy.plane.vel.y), 0f);
			}
		}

		if (!forceAlreadyApplied)
		{
			mCordy.plane.vel = finalVel;
		}
		else
		{
			mCordy.plane.vel = finalVel;
		}
	}

	public bool LandBoost
	{
		set {
			mLandBoost = value;
		}
	}

	// Where the jump touch aims, in the player's local space (zero while walking).
	public void Charge(Vector2 charge)
	{
		mCharge = charge;
	}


	public void InitializeController(Cordy cordy)
	{
		mCordy = cordy;
	}

	public void EnterController(ICordyController previousController)
	{
		prevYVel = mCordy.plane.vel.y;
		enabled = true;

		// Coming from the magnet controller, the jump runs without the grounded check and with its
		// force counted as applied.
		if (previousController == mCordy.magnetController)
		{
			Jump(false, true);
		}
	}

	public void FixedUpdateController()
	{
		// Example: 3 before and -1 now gives -3, so the sign has flipped and the flag clears.
		if (landAnimHack && prevYVel * mCordy.plane.vel.y <= 0f)
		{
			landAnimHack = false;
		}

		prevYVel = mCordy.plane.vel.y;

		//Check for controller changes BEFORE updating
		//mTick in order to get the intended behavior
		if (mCordy.controller != this)
			return;

		if (mDoubleJumps > 0)
		{
			if (mCordy.input.sustainJump)
			{
				//While jump is held down, keep vel at least at doubleJumpPeak.
				if (mCordy.plane.vel.y < doubleJumpPeak)
				{
					mCordy.plane.vel = new Vector3(mCordy.plane.vel.x, doubleJumpPeak, 0f);
				}
			}
		}
		else if (mJumpAssists > 0 && mCordy.input.sustainJump)
		{
			if (mCordy.plane.vel.y < 0f)
				foreach (Transform particles in jumpAssistParticles)
					particles.gameObject.SetActive(true);
			
			const float jumpAssistForce = 40f;

			// availableY divided by requestedTimeToMaxHeight is always jumpAssistForce. So
			// whenever availableY is not zero, the rise is min(40, doubleJumpPeak).
			var availableY = (mMaxJumpHeight + doubleJumpPeak) - mCordy.plane.pos.y;
			var requestedTimeToMaxHeight = availableY / jumpAssistForce;

			mCordy.plane.vel = new Vector3(mCordy.plane.vel.x, Mathf.Min(availableY / requestedTimeToMaxHeight, doubleJumpPeak), 0f);
		}
		else
		{
			foreach (Transform particles in jumpAssistParticles)
				particles.gameObject.SetActive(false);
		}

		// mTick counts only while this is the controller, so landing before minimumJumpDuration
		// does not end the jump.
		mTick += FixedUpdateHandler.DeltaTime;

		if (mCordy.IsGrounded && mTick > minimumJumpDuration)
			mCordy.RequestController(mCordy.controller_walk, false);
	}

	public void LeaveController(ICordyController nextController)
	{
		enabled = false;
		mIsLongJump = false;
		mDoubleJumps = 0;
		mJumpAssists = 0;

		foreach (Transform particles in jumpAssistParticles)
			particles.gameObject.SetActive(false);
	}

	public void RenewDoubleJump()
	{
		// The count rises, and onDoubleJump fires, one frame after the call rather than at once.
		StartCoroutine(DoubleJumpAfter());
	}

	System.Collections.IEnumerator DoubleJumpAfter()
	{
		yield return null;

		++mDoubleJumps;

		if (onDoubleJump != null)
			onDoubleJump();
	}
}
