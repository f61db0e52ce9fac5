/*
 * Transform helpers of the world map: SwitchPositionations places a transform in a space; in World
 * it no longer follows its parent, and stays where it is.
 */
using UnityEngine;

public enum Subspace
{
	Local,
	World,
}

public static class Mathlib
{
	public static void SwitchPositionations(Transform t, Subspace space)
	{
		if (space == Subspace.World)
			t.parent = null;
	}
}
