/*
 * Shows gear count, level time and zaps as texts in layers of a HUD anim created in Start. Update
 * polls for changes. The gear text follows mTargetGearCount, which starts at the saved gear count
 * and grows with each onEarnedGears event from Purchase. The time text changes only when the
 * whole-second level time changes, and the zap text is rewritten every frame.
 */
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
		if (mDisplayedGearCount != mTargetGearCount) {
			SetGearText (mTargetGearCount);
		}
		if (GameStatus.Inst != null) {
			// Truncates toward zero: 59.9 seconds shows as 0:59.
			int time = (int)GameStatus.Inst.levelTime;
			if (time != mCurrentTime) {
				mCurrentTime = time;
				SetTimeText (time);
			}
			SetZapText (GameStatus.Inst.zapCount, maxZaps);
		}
	}

	// The layers "gear", "time" and "zaps" of the HUD anim each hold a text field.
	void SetText (string layerName, string text) {
		anim[layerName].GetComponentInChildren<TextField> ().text = text;
	}

	void SetGearText (int count) {
		// Keeps the count shown before this change.
		mPrevGearCount = mDisplayedGearCount;
		SetGearTextDirect (count);
	}
	void SetGearTextDirect (int count) { // no animation
		mDisplayedGearCount = count;
		SetText ("gear", count.ToString ());
	}
	void SetTimeText (int time) {
		// Example: 125 seconds gives "2:05".
		SetText ("time", string.Format ("{0}:{1:00}", time / 60, time % 60));
	}

	void SetZapText (int cur, int max) {
		mDisplayedMaxZaps = max;
		SetText ("zaps", cur + "/" + max);
	}

	void OnEarnedGears (int count, bool doNotCountForAchievement) {
		mTargetGearCount += count;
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
		mInst = this;
		// The -1 sentinels differ from any real time or count, so the first Update writes the time
		// and gear texts.
		mCurrentTime = -1;
		mDisplayedGearCount = -1;
		if (Purchase.Inst != null) {
			Purchase.Inst.onEarnedGears += OnEarnedGears;
			// Without Purchase.Inst the target stays 0, so the gear text shows 0.
			mTargetGearCount = Purchase.Inst.savedGearData.sync_gearCount.current;
		}
	}

	void OnDestroy () {
		if (Purchase.Inst != null) {
			Purchase.Inst.onEarnedGears -= OnEarnedGears;
		}
		if (mInst == this) {
			mInst = null;
		}
	}

	// The second camera clears as the first one does, to the same background colour.
	public static void CopyClearFlagsAndBGColor(Camera from, Camera to) {
		if (from == null || to == null) {
			return;
		}
		to.clearFlags = from.clearFlags;
		to.backgroundColor = from.backgroundColor;
	}
}
