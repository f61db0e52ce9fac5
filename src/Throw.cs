/*
 * Guards for states the code cannot go on from.
 */
using UnityEngine;

public static class Throw
{
	// Breaks into an attached debugger and throws when the checked value was null (notNull false).
	public static void IfNullAndDebugBreak(bool notNull)
	{
		if (!notNull)
		{
			if (System.Diagnostics.Debugger.IsAttached)
			{
				System.Diagnostics.Debugger.Break();
			}
			throw new System.ArgumentNullException();
		}
	}
}
