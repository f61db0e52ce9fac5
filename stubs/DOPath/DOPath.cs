// Stand-in for the path/tween library DOPath: Do calls an action once after a delay (scaled time).
using System;
using System.Collections;
using UnityEngine;

public static class DOPath
{
	class Runner : MonoBehaviour { }

	static Runner sRunner;

	public static void Do(Action action, float delay)
	{
		if (sRunner == null)
			sRunner = new GameObject("DOPath").AddComponent<Runner>();
		sRunner.StartCoroutine(Delay(action, delay));
	}

	static IEnumerator Delay(Action action, float delay)
	{
		yield return new WaitForSeconds(delay);
		action();
	}
}
