/*
 * Chooses the player's animations and particle effects. OnCordyStarted takes the player's
 * controllers and AnimationPlayer, finds the states by name and subscribes to controller changes,
 * animation ends and the throw's swing and charge. Each Update runs the animation logic of
 * whichever controller is in charge, then the lifting overlay, then the idle weight. A landing
 * found either by a controller change or by the walk touching ground blends to a land state, and
 * when that ends the current controller's state plays again. All effects go through GlobalEmitters
 * and are turned off by the disable flags.
 */
using System;
using UnityEngine;


public class CordyFX : CharacterFX
{
    private class WeightedAnimSegmentInfo
    {
        public float duration;
        public IAnimationState anim;
        public float weight;
    }
	
	// Consts and statics
	public const float landingAnimationDistance = 1.2f;
    
    // Datas and fields
    public SpringyJointsFX springy;
    public float maxGroundDistanceForMoveAnimation;

    public LightningController lightningPrefab;

    [NonSerialized] public bool disableWalkFX;
    [NonSerialized] public bool disableAllFX;
    [NonSerialized] public bool bigLandQueued;
    [NonSerialized] public bool landPostponeQueued;

    private Cordy mCordy;
    private CordyWalk mWalk;
    private CordyJump mJump;
    private CordyThrow mThrow;
    private CordyStunned mStunned;
    private AnimationPlayer mPlayer;
    
    private MoveState mMoveState;
    private AimState mShootAim, mChargeAim, mRetractAim;

    private AnimationState mIdleState;
    private IAnimationState mJumpState;
    private IAnimationState mFallState;
    private IAnimationState mLandState;
    private IAnimationState mBigLandState;
    private IAnimationState mStomp;
    private IAnimationState mPush;
    private IAnimationState mSuperJump;
    private IAnimationState mUltraJump;
    private IAnimationState mLongJump;
    private IAnimationState mBalance;
    private IAnimationState mSwing1;
    private IAnimationState mSlideL, mSlideR;
    private IAnimationState mLaunched;
    
    private Cordy.InputDirection mLastInputDirection;
    private bool mIsShowingLifting;
    private bool mWasPushingOrShooting;
    
    /// <summary>
    /// The time of the last landing effect or cancel. Within 0.1 s after it, no landing effect is
    /// shown.
    /// </summary>
    [NonSerialized] private int landPostponed;
    [NonSerialized] private float mLastLandTime;
    /// <summary>
    /// Starts true, so being on the ground on the first frame does not count as a landing.
    /// </summary>
    private bool mWasGrounded = true;
    
    public float moveSpeed
    {
        set
        {
            // Stays null until OnCordyStarted finds a MoveState.
            if (mMoveState != null)
            {
                mMoveState.speed = value;
            }
        }
    }

    // The player's states, each named as its field without the m.
    IAnimationState FindState(string name)
    {
        // Searches inactive states too, on every call. The first state with that name wins, and
        // null is returned when there is none.
        foreach (IAnimationState state in mPlayer.GetComponentsInChildren<IAnimationState>(true))
        {
            if (state.GetName() == name)
            {
                return state;
            }
        }
        return null;
    }

    // Sparks from the feet of a fast run.
    public void PlayWalkSparks(float vx)
    {
        GlobalEmitters.Emitter sparks = FeetEmitter();
        if (sparks != null && !disableWalkFX)
        {
            GlobalEmitters.Inst.EmitAt(sparks, transform.position);
        }
    }

    // While slowing down, the feet spark on until the idle animation plays or it is cut short.
    public void PlayDeceleration(bool idlePlaying)
    {
        GlobalEmitters.Emitter sparks = FeetEmitter();
        if (sparks != null)
        {
            sparks.transform.position = transform.position;
            // The shared spark emitter keeps emitting while the player decelerates. It stops once
            // idle plays or walk effects are disabled.
            sparks.emitter.emit = !idlePlaying && !disableWalkFX;
        }
    }

    public void AbortDeceleration()
    {
        GlobalEmitters.Emitter sparks = FeetEmitter();
        if (sparks != null)
        {
            sparks.emitter.emit = false;
        }
    }

