using UnityEngine;

public static class InputUtil
{
	// A touch keeps its on-screen button while it is down and stays in the lower rangeFactor of the
	// screen, where the buttons are (offset: the controls' shift in pixels).
	public static bool KeepInputPressedWithinRange(ref TouchRef touch, float rangeFactor, float offset)
	{
		return touch != null && touch.active && touch.position.y + offset <= rangeFactor * Screen.height;
	}
}
