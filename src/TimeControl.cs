/*
 * The game's clocks as the signal generators read them: game time (scaled) and real time, and the
 * command line the game was started with (null when started as a game). StartMethodCoroutine runs
 * enumerators on a behaviour under a CoroutineHandle; StartPhysicsCoroutine steps one once per
 * physics step while its owner lives.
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

	// Stops what the handle ran before; the first step comes at the next physics step.
	public static void StartPhysicsCoroutine(ref CoroutineHandle handle, GameObject owner, IEnumerator function)
	{
		CoroutineHandle.DestroyIn(owner, ref handle);
		handle = UpdateMgr.Inst.StartCoroutine(PhysicsSteps(owner, function));
	}

	static IEnumerator PhysicsSteps(GameObject owner, IEnumerator function)
	{
		do
			yield return new WaitForFixedUpdate();
		while (owner != null && function.MoveNext());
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
