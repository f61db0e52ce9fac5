/*
 * Shows a tap hint on a control button while the player is inside the PlayerTrigger volume. The
 * hint appears at once on entry when holdTime is zero or less, otherwise after holdTime seconds
 * inside. One shown hint disables the component, and Awake disables it when fewer than minGears
 * gears are held.
 */
using UnityEngine;

[RequireComponent(typeof(PlayerTrigger))]
public class TapIndicatorTrigger : ReloadableMonoBehaviour {
	public enum Target {
		ActionButton,
		JumpButton,
		LeftButton,
		RightButton,
		ScreenCenter,
	}
	public Target target;
	public float tapCount;
	public float reminderInterval;
	public float holdTime;
	public int minGears;
	private bool entered;
	private float accumTime;

	private void Awake () {
		if (minGears > 0) {
			if (GameStatusData.Inst.gearCount < minGears) {
				enabled = false;
				return;
			}
		}
	}
	void OnPlayerEnter (Dispatcher sender) {
		entered = true;
		accumTime = 0f;
		if (holdTime <= 0f) {
			Indicate();
			return;
		}
	}
	void OnPlayerExit (Dispatcher sender) {
		entered = false;
	}
	private void Indicate () {
		switch (target) {
			case Target.ActionButton: IndicatorUI.Inst.ShowButtonTap (ControlUI.ButtonName.ActionA, tapCount, holdTime); break;
			case Target.JumpButton: IndicatorUI.Inst.ShowButtonTap (ControlUI.ButtonName.JumpJ, tapCount, holdTime); break;
			case Target.LeftButton: IndicatorUI.Inst.ShowButtonTap (ControlUI.ButtonName.WalkL, tapCount, holdTime); break;
			case Target.RightButton: IndicatorUI.Inst.ShowButtonTap (ControlUI.ButtonName.WalkR, tapCount, holdTime); break;
			// ScreenCenter shows nothing and leaves the component enabled.
			default: return;
		}
		enabled = false;
	}
	private void Update () {
		if (entered) {
			accumTime += Time.deltaTime;
			if (accumTime >= holdTime) {
				// Rounds the seconds past holdTime and skips unless divisible by reminderInterval;
				// e.g. 0.4 rounds to 0, which passes.
				if (reminderInterval > 0f && Mathf.RoundToInt (accumTime - holdTime) % reminderInterval != 0) {
					return;
				}
				Indicate ();
			}
		}
	}
}
