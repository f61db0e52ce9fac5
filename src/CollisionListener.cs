/*
 * Passes what enters and leaves its trigger, or touches and leaves its collider, to whoever listens.
 */
using UnityEngine;

public class CollisionListener : ReloadableMonoBehaviour
{
	public event Delegates.Action<Collider> onEnter;
	public event Delegates.Action<Collider> onExit;

	void OnTriggerEnter(Collider c)
	{
		if (onEnter != null) onEnter(c);
	}

	void OnTriggerExit(Collider c)
	{
		if (onExit != null) onExit(c);
	}

	void OnCollisionEnter(Collision c)
	{
		if (onEnter != null) onEnter(c.collider);
	}

	void OnCollisionExit(Collision c)
	{
		if (onExit != null) onExit(c.collider);
	}
}
