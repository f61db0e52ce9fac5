using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class HUD : Dispatcher {
	private const int MAX_CHARGE = 16;

	private const int kTrackAppear = 0;
	private const int kTrackPulse = 1;
	private const int kTrackTap = 2;
	private const int kTrackRelease = 3;
	private const int kTrackVanish = 4;

	public Anim hudPrefab;

	public bool showGear;
	public int maxZaps;
	public int goalSeconds;

	private static HUD mInst;
	private Anim anim;

	[System.NonSerialized]
	private bool mVisible;
	
	public event Delegates.Action onMenuClicked;
	public event Delegates.Action onStoreClicked;

	private IEnumerator mGearAnim;
	private IEnumerator mZapAnim;

	private int mCurrentTime;
	private int mPrevGearCount;
	private int mDisplayedGearCount;
	private int mTargetGearCount;
	private int mDisplayedMaxZaps;
	private bool alternator;
	private bool stopCheckingForTouches;
	[System.NonSerialized]
	private bool mShowing;

	private bool mHiding;
	private bool mHidingOrAboutToHide;

	void StallGame(bool yes)
	{
	}

	void OnClickedPause () {
	}
	
	public void ImmediateHideHUD()
	{
	}

	void Update () {
	}

	void SetGearText (int count) {
	}
	void SetGearTextDirect (int count) { // no animation
	}
	void SetTimeText (int time) {
	}

	void SetZapText (int cur, int max) {
	}

	void OnEarnedGears (int count, bool doNotCountForAchievement) {
	}
	void OnCharge (int count) {
	}

	void _ShowGear (bool show) {
	}
	void _ShowTime (bool show) {
	}
	void _ShowZaps (bool show) {
	}

	void Start () {
		anim = AnimUtil.AddChild (gameObject, hudPrefab);

	}

	void OnDestroy () {
		if (mInst == this) {
			mInst = null;
		}
	}
}
