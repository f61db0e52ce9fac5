/*
 * Gives back components added for a while, such as collision listeners.
 */
using UnityEngine;

public static class ScriptPool
{
	public static void Free(Component script)
	{
		Object.Destroy(script);
	}
}
