/*
 * Spawns particle effects: a copy of the prefab, active, with every emitter in it switched on.
 */
using UnityEngine;

public class Particles
{
	public static Transform ForceInstantiate(Transform prefab)
	{
		Transform t = (Transform)Object.Instantiate(prefab);
		t.gameObject.SetActive(true);
		foreach (ParticleEmitter emitter in t.GetComponentsInChildren<ParticleEmitter>(true))
		{
			emitter.enabled = true;
			emitter.emit = true;
		}
		return t;
	}
}
