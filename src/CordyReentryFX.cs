using UnityEngine;

public class CordyReentryFX : ReloadableMonoBehaviour
{
	public Transform reentryPrefab;

	Transform reentryObject;
	ParticleEmitter[] reentryEmitters;

	Cordy mCordy;
	bool mReentryFXOn;

	// The effect rides on the player, not emitting yet.
	void OnCordyStarted(Cordy c)
	{
		mCordy = c;
		if (reentryPrefab == null)
			return;
		reentryObject = (Transform)Instantiate(reentryPrefab);
		reentryObject.parent = c.transform;
		reentryObject.localPosition = Vector3.zero;
		reentryEmitters = reentryObject.GetComponentsInChildren<ParticleEmitter>();
		foreach (ParticleEmitter emitter in reentryEmitters)
			emitter.emit = false;
	}

	// It burns while the player falls free, and stops once it does not.
	void Update()
	{
		if (mCordy == null || reentryEmitters == null)
			return;
		bool on = mCordy.controller == (ICordyController)mCordy.controller_freefall;
		if (on == mReentryFXOn)
			return;
		mReentryFXOn = on;
		foreach (ParticleEmitter emitter in reentryEmitters)
			emitter.emit = on;
	}
}