    // The burst of a run breaking out into a jump.
    public void PlayBreak()
    {
        // The continuous sparks stop before the burst.
        AbortDeceleration();
        if (!disableAllFX && GlobalEmitters.Inst != null && GlobalEmitters.Inst.kaboom != null && GlobalEmitters.Inst.kaboom.emitter != null)
        {
            GlobalEmitters.Inst.EmitAt(GlobalEmitters.Inst.kaboom, transform.position);
        }
    }

    GlobalEmitters.Emitter FeetEmitter()
    {
        // Returns null when effects are off or the global emitter is missing, and every caller
        // checks for that.
        if (disableAllFX || GlobalEmitters.Inst == null || GlobalEmitters.Inst.sparkBurstDark == null || GlobalEmitters.Inst.sparkBurstDark.emitter == null)
        {
            return null;
        }
        return GlobalEmitters.Inst.sparkBurstDark;
    }

    void OnCordyStarted(Cordy c)
    {
        mCordy = c;
        mWalk = c.controller_walk;
        mJump = c.controller_jump;
        mThrow = c.GetComponent<CordyThrow>();
        mStunned = c.controller_stunned;
        // Without a player nothing is looked up or subscribed, and Update returns early from then
        // on.
        mPlayer = c.anim;
        if (mPlayer == null)
        {
            return;
        }
        MoveState[] moveStates = mPlayer.GetComponentsInChildren<MoveState>(true);
        // The first MoveState found under the player is the one moveSpeed drives.
        mMoveState = moveStates.Length > 0 ? moveStates[0] : null;
        mJumpState = c.jumpState;
        mSuperJump = c.superJumpState;
        mFallState = FindState("Fall");
        mLandState = FindState("Land");
        mBigLandState = FindState("BigLand");
        mStomp = FindState("Stomp");
        mPush = FindState("Push");
        mUltraJump = FindState("UltraJump");
        mLongJump = FindState("LongJump");
        mBalance = FindState("Balance");
        mSwing1 = FindState("Swing1");
        mSlideL = FindState("SlideL");
        mSlideR = FindState("SlideR");
        mLaunched = FindState("Launched");
        // The as cast gives null for a state of another kind, and OnBeginCharge then does nothing.
        mChargeAim = FindState("ChargeAim") as AimState;
        c.onControllerDidChange += OnControllerDidChange;
        mPlayer.onAnimEnd += OnAnimEnded;
        if (mThrow != null)
        {
            mThrow.onBeginSwing += OnBeginSwing;
            mThrow.onBeginCharge += OnBeginCharge;
        }
    }

    void BlendTo(IAnimationState state)
    {
        // Null states are ignored, and a state already playing under that name is not blended to
        // again.
        if (state != null && mPlayer != null && !mPlayer.IsPlaying(state.GetName()))
        {
            mPlayer.BlendTo(state);
        }
    }

    // The state the controller in charge stands for: standing on the ground idles, in the air falls.
    public void PlayCurrentStateAnim()
    {
        if (mCordy == null)
        {
            return;
        }
        if (mCordy.controller == (ICordyController)mWalk)
        {
            BlendTo(mCordy.idleState);
        }
        else if (mCordy.controller == (ICordyController)mJump)
        {
            BlendTo(mFallState);
        }
    }

    void OnBeginSwing()
    {
        BlendTo(mSwing1);
    }

    void OnBeginCharge()
    {
        if (mChargeAim != null)
        {
            // Put on the overlay layer, the charge pose plays over whatever the base layer shows.
            mPlayer.BlendTo(mChargeAim, AnimationPlayer.Layer.Overlay);
        }
    }

    // A landing close after the last one shows no second effect.
    public void CancelNearbyLandFX()
    {
        // For example, a cancel at 5.00 s hides a landing at 5.05 s, but one at 5.12 s shows.
        mLastLandTime = Time.time;
    }

    void OnLandedFX(bool big)
    {
        // A controller change and the walk's grounded check may both report the same landing. This
        // window lets only the first of them show.
        if (Time.time - mLastLandTime < 0.1f)
        {
            return;
        }
        mLastLandTime = Time.time;
        // A big landing falls back to the ordinary land state when there is no BigLand state.
        BlendTo(big && mBigLandState != null ? mBigLandState : mLandState);
        if (!disableAllFX && GlobalEmitters.Inst != null)
        {
            GlobalEmitters.Emitter dust = big ? GlobalEmitters.Inst.bigLand : GlobalEmitters.Inst.land;
            if (dust != null && dust.emitter != null)
            {
                GlobalEmitters.Inst.EmitAt(dust, transform.position);
            }
        }
    }

