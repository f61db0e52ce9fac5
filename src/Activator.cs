/*
 * Switches a target GameObject on or off when a dispatcher calls ActivateTarget or
 * DeactivateTarget, optionally setting every descendant's active flag as well.
 */
using UnityEngine;

[AddComponentMenu("Gameplay/Activator")]
public class Activator : Dispatcher
{
	public GameObject target;
	public bool setRecursively = false;

	public event Callback onActivateTarget;
	public event Callback onDeactivateTarget;

	void SetTargetActive (bool active)
	{
		if (!setRecursively)
		{
			target.SetActive(active);
			return;
		}

		// Passing true includes inactive children and the target itself, so every level of the
		// hierarchy is set.
		foreach (Transform t in target.GetComponentsInChildren<Transform>(true))
		{
			t.gameObject.SetActive(active);
		}
	}

	public void ActivateTarget(Dispatcher d)
	{
		SetTargetActive(true);
		if (onActivateTarget != null)
		{
			onActivateTarget(this);
		}
	}

	public void DeactivateTarget(Dispatcher d)
	{
		SetTargetActive(false);
		if (onDeactivateTarget != null)
		{
			onDeactivateTarget(this);
		}
	}
}
