using System.Collections;
using UnityEngine;

// Shared coroutine waits: fixed frames counted in real time (whatever the time scale), and waiting
// for the fingers to leave the screen before a routine runs.
public static class CoroutineMgr
{
	public static IEnumerator WaitForUnscaleableFixedFrames(int frames, Dispatcher.Callback callback = null)
	{
		float end = Time.realtimeSinceStartup + frames * Time.fixedDeltaTime;
		do
			yield return null;
		while (Time.realtimeSinceStartup < end);
		if (callback != null)
			callback(null);
	}

	// The routine's coroutine, for a caller to wait on.
	public static Coroutine Join(Coroutine routine)
	{
		return routine;
	}

	public static IEnumerator WaitForTouchCalm(IEnumerator routine)
	{
		while (Input.touches.Length > 0)
			yield return null;
		yield return routine;
	}
}