    // Coming down from a jump or a fall onto the ground lands.
    void OnControllerDidChange(ICordyController prev, ICordyController next)
    {
        if ((prev == (ICordyController)mJump || prev == (ICordyController)mCordy.controller_freefall) && next == (ICordyController)mWalk)
        {
            // The queued big landing is used up by this landing.
            OnLandedFX(bigLandQueued);
            bigLandQueued = false;
        }
    }

    void OnAnimEnded(IAnimationState ended)
    {
        if (ended == mLandState || ended == mBigLandState)
        {
            // After landing, the player goes back to idle or falling, depending on the controller
            // in charge.
            PlayCurrentStateAnim();
        }
    }

    void Update()
    {
        if (mCordy == null || mPlayer == null)
        {
            return;
        }
        // Swinging clears this so the idle weight stays at 0. Under every other controller the
        // idle weight is set to 1 each frame.
        bool useDefaultIdleWeight = true;
        ICordyController controller = mCordy.controller;
        if (controller == (ICordyController)mWalk)
        {
            UpdateWalkAnimation();
        }
        else if (controller == (ICordyController)mJump)
        {
            UpdateJumpAnimation();
        }
        else if (controller == (ICordyController)mStunned)
        {
            UpdateStunnedAnimation();
        }
        else if (controller == (ICordyController)mCordy.controller_swing)
        {
            UpdateSwingAnimation(ref useDefaultIdleWeight);
        }
        // The lifting overlay is checked whatever controller is in charge.
        UpdateThrowAnimation();
        if (useDefaultIdleWeight)
        {
            SetIdleWeight(1f);
        }
    }

    void UpdateSwingAnimation(ref bool useDefaultIdleWeight)
    {
        useDefaultIdleWeight = false;
        SetIdleWeight(0f);
    }

    // The walk also carries the player through its jumps: touching the ground again lands.
    void UpdateWalkAnimation()
    {
        // The MoveState blends its clips by the horizontal speed, whichever way the player runs.
        moveSpeed = Mathf.Abs(mCordy.plane.vel.x);
        FaceInputFacing();
        bool grounded = mCordy.IsGrounded;
        // Only the frame on which the player touches ground again counts as a landing.
        if (grounded && !mWasGrounded)
        {
            OnLandedFX(bigLandQueued);
            bigLandQueued = false;
        }
        else if (!grounded && mCordy.plane.vel.y < 0f)
        {
            UpdateFallAnimation();
        }
        mWasGrounded = grounded;
    }

    void FaceInputFacing()
    {
        Cordy.InputDirection direction = mCordy.direction ? Cordy.InputDirection.Right : Cordy.InputDirection.Left;
        // The turn is locked only when the facing changes, not on every frame.
        if (direction == mLastInputDirection)
        {
            return;
        }
        mLastInputDirection = direction;
        if (direction == Cordy.InputDirection.Right)
        {
            LockTurnRight();
        }
        else
        {
            LockTurnLeft();
        }
    }

    void UpdateFallAnimation()
    {
        BlendTo(mFallState);
    }

    // Going up plays the jump the controller started; past the top it falls.
    void UpdateJumpAnimation()
    {
        if (mCordy.plane.vel.y < 0f)
        {
            UpdateFallAnimation();
        }
        FaceInputFacing();
    }

    // Lifting something shows on the overlay layer's push state.
    void UpdateThrowAnimation()
    {
        // Acts only when LiftingSomething changes, and does nothing when there is no Push state.
        if (mCordy.LiftingSomething == mIsShowingLifting || mPush == null)
        {
            return;
        }
        mIsShowingLifting = mCordy.LiftingSomething;
        if (mIsShowingLifting)
        {
            mPlayer.BlendTo(mPush, AnimationPlayer.Layer.Overlay);
        }
        else
        {
            // This stops whatever the overlay layer plays, including a charge aim.
            mPlayer.Stop(AnimationPlayer.Layer.Overlay);
        }
    }

    // A stunned player faces the way it was knocked, not the input.
    void UpdateStunnedAnimation()
    {
        LockTurnForward();
    }
}
