/*
 * The fog that bounds how far the level is drawn: the normal fog for the high graphics setting,
 * and a nearer one that spares the lower settings from drawing far scenery.
 */
using UnityEngine;

public static class RenderDistance
{
	public const float kNormalFogEnd = 200f;
	public const float kQualityFogEnd = 60f;

	public static void NormalFog()
	{
		RenderSettings.fogEndDistance = kNormalFogEnd;
	}

	public static void QualityFog()
	{
		RenderSettings.fogEndDistance = kQualityFogEnd;
	}
}
