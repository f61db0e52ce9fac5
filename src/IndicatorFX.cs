/*
 * Drives one on-screen pointer. Initialize must come first: it hands over the mover, anim and
 * track, then hides. TrackIndicator moves the pointer to a target, shows it and sets an end time.
 * While the pointer is not Gone, Update re-places it on the target each frame and hides it once
 * that time passes. TempEnableRendering keeps a disable count, so rendering returns only when
 * every disable has been matched.
 */
using UnityEngine;


[System.Serializable]
public class IndicatorTarget {
	public Sprite targetSprite;
	public AnimLayer targetLayer;
	public bool targetAbsolute;
	public string textId;
}

//* IndicatorFX
//* a full screen separate UI that provides an indicator
public class IndicatorFX : ReloadableMonoBehaviour {

	public enum State {
		Gone,
		Moving,
		Idle,
	};

	private Anim mAnim;
	private Transform mMover;

	public Delegates.Action<IndicatorTarget> onMove;

	private State mState;
	
	private int curTrack;

	[System.NonSerialized]
	public float preTrackingDelay;
	
	private CoroutineHandle	appearSequence;		// go from Gone to Idle
	private CoroutineHandle	disappearSequence;	// go from {anything} to Gone
	private CoroutineHandle	movingSequence;

	private bool mAllowLoop;
	internal bool hideRequested;
	
	private CoroutineHandle	mActiveMenuSequence;
	private IndicatorTarget mRequestedNextTargetInfo;

	private IndicatorTarget activeInfo;
	private bool cancelIndicate;

	private float mEndTime;

	public State state { get { return mState; } }

	// How long one play of its track lasts.
	public float trackLength { get { mAnim.SetTrackIndex (curTrack); return mAnim.length; } }

	public void Initialize (Transform mover, Anim anim, int trackIndex) {
		mMover = mover;
		mAnim = anim;
		curTrack = trackIndex;
		InstantForceHide ();
	}

	// Goes to the target's layer (or sprite) where it stands on screen.
	public void MoveTo (IndicatorTarget target) {
		activeInfo = target;
		// targetSprite must be set when targetLayer is null.
		Transform to = target.targetLayer != null ? target.targetLayer.transform : target.targetSprite.transform;
		MoveTo (to.position);
		if (onMove != null) {
			onMove (target);
		}
	}
	
	public void MoveTo (Vector3 position) {
		// Moving lasts only within this call, and the state ends as Idle even from Gone. Rendering
		// is not turned on here.
		ChangeState (State.Moving);
		mMover.position = position;
		ChangeState (State.Idle);
	}

	public void Hide () {
		hideRequested = true;
		InstantForceHide ();
	}
	public void Show () {
		hideRequested = false;
		mAnim.EnableRendering (true);
		mAnim.PlayTrack (curTrack, 1f, mAllowLoop ? LoopType.Loop : LoopType.Clamp);
		ChangeState (State.Idle);
	}
	public void InstantForceHide () {
		mAnim.EnableRendering (false);
		activeInfo = null;
		ChangeState (State.Gone);
	}
	
	public void SetAllowLoop (bool allow) {
		mAllowLoop = allow;
	}

	// Shows itself on the target for the duration, following it while it moves.
	public void TrackIndicator (IndicatorTarget target, float duration = float.PositiveInfinity, float holdTime = 0) {
		MoveTo (target);
		Show ();
		// With the default infinite duration it never times out. holdTime is not read.
		mEndTime = Time.time + duration;
	}
	public void UnTrackIndicator (IndicatorTarget clicked = null) {
		// A null argument always hides; otherwise only the active target's own click hides it.
		if (clicked == null || clicked == activeInfo) {
			Hide ();
		}
	}

	public void SetTarget (IndicatorTarget next) {
		mRequestedNextTargetInfo = next;
		MoveTo (next);
	}

	void ChangeState (State to) {
		mState = to;
	}

	public void Refresh () {
		if (activeInfo != null) {
			MoveTo (activeInfo);
		}
	}

	void Update () {
		if (mState == State.Gone) {
			return;
		}
		if (Time.time >= mEndTime) {
			UnTrackIndicator ();
		} else {
			Refresh ();
		}
	}

	private int mTempDisableCount;
	private bool mWasVisible;
	public void TempEnableRendering (bool enable) {
		// Example: two disables and one enable leave the count at 1, so rendering stays off.
		mTempDisableCount += enable ? -1 : 1;
		mAnim.EnableRendering (mTempDisableCount <= 0 && mState != State.Gone);
	}
}
