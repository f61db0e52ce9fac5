/*
 * The game's clocks as the signal generators read them: game time (scaled) and real time, and the
 * command line the game was started with (null when started as a game). StartMethodCoroutine runs
 * enumerators on a behaviour under a CoroutineHandle.
 */
using System.Collections;
using UnityEngine;

public class TimeControl
{
	public static string commandLine = null;

	public static float deltaTime
	{
		get { return Time.deltaTime; }
	}

	public static float realDeltaTime
	{
		get { return Time.unscaledDeltaTime; }
	}

	public static MethodCoroutine StartMethodCoroutine(MonoBehaviour owner)
	{
		return new MethodCoroutine(owner);
	}

	public class MethodCoroutine
	{
		MonoBehaviour mOwner;

		public MethodCoroutine(MonoBehaviour owner)
		{
			mOwner = owner;
		}

		public CoroutineHandle Start(IEnumerator function)
		{
			return mOwner.DoCoroutine(() => function);
		}
	}
}
