/*
 * Keeps a single static instance: a duplicate logs an error but still takes over, and OnDestroy
 * clears only its own registration.
 */
using UnityEngine;

public class Dialog : ReloadableMonoBehaviour {
	static Dialog sInst = null;

	public Anim		alertPrefab;
	public Anim		spinnerPrefab;

	private bool mAlertShowing;
	private int mSpinnerCount;
	private bool mSpinnerShowing;

	void Awake () {
		if (sInst != null && sInst != this) {
			Debug.LogError ("Duplicate instance of Dialog detected");
		}
		sInst = this;
	}

	void OnDestroy () {
		if (sInst == this) {
			sInst = null;
		}
	}
}
