/*
 * Wakes the level's objects as the player comes near. A callback that runs once, on an object's
 * first pass, is kept by the object's name until it runs or the object goes.
 */
using System.Collections.Generic;

public class WakeUpManager
{
	Dictionary<string, Delegates.Action> mOneTimePassCallbacks = new Dictionary<string, Delegates.Action>();

	public void FlushOneTimePassCallbackFor(string name)
	{
		mOneTimePassCallbacks.Remove(name);
	}
}
