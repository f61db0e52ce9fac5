/*
 * Angle arithmetic in degrees: the smallest turn between two angles, and a modulo that is never
 * negative.
 */
using UnityEngine;

public static class MathUtil
{
	public static float MinDeltaAngle(float a, float b)
	{
		float d = Mathf.Repeat(b - a, 360);
		return Mathf.Min(d, 360 - d);
	}

	public static float LoopingMod(float value, float length)
	{
		return Mathf.Repeat(value, length);
	}
}
