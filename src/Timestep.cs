/*
 * The physics steps this frame's time covers: none while the game is paused.
 */
using UnityEngine;

public static class Timestep
{
	public static int availSubSteps
	{
		get { return Mathf.CeilToInt(Time.deltaTime / Time.fixedDeltaTime); }
	}
}
