/*
 * NPC runner that copies the player's ground and jump movement on its own body. FixedUpdate runs
 * the base body step first. Unless frozen, it then tracks the ground/air state, runs
 * FixedUpdateController to set the plane velocity, and hands that velocity to the body as its
 * constrained velocity. FixedUpdateController turns the waypoint path (or the player, while
 * chaseCordy is set) and the held run, jump and direction flags into acceleration, speed buffs and
 * jumps. Waypoint triggers drop the waypoints already passed, and public methods taking a
 * Dispatcher let outside logic steer, hide or place it.
 */
using System.Collections.Generic;
using System.Collections.Generic.Extensions;
using UnityEngine;

public class CordyNpcAI : EnemyBody
{
	[System.Serializable]
	public class SlopeBoostParams
	{
		public float maxSpeed;
		public float multifier;
		public float liftingMultifier;
	}

    private enum ControllerState
    {
        OnGround,
        InAir
    }

    public event Delegates.Action onJump;
	public event Delegates.Action onDoubleJump;
	public event Delegates.Action onJumpAssist;

	public const float ultraJumpForce = 23f;

	public Transform aiTarget;
	/// <summary>
	/// Overwritten on each target choice with the x distance to the next waypoint, positive when it
	/// lies to the right, or zero when there is none.
	/// </summary>
	public float aiTargetRadius;
	public bool chaseCordy;
	public bool magnetOn;
	/// <summary>
	/// Seconds a speed buff waits before it raises the speed cap; at twice this it also sets the
	/// speed outright.
	/// </summary>
	public float jumpiness;
	public float forceXAccelerate;
	public float forceXDecelerateSlow;
	public float forceXDecelerateFast;
	public float forceXDecelerateTurning;
	public float naturalMaxSpeed;
	public float slopeMaxSpeed;
	public SlopeBoostParams slopeBoostUp;
	public SlopeBoostParams slopeBoostDown;
	public float boostBlendTime;
	public float fallAirControl;
	public float fallAirControlMaxSpeed;
	public float fallAirControlDragFactor;
	public float airControl;
	public float airControlMaxSpeed;
	public float airControlDragStartTime;
	public float airControlDragFactor;
	public float airControlStopFactor;
	public float jumpForce;
	public float superJumpForce;
	public float minimumJumpDuration;
	public Transform[] doubleJumpParticles;
	public Transform[] jumpAssistParticles;
	public int DoubleJumps
	{
		set
		{
			mDoubleJumps = value;
		}
	}

	public int JumpAssists
	{
		set
		{
			mJumpAssists = value;
		}
	}

	/// <summary>
	/// Setting false drops the pending push speed; setting true changes nothing.
	/// </summary>
	public bool HasPendingAssist
	{
		set
		{
			if (!value)
				mPendingExtraVelocity = 0f;
		}
	}

	[System.NonSerialized]
	public int forceJumpCount;
	[System.NonSerialized]
	public int forceMoveCount;
	[System.NonSerialized]
	public int forceStopCount;
	/// <summary>
	/// Above zero, buffs apply without waiting on mBoostTimer, and FixedUpdateController sets the
	/// speed to the buff at once. AddLandBoost resets it to zero instead of restarting the timer.
	/// </summary>
	[System.NonSerialized]
	public int forceInstantBoost;

	CordyRig mRig;
	StunTrigger[] stunTriggers;
	Collider mCollider;

	bool mSnapToPlane;
	Sensor mSensor;
	MoveWithPlatforms mMoveWithPlatforms;
	bool mFreeze;
	float mBoostTimer;

	Cordy.InputDirection mInputDirection;

	List<Transform> allWaypoints;

	AnimationPlayer mPlayer;
	MoveState mMoveState;

	IAnimationState mJumpState;
	IAnimationState mSuperJump;
	IAnimationState mLongJump;
	IAnimationState mFallState;

	CharacterFX fx;

	Anim faceFlash;
	int surpriseTrack;
	int happyTrack;
	bool mPlayedHappyTrack;

	float mTick;
	bool mWantsSuperJump;
	bool mIsSuperJump;
	bool mLastJumpWasSuperJump;
	bool mIsUltraJump;
	bool mIsLongJump;
	bool mSkipJumpForce;
	float mSuperFactor;
	int mDoubleJumps;
	int mJumpAssists;
	float mPendingExtraVelocity;

