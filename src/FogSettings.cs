/*
 * Pushes its fog fields into RenderSettings whenever it is enabled or Set is called, so the most
 * recent call decides the global fog.
 */
using UnityEngine;

public class FogSettings : ReloadableMonoBehaviour 
{
	public bool fog = true;
	public FogMode fogMode = FogMode.Linear;
	public float fogDensity = 0f;
	public float linearFogStart = 30f;
	public float linearFogEnd = 40f;

	// ------------------------------------
	public void Set(Dispatcher sender=null)
	{
		RenderSettings.fog = fog;
		RenderSettings.fogMode = fogMode;
		RenderSettings.fogDensity = fogDensity;
		// Start and end distances are written even when fogMode is not Linear.
		RenderSettings.fogStartDistance = linearFogStart;
		RenderSettings.fogEndDistance = linearFogEnd;
	}
	
	// ------------------------------------
	void OnEnable() 
	{
		Set();
	}
}
