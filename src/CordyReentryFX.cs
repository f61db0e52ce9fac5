using UnityEngine;

public class CordyReentryFX : ReloadableMonoBehaviour
{
	public Transform reentryPrefab;

	Transform reentryObject;
	ParticleEmitter[] reentryEmitters;

	Cordy mCordy;
	bool mReentryFXOn;

	void OnCordyStarted(Cordy c)
	{
	}

	void Update()
	{
	}
}