    ControllerState controllerState;
    ControllerState prevControllerState;

	// The path: waypoints in order (each with a Waypoint trigger), and those still ahead.
	public Transform[] waypoints;
	public float maxForce;
	public float platSpd;

	List<Transform> innerWaypoints;
	/// <summary>
	/// AddLandBoost inserts at the front; FixedUpdateController reads the last entry as the buffed
	/// speed.
	/// </summary>
	List<float> superSpeedBuffs = new List<float>();
	Cordy mCordy;

	/// <summary>
	/// Starts true so the chosen direction counts from the first step.
	/// </summary>
	bool holdingRun = true;
	bool holdingJump;
	bool inputDirectionIsRight = true;
	bool mBlockDeceleration;
	bool walking;
	/// <summary>
	/// True faces right: ChooseAITarget turns it into input +1, and false into -1.
	/// </summary>
	bool direction;
	float mCurrentInput;
	float mMaxJumpHeight;

	public new PlaneWrapper plane { get { return wrapper; } }

	bool onGround { get { return mGrounded; } }

	bool curDirection { get { return direction; } }

	// The direction the AI chooses counts while it runs.
	float currentInput { set { mCurrentInput = holdingRun ? value : 0f; } }

	void HandleInput(bool run, bool jump, bool right)
	{
		holdingRun = run;
		holdingJump = jump;
		inputDirectionIsRight = right;
	}

	void OnSensorEnterOrStay(Collider c)
	{
	}

	void OnSensorExit(Collider c)
	{
	}

	/// <summary>
	/// Each of these changes one flag and keeps the others as they are.
	/// </summary>
	public void RunToTheRight(Dispatcher sender)
	{
		HandleInput(holdingRun, holdingJump, true);
	}

	public void RunToTheLeft(Dispatcher sender)
	{
		HandleInput(holdingRun, holdingJump, false);
	}

	public void StopRunning(Dispatcher sender)
	{
		HandleInput(false, holdingJump, inputDirectionIsRight);
	}

	/// <summary>
	/// Needs at least one waypoint.
	/// </summary>
	public void TeleportToStartPosition(Dispatcher sender)
	{
		plane.pos = waypoints[0].position;
	}

	/// <summary>
	/// Frozen, the sensor callbacks are removed and FixedUpdate stops after the base step.
	/// Unfrozen, the enter and exit callbacks return, but stay remains off.
	/// </summary>
	public void EnableFreezePosition(bool flag)
	{
		mFreeze = flag;

		if (flag)
		{
			mSensor.onSensorEnter = null;
			mSensor.onSensorStay = null;
			mSensor.onSensorExit = null;
		}
		else
		{
			mSensor.onSensorEnter = OnSensorEnterOrStay;
			mSensor.onSensorStay = null;
			mSensor.onSensorExit = OnSensorExit;
		}
	}

	public Cordy.InputDirection inputDirection
	{
		set
		{
			mInputDirection = value;
			FaceInputFacing();
		}
	}

	public void EnableSnapToPlane(bool enable)
	{
		mSnapToPlane = enable;
	}

	public void EnableCollision(bool enable)
	{
		mCollider.enabled = enable;
	}

	protected override void Awake()
	{
		base.Awake();
		mRig = GetComponentInChildren<CordyRig>();
		mSensor = GetComponentInChildren<Sensor>();
		mPlayer = GetComponentInChildren<AnimationPlayer>();
		mCollider = GetComponent<Collider>();
		mMoveWithPlatforms = GetComponent<MoveWithPlatforms>();
		stunTriggers = GetComponentsInChildren<StunTrigger>();
		// A null array gives an empty path.
		innerWaypoints = new List<Transform>(waypoints ?? new Transform[0]);
	}

	void Start()
	{
		mCordy = Cordy.Inst;
		// A second copy that OnTriggerEnter consumes; innerWaypoints keeps the full order for
		// index lookups.
		allWaypoints = new List<Transform>(innerWaypoints);
		if (mSensor != null)
			EnableFreezePosition(false);
	}

