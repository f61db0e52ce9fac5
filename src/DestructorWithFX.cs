/*
 * Destroys a target at once and, if an effect prefab is set, plays that effect numPlayFX times in
 * sequence near the target or fxOrigin before destroying its own GameObject. Each effect is
 * randomly offset within the set ranges, emits for fxDelayInbetween seconds, and is deactivated
 * once its particles have died.
 */
using UnityEngine;
using System.Collections;

public class DestructorWithFX : ReloadableMonoBehaviour
{
	public GameObject target;
	public Transform fxPrefab;
	public Transform fxOrigin;
	public int numPlayFX = 3;
	public float fxDelayInbetween = 0.2f;
	public float randPosXRange = 0;
	public float randPosYRange = 0.5f;
	public float randPosZRange = 0;
	
	void Start()
	{
	}
	
	public void DestroyTarget(Dispatcher d)
	{
		if(fxPrefab != null)
		{
			this.DoCoroutine(IE_HandleFX);
		}
		Destruction.Destroy(target);
	}

	IEnumerator IE_HandleFX()
	{
		CoroutineHandle playing = this.DoCoroutine(IE_PlayFXCoro);

		// Polls at each frame end until the playing coroutine finishes, so self-destruction waits
		// for the last effect.
		while (playing.IsValid)
		{
			yield return new WaitForEndOfFrame();
		}

		Destruction.Destroy(gameObject);
	}

	IEnumerator IE_PlayFXCoro()
	{
		int fxNum = 0;
		// Read before the target is destroyed; later effects play where it stood.
		Vector3 targetPosition = (fxOrigin == null) ? target.transform.position : Vector3.zero;
		while(fxNum < numPlayFX)
		{
			Transform t = Particles.ForceInstantiate(fxPrefab);
			
			t.parent = Core.WorldTransform;
			Vector3 origin = (fxOrigin == null) ? targetPosition : fxOrigin.position;
			t.transform.position = new Vector3(origin.x + Random.Range(-randPosXRange, randPosXRange),
											   origin.y + Random.Range(-randPosYRange, randPosYRange), 
											   origin.z + Random.Range(-randPosZRange, randPosZRange));
			
			float delay = fxDelayInbetween;
			// With 0.2 s, emission stops after about 0.2 s, and the loop then waits for the
			// remaining particles to die.
			while(t.particleEmitter.particleCount > 0 || t.particleEmitter.enabled == true)
			{
				delay -= Time.deltaTime;
				if (delay < 0)
				{
					t.particleEmitter.enabled = false;
				}
				
				yield return new WaitForEndOfFrame();
			}

			t.particleEmitter.enabled = false;
			
			t.gameObject.ActivateChildrenRecursively(false);
			
			fxNum++;
		}
	}
}
