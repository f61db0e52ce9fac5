/*
 * Awake creates one IndicatorFX per Index value from a single prefab, each playing the track
 * numbered like its index, and the indexer exposes them. ShowButtonTap points the Tap indicator at
 * a ControlUI button layer. HideAll runs on every level load.
 */
using UnityEngine;
using System.Collections.Generic;

public class IndicatorUI : ReloadableMonoBehaviour {
	public static IndicatorUI Inst;	

	public Anim				prefab;

	private Dictionary<Index, IndicatorFX> fx;

	public enum Index {
		Tap,
		Swipe,
		/// <summary>
		/// Only counts the entries above it; it has no indicator, so indexing with it throws
		/// KeyNotFoundException.
		/// </summary>
		MAX_INDEX,
	}
	public IndicatorFX this [IndicatorUI.Index index] {
		get {
			return fx[index];
		}
	}
	public void TempEnableRendering (bool enable) {
		if (fx != null) {
			for (int i = (int)Index.MAX_INDEX; i-- > 0;) {
				fx[(Index)i].TempEnableRendering(enable);
			}
		}
	}

	public IndicatorTarget testTarget;
	public float	testIndicatorDuration;

	void Awake () {
		if (Inst != null && Inst != this) {
			Debug.LogError ("Duplicate instance of IndicatorUI detected");
		}
		Inst = this;
		fx = new Dictionary<Index, IndicatorFX> ();
		for (int i = 0; i < (int)Index.MAX_INDEX; ++i) {
			Anim anim = AnimUtil.AddChild (gameObject, prefab);
			IndicatorFX indicator = anim.gameObject.AddComponent<IndicatorFX> ();
			indicator.Initialize (anim.transform, anim, i);
			fx[(Index)i] = indicator;
		}
	}

	void OnDestroy () {
		if (Inst == this) {
			Inst = null;
		}
	}

	// Taps on the on-screen button repeatCount times (one tap a play of the tap track).
	public void ShowButtonTap (ControlUI.ButtonName buttonName, float repeatCount = 2.0f, float holdTime = 0.0f) {
		IndicatorTarget target = new IndicatorTarget ();
		target.targetLayer = ControlUI.Inst.GetButtonLayer (buttonName);
		target.targetAbsolute = true;
		IndicatorFX tap = fx[Index.Tap];
		tap.SetAllowLoop (true);
		// Example: repeatCount 2 with a 0.5 s track keeps it shown for 1 s, after which
		// IndicatorFX.Update hides it.
		tap.TrackIndicator (target, repeatCount * tap.trackLength, holdTime);
	}

	public void HideAll () {
		if (fx != null) {
			IndicatorFX tapFX;
			if (fx.TryGetValue (Index.Tap, out tapFX) && tapFX != null) {
				tapFX.Hide ();
			}
			IndicatorFX swipeFX;
			if (fx.TryGetValue (Index.Swipe, out swipeFX) && swipeFX != null) {
				swipeFX.Hide();
			}
		}
	}

	void OnLevelWasLoaded (int level) {
		HideAll ();
	}
}