	protected override void FixedUpdate()
	{
		base.FixedUpdate();
		if (mFreeze)
			return;
		var state = onGround ? ControllerState.OnGround : ControllerState.InAir;
		// The state change runs before the controller step, and the body takes the velocity only
		// after that step.
		if (state != controllerState)
			ChangeControllerState(state);
		FixedUpdateController();
		// The body keeps the velocity the controller chose.
		constrainedVelocity = mBody.velocity;
	}

    void ChangeControllerState(ControllerState newState)
    {
        // A change of state ends the jump animation if it is the one playing.
        if (mJumpState != null && mJumpState is AnimationPlayer.StateContainer && mPlayer.currentState == (mJumpState as AnimationPlayer.StateContainer).state)
        {
            mPlayer.currentState.enabled = false;
            mPlayer.currentState = null;
        }

		mBlockDeceleration = false;

        // prevControllerState holds the state before the current one, so this checks one change
        // further back than controllerState.
        if (newState == ControllerState.InAir)
        {
			if (prevControllerState == ControllerState.OnGround)
				AddLandBoost();
        }

        prevControllerState = controllerState;
        controllerState = newState;
    }

    /// <summary>
    /// Only a moving NPC gets a buff. slopeBoostDown.maxSpeed is picked when the input sign agrees
    /// with plane.normal (normal with input ≥ 0, or not normal with input ≤ 0).
    /// </summary>
    private void AddLandBoost()
    {
        if (Mathf.Abs(mCurrentInput) > 0f)
        {
            float curSpeedBoost = -1f;
            if (plane.normal)
            {
                if (mCurrentInput >= 0f)
                    curSpeedBoost = slopeBoostDown.maxSpeed;
            }
            else
            {
                if (mCurrentInput <= 0f)
                    curSpeedBoost = slopeBoostDown.maxSpeed;
            }
            // Needs magnetOn and a speed above what GetValueOrDefault(0f) returns for the list.
            // The buff is Lerp(naturalMaxSpeed, maxSpeed, multifier), so 8, 14 and 0.5 give 11;
            // Lerp clamps the factor to 0..1.
            if (curSpeedBoost > 0f && curSpeedBoost > superSpeedBuffs.GetValueOrDefault(0f) && magnetOn)
            {
                superSpeedBuffs.Insert(0, Mathf.Lerp(naturalMaxSpeed, curSpeedBoost, slopeBoostDown.multifier));

                if (forceInstantBoost > 0)
                {
                    forceInstantBoost = 0;
                }
                else
                {
                    mBoostTimer = 0f;
                }
            }
        }
    }

    #region Playmaker Events
    /// <summary>
    /// Same velocity rules as the player's jump, without the grounded check; OnJumpBegin first
    /// stops a fall animation.
    /// </summary>
    public void Jump(bool forceAlreadyApplied = false)
	{
		if (onJump != null)
			onJump();

		mBlockDeceleration = false;

		if (!holdingJump && !forceAlreadyApplied)
			plane.body.AutoInterpolate = false;

		plane.body.Off();

		mPendingExtraVelocity = plane.pushVelocity.x;
		mIsUltraJump = false;
		mIsSuperJump = false;
		mIsLongJump = false;
		mLastJumpWasSuperJump = false;
		mDoubleJumps = 0;
		mJumpAssists = 0;
		mMaxJumpHeight = plane.pos.y + 0.25f;

		OnJumpBegin();

		enabled = false;
		mTick = 0f;
		var previousVel = new Vector3(plane.vel.x, 0f, plane.vel.z);
		var finalVel = new Vector3(previousVel.x, jumpForce, 0f);

		if (!forceAlreadyApplied)
			plane.body.ResetAnimation();

		var animationState = mRig.StartAnimation(mJumpState);

		if (animationState != null)
		{
			var jumpAnimation = animationState as JumpAnimation;

			if (jumpAnimation != null && jumpAnimation.skipJumpForce)
			{
				if (jumpAnimation.skipJumpForced)
					previousVel = finalVel = new Vector3(plane.vel.x, ultraJumpForce, 0f);
				else if (previousVel.y < 0f)
					previousVel = finalVel = new Vector3(previousVel.x, ultraJumpForce * 0.5f, 0f);
				else
					previousVel = finalVel = new Vector3(previousVel.x, Mathf.Max(previousVel.y, ultraJumpForce * 0.5f), 0f);

				mIsUltraJump = true;
				mLastJumpWasSuperJump = false;
				mSkipJumpForce = true;
			}
			else if (animationState != mSuperJump && !forceAlreadyApplied)
			{
				plane.vel = finalVel;
				mSkipJumpForce = false;
			}
			else
			{
				if (forceAlreadyApplied)
				{
					finalVel = new Vector3(finalVel.x, plane.vel.y, 0f);
				}
				else
				{
					finalVel = new Vector3(finalVel.x, jumpForce + superJumpForce, 0f);
					plane.vel = finalVel;
				}

				mIsSuperJump = true;
				mLastJumpWasSuperJump = true;
				mSkipJumpForce = true;
			}
		}
	}

