/*
 * An area that deals damage to the breakers it touches: when it is dealt, onDamageDealt names each
 * BreakerHook whose collider overlaps this object's collider.
 */
using UnityEngine;

public class DamageArea : ReloadableMonoBehaviour
{
	public event Delegates.Action<BreakerHook> onDamageDealt;

	public void DealDamage()
	{
		Bounds area = collider.bounds;
		foreach (BreakerHook breaker in FindObjectsOfType<BreakerHook>())
		{
			Collider c = breaker.collider;
			if (c != null && c.enabled && area.Intersects(c.bounds) && onDamageDealt != null)
			{
				onDamageDealt(breaker);
			}
		}
	}
}
