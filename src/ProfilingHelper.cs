/*
 * Measures frame rate over one-second intervals of scaled game time and keeps the running sum,
 * sample count, minimum and maximum of the per-interval rates.
 */
using UnityEngine;

public class ProfilingHelper : ReloadableMonoBehaviour {

	private const float kTimeInterval = 1f;

	private float mAccum;
	private float mFrames;
	private float mTimeLeft;
	private float mMinFPS;
	private float mMaxFPS;
	private double mAccumFPS;
	private double mSamplesFPS;

	void Awake() {
		mMinFPS = 1000;
		mMaxFPS = 0;
		mAccumFPS = 0;
		mSamplesFPS = 0;
	}

	void Update() {
		float delta = Time.deltaTime;
		// Scaled by timeScale, so frames at scale 0 are skipped and slow motion stretches the
		// interval.
		delta *= Time.timeScale;
		if (delta <= 0)
			return;

		mAccum += delta;
		mTimeLeft -= delta;
		mFrames++;

		//  Interval ended - update GUI text and start new interval
		if (mTimeLeft <= 0) {
			// Because mTimeLeft starts at 0, the first counted frame closes a one-frame interval;
			// later, 55 frames over 1.02 s give about 53.9.
			float curFPS = mFrames / mAccum;
			mTimeLeft = kTimeInterval;
			UnityEngine.Profiling.Profiler.BeginSample("ScanRooms");
			mTimeLeft = kTimeInterval;
			mAccumFPS += curFPS;
			mSamplesFPS++;
			mMinFPS = Mathf.Min(curFPS, mMinFPS);
			mMaxFPS = Mathf.Max(curFPS, mMaxFPS);
			mAccum = 0.0f;
			mFrames = 0;
			UnityEngine.Profiling.Profiler.EndSample();
		}
	}
}