	/// <summary>
	/// Fires onJump only after the animation reset. Both animRequest choices start mSuperJump, so
	/// animRequest only decides whether the animation runs at once.
	/// </summary>
	public void SuperJump(float superFactor = 1f, bool forceAlreadyApplied = false, int animRequest = 0)
	{
		mLastJumpWasSuperJump = true;
		mBlockDeceleration = false;

		if (!holdingJump && !forceAlreadyApplied)
			plane.body.AutoInterpolate = false;

		plane.body.Off();

		mPendingExtraVelocity = plane.pushVelocity.x;
		mIsUltraJump = true;
		mIsSuperJump = false;
		mIsLongJump = false;
		mDoubleJumps = 0;
		mJumpAssists = 0;
		mMaxJumpHeight = plane.pos.y + 0.25f;
		mSkipJumpForce = true;
		mSuperFactor = superFactor;

		OnJumpBegin();

		enabled = false;
		mTick = 0f;
		var previousVel = new Vector3(plane.vel.x, 0f, plane.vel.z);
		var finalVel = new Vector3(previousVel.x, jumpForce, 0f);

		if (!forceAlreadyApplied)
			plane.body.ResetAnimation();

		if (onJump != null)
			onJump();

		var animationState = mRig.StartAnimation(animRequest != 0 && animRequest != 2 ? mSuperJump : mSuperJump);
		var jumpAnimation = animationState as JumpAnimation;

		if (jumpAnimation != null)
		{
			if (!forceAlreadyApplied)
				jumpAnimation.SkipToPeak();

			if (animRequest == 0)
				jumpAnimation.RunInstantly();

			if (!forceAlreadyApplied)
			{
				if (jumpAnimation.skipJumpForce)
					previousVel = finalVel = new Vector3(plane.vel.x, ultraJumpForce, 0f);
				else
					previousVel = finalVel = new Vector3(previousVel.x, jumpForce + superJumpForce, 0f);
			}
			else
			{
				finalVel = new Vector3(finalVel.x, plane.vel.y, 0f);
			}
		}
		else
		{
			if (!forceAlreadyApplied)
			{
				previousVel = finalVel = new Vector3(previousVel.x, ultraJumpForce, 0f);
			}
			else
			{
				//No animation-driven velocity in this situation. For consistency with the animation-driven case:
				previousVel = finalVel = new Vector3(plane.vel.x, Mathf.Max(ultraJumpForce, plane.vel.y), 0f);
			}
		}

		if (!forceAlreadyApplied)
		{
			plane.vel = finalVel;
		}
		else
		{
			plane.vel = finalVel;
		}
	}

	void OnJumpBegin()
	{
        // A fall in progress is set to level 0 and stopped before the jump animation starts.
        if (mPlayer.currentState is FallAnimation)
        {
			var fallState = mPlayer.currentState as FallAnimation;

			fallState.level = 0;
			fallState.Stop();
		}
	}

	public void PlaySuperJumpAnim(bool extraFlourishes, bool robotAttached)
	{
		var jumpAnimation = mRig.StartAnimation(extraFlourishes && robotAttached ? mSuperJump : mSuperJump) as JumpAnimation;

		if (jumpAnimation != null)
			jumpAnimation.RunInstantly();
	}
    #endregion //Playmaker Events

