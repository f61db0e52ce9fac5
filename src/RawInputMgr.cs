using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public partial class RawInputMgr : MonoBehaviour {

	public static RawInputMgr Inst;

	private List<AccelerometerResult> activeAccelerometerResults = new List<AccelerometerResult>();

	public class AccelerometerResult {
		internal bool mReady = false;
	}

	private Coroutine activeCoroutine;

	IEnumerator CheckAccelerometerFrozen() {
		float threshold = 0.01f;
		float timeout = 2.0f;
		float timeSpentStill = 0f;
		int numGoodSamples = 0;
		Vector3 lastAccel = Input.acceleration;
		while (true) {
			if (activeAccelerometerResults.Count == 0) {
				timeSpentStill = 0f;
				numGoodSamples = 0;
			} else {
				if ((Input.acceleration - lastAccel).magnitude < threshold) {
					timeSpentStill += 0.05f;
					if (timeSpentStill > timeout) {
						numGoodSamples = 0;
						ResetAccelerometer();
						timeSpentStill = 0f;
					}
				} else {
					timeSpentStill = 0f;
					numGoodSamples++;
					if (numGoodSamples >= 30) {
						numGoodSamples = 0;
						foreach (AccelerometerResult r in activeAccelerometerResults) {
							r.mReady = true;
						}
						activeAccelerometerResults.Clear();
					}
				}
			}
			lastAccel = Input.acceleration;

			yield return 0.05f;
		}
	}

	// Creates the manager when the scene has none.
	public static void Init() {
		if (Inst == null) new GameObject("RawInputMgr").AddComponent<RawInputMgr>();
	}

	// Asks the device to restart its accelerometer. This build runs on no device (the engine
	// stand-in's readings come from the host), so there is nothing to restart.
	public void ResetAccelerometer() {
	}

	void Awake() {
		Inst = this;
		activeCoroutine = this.StartCoroutine(CheckAccelerometerFrozen());
	}

	void OnDestroy() {
		StopCoroutine(activeCoroutine);
		Inst = null;
	}
}
