/*
 * Spawns particle effects: a copy of the prefab, active, with every emitter in it switched on.
 * EnableInAllChildren switches every emitter under a transform on or off.
 */
using UnityEngine;

public class Particles
{
	// The effect prefab of that name from the resources.
	public static Transform ForceInstantiate(string name)
	{
		return ForceInstantiate(((GameObject)Resources.Load(name, typeof(GameObject))).transform);
	}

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

	public static void EnableInAllChildren(Transform root, bool enable)
	{
		foreach (ParticleEmitter emitter in root.GetComponentsInChildren<ParticleEmitter>(true))
		{
			emitter.emit = enable;
		}
	}
}
