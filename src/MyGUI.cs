/*
 * Screen measures of the interface: pixels to an inch (the screen's dpi; 160 where it is unknown).
 */
using UnityEngine;

public static class MyGUI
{
	public static float inchesToPixels
	{
		get { return Screen.dpi > 0 ? Screen.dpi : 160; }
	}
}
