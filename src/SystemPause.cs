/*
 * Single instance that relays app pause events: it ignores the first one, then notifies onPause,
 * toggles AppPauser and, on pausing, adds a PauseManager pause.
 */
using UnityEngine;
using System;

public class SystemPause : ReloadableMonoBehaviour {
	private static SystemPause sInst;
	public Delegates.Action<bool> onPause;

	void Awake() {
        if (sInst != null) {
			throw new System.InvalidOperationException("Only one SystemPause object cannot exist at the same time!");
		}
		sInst = this;
	}

	void OnDestroy() {
		sInst = null;
	}

	private bool mIsFirstTime = true;
	void OnApplicationPause(bool paused) {
		if (mIsFirstTime) {
			mIsFirstTime = false;
		} else {
			if (onPause != null) {
				onPause(paused);
			}
			AppPauser.Toggle(paused);

			if (paused) {
				// The returned guard isn't kept, and resuming doesn't unpause here, so this pause
				// ends only through an Unpause call.
				PauseManager.Pause();
			}
		}
	}
}
