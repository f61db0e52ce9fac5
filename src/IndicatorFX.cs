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

	public void Initialize (Transform mover, Anim anim, int trackIndex) {

	}

	public void MoveTo (IndicatorTarget target) {
	}
	
	public void MoveTo (Vector3 position) {
	}

	public void Hide () {
	}
	public void Show () {
	}
	public void InstantForceHide () {
		
	}
	
	public void SetAllowLoop (bool allow) {
		mAllowLoop = allow;
	}

	public void TrackIndicator (IndicatorTarget target, float duration = float.PositiveInfinity, float holdTime = 0) {
	}
	public void UnTrackIndicator (IndicatorTarget clicked = null) {
	}

	public void SetTarget (IndicatorTarget next) {

	}

	void ChangeState (State to) {
	}

	public void Refresh () {
	}

	private int mTempDisableCount;
	private bool mWasVisible;
	public void TempEnableRendering (bool enable) {
	}
}