	void FixedUpdateController()
	{
		// Facing and target are chosen again while mTick is at most 0.167.
		if (mTick <= 0.167f)
		{
			FaceInputFacing();
			ChooseAITarget();
		}

		var onGround = this.onGround;

		walking = false;

		if (onGround)
		{
			// Grounded without input, speed drops toward zero by forceXDecelerateSlow * DeltaTime
			// and never crosses it: -0.1 with a step of 0.2 gives 0. mBlockDeceleration makes the
			// step zero.
			if (mCurrentInput == 0f)
			{
				if (plane.vel.x < 0f)
				{
					var xVel = plane.vel.x + (mBlockDeceleration ? 0f : forceXDecelerateSlow) * FixedUpdateHandler.DeltaTime;

					if (xVel > 0f)
						xVel = 0f;

					plane.vel = new Vector3(xVel, plane.vel.y, 0f);
				}
				else if (plane.vel.x > 0f)
				{
					var xVel = plane.vel.x - (mBlockDeceleration ? 0f : forceXDecelerateSlow) * FixedUpdateHandler.DeltaTime;

					if (xVel < 0f)
						xVel = 0f;

					plane.vel = new Vector3(xVel, plane.vel.y, 0f);
				}
			}
			else
			{
				var fwd = curDirection;

				// walking is set only when moving the way it faces.
				if ((fwd ? plane.vel.x : -plane.vel.x) > 0f)
				{
					walking = true;
					FaceInputFacing();
				}
				else
				{
					FaceInputFacing();
				}
			}
		}
		
		// Chasing adds 20%: a slopeMaxSpeed of 10 gives 12.
		var maxSpeed = slopeMaxSpeed;

		if (chaseCordy)
		{
			maxSpeed += maxSpeed*0.2f;
		}

		// The buff timer runs while any buff exists. After jumpiness seconds, the cap becomes the
		// last buff. The speed is set to that buff in the facing direction once the timer reaches
		// twice jumpiness, or sooner when above platSpd and faster than 1.4 times slopeMaxSpeed.
		if (superSpeedBuffs.Count > 0)
		{
			mBoostTimer += FixedUpdateHandler.DeltaTime;

			if (mBoostTimer >= jumpiness || forceInstantBoost > 0 || chaseCordy)
			{
				// The instant path sets the speed but leaves the cap at maxSpeed.
				if (forceInstantBoost > 0)
				{
					plane.vel = new Vector3((curDirection ? 1f : -1f)*superSpeedBuffs[superSpeedBuffs.Count - 1], plane.vel.y, 0f);
				}
				else
				{
					if (mBoostTimer >= jumpiness*2f || ((plane.pos.y) > platSpd && Mathf.Abs(plane.vel.x) > slopeMaxSpeed*1.4f))
					{
						plane.vel = new Vector3((curDirection ? 1f : -1f) * superSpeedBuffs[superSpeedBuffs.Count - 1], plane.vel.y, 0f);
					}

					maxSpeed = superSpeedBuffs[superSpeedBuffs.Count - 1];
				}
			}
		}
		else if (mBoostTimer > 0f)
		{
			// With no buffs, the timer and the instant flag reset.
			mBoostTimer = 0f;
			forceInstantBoost = 0;
		}

		// This deceleration also runs in the air; on the ground it follows the one above in the
		// same step.
		if (!walking && mCurrentInput == 0f)
		{
			if (plane.vel.x < 0f)
			{
				var xVel = plane.vel.x + (mBlockDeceleration ? 0f : forceXDecelerateSlow) * FixedUpdateHandler.DeltaTime;

				if (xVel > 0f)
					xVel = 0f;

				plane.vel = new Vector3(xVel, plane.vel.y, 0f);
			}
			else if (plane.vel.x > 0f)
			{
				var xVel = plane.vel.x - (mBlockDeceleration ? 0f : forceXDecelerateSlow) * FixedUpdateHandler.DeltaTime;

				if (xVel < 0f)
					xVel = 0f;

				plane.vel = new Vector3(xVel, plane.vel.y, 0f);
			}
		}
		else
		{
			var fwd = curDirection;
			var bwd = !curDirection;

			// Moving backward, or forward above maxSpeed, costs forceXDecelerateSlow * DeltaTime
			// before accelerating.
			if ((bwd ? plane.vel.x : -plane.vel.x) > 0f)
			{
				plane.vel = plane.vel.withX(plane.vel.x - forceXDecelerateSlow * FixedUpdateHandler.DeltaTime);
			}
			else if ((fwd ? plane.vel.x : -plane.vel.x) > maxSpeed)
			{
				plane.vel = plane.vel.withX(plane.vel.x - forceXDecelerateSlow * FixedUpdateHandler.DeltaTime);
			}

			float linearAccel;

			// Acceleration is maxForce / 5 while chasing or while the player break-dances,
			// maxForce / 3 when starting, stopped or reversing, and full otherwise. Example:
			// maxForce 30, input 1 and DeltaTime 0.02 from rest give 10 * 0.02 = 0.2, then clamped
			// to ±maxSpeed.
			if (chaseCordy || (mCordy.controls != null && mCordy.controls.isBreakDancing))
				linearAccel = this.maxForce / 5f;
			else if (mCurrentInput == 0f || ((Mathf.Sign(mCurrentInput) > 0) != (plane.vel.x > 0f)) || plane.vel.x == 0f)
				linearAccel = this.maxForce / 3f;
			else
				linearAccel = this.maxForce;

			plane.vel = plane.vel.withX(Mathf.Clamp(plane.vel.x + linearAccel * mCurrentInput * FixedUpdateHandler.DeltaTime, -maxSpeed, maxSpeed));
		}

		if (onGround)
		{
			// Holding jump on the ground jumps on every step it stays grounded.
			if (holdingJump && onGround)
			{
				Jump();
			}
		}
		else
		{
			// Near the top of a jump, with vertical speed between -5 and 5, gravity is doubled.
			if (plane.vel.y > -5f && plane.vel.y < 5f)
			{
				plane.body.gravityMultiplier = 2f;
			}
		}
	}

