/*
 * Holds the menus' navigation for the frame it is obtained in, so a tap that opened a view does not
 * also click in it: while held, back and touches are ignored unless let through.
 */
using UnityEngine;

public static class NavigationBackstop
{
	static int sHeldFrame = -1;
	public static bool allowBack, allowTouches;

	public static bool held
	{
		get { return sHeldFrame == Time.frameCount; }
	}

	public static void Obtain(bool letBackThrough, bool letTouchesThrough)
	{
		sHeldFrame = Time.frameCount;
		allowBack = letBackThrough;
		allowTouches = letTouchesThrough;
	}
}
