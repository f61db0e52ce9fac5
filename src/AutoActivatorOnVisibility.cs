using UnityEngine;

// Switches its object's sound or particle emitter on while it is seen (AppDrop, CollectibleGear).
// Unless kept in memory, the object goes away once it is no longer seen.
public class AutoActivatorOnVisibility : MonoBehaviour
{
	public bool keepInmemory = true;

	void OnBecameVisible()
	{
		Switch(true);
	}

	void OnBecameInvisible()
	{
		Switch(false);
		if (!keepInmemory)
		{
			Destroy(gameObject);
		}
	}

	void Switch(bool on)
	{
		AudioSource source = GetComponent<AudioSource>();
		if (source != null)
		{
			source.enabled = on;
		}
		ParticleEmitter emitter = GetComponent<ParticleEmitter>();
		if (emitter != null)
		{
			emitter.emit = on;
		}
	}
}
