/*
 * The physics step the player's controllers advance their plane-space motion by.
 */
using UnityEngine;

public static class FixedUpdateHandler
{
	public static float DeltaTime
	{
		get { return Time.fixedDeltaTime; }
	}
}
