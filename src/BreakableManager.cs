/*
 * On each frame, destroys its own GameObject once the character's z is within 0.1 of its own, for
 * example 5.0 against 5.05. Nothing happens while Core.Instance is null.
 */
using UnityEngine;

public class BreakableManager : ReloadableMonoBehaviour
{
	private const float BREAKABLE_INTERVAL = 0.1f;
	private static BreakableManager mInst = null;

	void Update ()
	{
		if (Core.Instance == null)
		{
			return;
		}

		Vector3 cordyPos = Core.Logic.character.transform.position;
		Vector3 pos = transform.position;

		float dz = pos.z - cordyPos.z;
		if (-BREAKABLE_INTERVAL < dz && dz < BREAKABLE_INTERVAL)
		{
			Destroy(gameObject);
		}
	}
}
