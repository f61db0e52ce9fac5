using System.Collections;
using UnityEngine;

// Waits the coroutines share.
public static class YieldPresets
{
	public static readonly WaitForFixedUpdate WaitFixedUpdate = new WaitForFixedUpdate();

	public static IEnumerator WaitForSeconds(float seconds)
	{
		yield return new WaitForSeconds(seconds);
	}

	// Until the particle system has stopped playing.
	public static IEnumerator WaitUntilParticleStopsForSure(ParticleSystem particles)
	{
		while (particles != null && particles.isPlaying)
			yield return null;
	}
}
