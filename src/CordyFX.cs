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
    
    [NonSerialized] private int landPostponed;
    [NonSerialized] private float mLastLandTime;
    
    public float moveSpeed
    {
        set
        {
        }
    }

    void OnCordyStarted(Cordy c)
    {
    }
    
    public void PlayCurrentStateAnim()
    {
    }

    void OnBeginSwing()
    {
    }

    void OnBeginCharge()
    {
    }

    public void CancelNearbyLandFX()
    {
    }

    void OnLandedFX(bool big)
    {
    }

    void OnControllerDidChange(ICordyController prev, ICordyController next)
    {
    }

    void OnAnimEnded(IAnimationState ended)
    {
    }

    void Update()
    {
    }

    void UpdateSwingAnimation(ref bool useDefaultIdleWeight)
    {
    }

    void UpdateWalkAnimation()
    {
    }

    void FaceInputFacing()
    {
    }

    void UpdateFallAnimation()
    {
    }

    void UpdateJumpAnimation()
    {
    }

    void UpdateThrowAnimation()
    {
    }

    void UpdateStunnedAnimation()
    {
    }
}
