/*
 * Base of the trigger components: a collider entering or leaving this object's trigger goes on to
 * OnTagEnter or OnTagExit when it carries triggerTag, or always while triggerTag is empty.
 */
using UnityEngine;

public class TagTrigger : ReloadableMonoBehaviour
{
	public string triggerTag = "";

	// Makes this object's colliders triggers.
	protected void Initialize()
	{
		foreach (Collider c in GetComponents<Collider>())
		{
			c.isTrigger = true;
		}
	}

	// What a plain sensor passes on to its owner.
	public event Delegates.Action<Collider> onTagEnter;
	public event Delegates.Action<Collider> onTagExit;

	protected virtual void OnTagEnter(Collider c)
	{
		if (onTagEnter != null)
		{
			onTagEnter(c);
		}
	}

	protected virtual void OnTagExit(Collider c)
	{
		if (onTagExit != null)
		{
			onTagExit(c);
		}
	}

	void OnTriggerEnter(Collider c)
	{
		if (triggerTag == "" || c.CompareTag(triggerTag))
		{
			OnTagEnter(c);
		}
	}

	void OnTriggerExit(Collider c)
	{
		if (triggerTag == "" || c.CompareTag(triggerTag))
		{
			OnTagExit(c);
		}
	}
}
