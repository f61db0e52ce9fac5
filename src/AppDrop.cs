/*
 * A collectible drop. It reacts when a collider carrying a Cordy component enters its trigger
 * while it is activated and not yet collected. It then sends its analytics and onCollected
 * outputs, raises onCollected, turns off its particles, spawns the collection effect at its
 * position and disables itself. Enable and Disable toggle both the activated flag and the child
 * particles.
 */
using UnityEngine;
using System.Diagnostics;
using System;
using Debug = UnityEngine.Debug;

public class AppDrop : Dispatcher
{
	public bool activated = true;
	public float degreesPerSecond = 180f;
	public string analyticsData = "";
	public Transform collectionEffectPrefab;
	public Transform ghostCollectionEffectPrefab;
	public ParticleEmitter collectionEffectContinuousPrefab;

	[NonSerialized]
	public bool alreadyCollected;

	ParticleEmitter mEmitter;
	Transform mRotor;
	AutoActivatorOnVisibility activator;

	bool scaleCoroActive = false;
	float scaleToU;

	public event Callback onCollected;

	public void Enable (Dispatcher d)
	{
		activated = true;
		EnableFX(true);
	}

	public void Disable (Dispatcher d)
	{
		activated = false;
		EnableFX(false);
	}

	void Start ()
	{
		mRotor = transform.Find("Rotor");
		mEmitter = GetComponent<ParticleEmitter>();
		activator = gameObject.GetOrSpawnComponent<AutoActivatorOnVisibility>();
	}

	void OnTriggerEnter (Collider c)
	{
		// prevent double collection by yummy
		if (alreadyCollected)
		{
			return;
		}

		if (!activated)
		{
			return;
		}

		// prevent collection by multiple collectors
		Cordy cordy = c.GetComponent<Cordy>();
		if (cordy == null)
		{
			return;
		}

		alreadyCollected = true;

		// The analytics string is sent as an output name with no extra data, ahead of the fixed
		// onCollected output.
		SendOutput(analyticsData, null);
		SendOutput("onCollected");

		if (onCollected != null)
		{
			onCollected(this);
		}

		Particles.EnableInAllChildren(transform, false);

		Transform p = Particles.ForceInstantiate(collectionEffectPrefab);
		p.position = transform.position;

		if (scaleCoroActive)
		{
			scaleCoroActive = false;
			StopCoroutine("ScaleCoro");
		}

		enabled = false;
	}

	void EnableFX (bool flag)
	{
		Particles.EnableInAllChildren(transform, flag);
	}

	public void SetIsGhost()
	{
		// Only collections after this call use the ghost effect, because the prefab is read at
		// collection time.
		collectionEffectPrefab = ghostCollectionEffectPrefab;
	}

	static int soundPlayIndex = 0;
}
