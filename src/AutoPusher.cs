/*
 * Trigger that pushes whatever enters it. A Block on this root's plane gains a pusher; otherwise a
 * CordyPlaneMan gets a puff push of the set force along the root's up axis.
 */
using UnityEngine;

public class AutoPusher : ReloadableMonoBehaviour
{
	public float force = 500;

	Transform root;

	void Awake ()
	{
		root = transform.root;
	}

	void OnTriggerEnter (Collider c)
	{
		OnBulletEnter(c);
	}

	public void OnBulletEnter (Collider c)
	{
		Block block = c.GetParent().GetComponentInChildren<Block>();
		if (block != null && block.IsOnMyPlane(root))
		{
			block.AddPusher();
			return;
		}

		CordyPlaneMan pl = c.GetComponentInChildren<CordyPlaneMan>();

		if (pl == null)
		{
			return;
		}

		pl.ambient.AddPuffPush(root.rotation * Vector2.up, force);
	}
}
