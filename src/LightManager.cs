/*
 * Sets how many lights may light an object per pixel.
 */
using UnityEngine;

public static class LightManager
{
	public static void SetIdealLightMaxPerPixel(int count)
	{
		QualitySettings.pixelLightCount = count;
	}
}
