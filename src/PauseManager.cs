/*
 * Reference-counted pause: each Pause stops time and locks input, and time resumes at the saved
 * scale only when the count is back to zero. The instance registers itself in Awake; without one,
 * Pause changes nothing but still returns a guard.
 */
using UnityEngine;
using System;

public class PauseManager : ReloadableMonoBehaviour {
	private static PauseManager mInst = null;

	void Awake() {
		mInst = this;
	}

	void OnDestroy() {
		mInst = null;
	}

	private float mUnpausedTimeScale;

	public int mPauseCount = 0;

	public static PauseManager instance {
		get { return mInst; }
	}

	public bool isPaused {
		get { return mPauseCount > 0; }
	}

	// Stops game time and locks the input; the first pause keeps the time scale that Unpause
	// restores. Disposing the result unpauses.
	public static IDisposable Pause() {
		if (mInst != null) {
			// Only the first pause saves the scale, so nested pauses don't save 0.
			if (mInst.mPauseCount == 0) mInst.mUnpausedTimeScale = Time.timeScale;
			mInst.mPauseCount++;
			PlayerInput.Lock();
			Time.timeScale = 0f;
		}
		return new PauseGuard();
	}

	/// <summary>
	/// Changes the scale the final Unpause will restore, such as while still paused.
	/// </summary>
	public void SetUnpausedTimeScale(float s) {
			mUnpausedTimeScale = s;
	}

	public void Unpause() {
		Unpause(false);
	}
	public void Unpause(bool keepInputDisabled) {
		mPauseCount--;
		if (mPauseCount < 0) {
			Debug.LogError("unpaused too much!  let's learn to count.  count to ten: one, two, three, four, five, six, seven, eight...");
			mPauseCount = 0;
		}
		// Input is unlocked on each call, even while other pauses remain, unless keepInputDisabled
		// is set.
		if (!keepInputDisabled) PlayerInput.Unlock();
		
		if (mPauseCount == 0) {
			Time.timeScale = mUnpausedTimeScale;
		}
	}

	private class PauseGuard : IDisposable {
		public void Dispose() {
			if (mInst != null) {
				mInst.Unpause();
			}
		}
	}
}
