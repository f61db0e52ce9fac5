using UnityEngine;
using System.Collections.Generic;

public class IndicatorUI : ReloadableMonoBehaviour {
	public static IndicatorUI Inst;	

	public Anim				prefab;

	private Dictionary<Index, IndicatorFX> fx;

	public enum Index {
		Tap,
		Swipe,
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
	}

	void OnDestroy () {
		if (Inst == this) {
			Inst = null;
		}
	}

	public void ShowButtonTap (ControlUI.ButtonName buttonName, float repeatCount = 2.0f, float holdTime = 0.0f) {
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
