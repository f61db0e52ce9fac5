using UnityEngine;

// The screen's size as the device has it: realWidth the short side, realHeight the long one;
// portMode while the screen stands upright.
public static class ScreenUtil
{
	public static bool portMode { get { return Screen.height > Screen.width; } }
	public static float realWidth { get { return Mathf.Min(Screen.width, Screen.height); } }
	public static float realHeight { get { return Mathf.Max(Screen.width, Screen.height); } }
}