	void FaceInputFacing()
	{
		// Forward faces against plane.normal and ForwardInverted with it. BackAndForth faces right
		// while moving right or standing still, and any other value faces left.
		if (mInputDirection == Cordy.InputDirection.Forward)
			this.direction = !plane.normal;
		else if (mInputDirection == Cordy.InputDirection.ForwardInverted)
			this.direction = plane.normal;
		else if (mInputDirection == Cordy.InputDirection.BackAndForth)
			this.direction = plane.vel.x >= 0f;
		else
			this.direction = false;
	}

	void ChooseAITarget()
	{
		var nextWp = allWaypoints.Count > 0 ? allWaypoints[0] : null;

		if (nextWp != null)
			aiTargetRadius = nextWp.position.x - plane.pos.x;
		else
			aiTargetRadius = 0f;

		if (chaseCordy && Cordy.Inst != null)
		{
			nextWp = Cordy.Inst.transform;
		}

		// A target never turns it right. With no target, or a left input direction, it faces left;
		// otherwise the facing from FaceInputFacing stays.
		if (nextWp == null)
		{
			this.direction = false;
		}
		else if (!inputDirectionIsRight)
		{
			this.direction = false;
		}

		// The property stores 0 instead while not running.
		currentInput = this.direction ? 1f : -1f;
	}

	void OnTriggerEnter(Collider c)
	{
		var waypoint = c.GetComponent<Waypoint>();

		if (waypoint != null)
		{
			var next = waypoint.sibling;

			Transform popped = null;

			// Pops from the front up to and including the touched waypoint, or empties the list if
			// it is not there: [A, B, C] touching B leaves [C].
			while (popped != waypoint.transform)
			{
				if (allWaypoints.Count <= 0)
				{
					break;
				}

				popped = allWaypoints[0];
				allWaypoints.RemoveAt(0);
			}

			// The link is cleared, so touching this waypoint again adds nothing.
			waypoint.sibling = null;

			if (next == null)
				return;

			var element = next.GetComponent<Waypoint>().sibling;

			// The sibling is added back only when it links to this waypoint too. If it is then the
			// only one left, the NPC moves to its authored local position, which needs the sibling
			// to be in waypoints.
			if (element == waypoint.transform)
			{
				allWaypoints.Add(next);

				if (allWaypoints.Count == 1)
					transform.localPosition = waypoints[innerWaypoints.IndexOf(next)].localPosition;
			}
		}
	}

	public void Hide(Dispatcher sender = null)
	{
		// Hide raises the rig's hide count; Show lowers it, but not below zero.
		++mRig.autoHideCount;
	}

	public void Show(Dispatcher sender = null)
	{
		if (mRig.autoHideCount > 0)
			--mRig.autoHideCount;
	}

	void WeakPointDestroyed()
	{
	}
}
