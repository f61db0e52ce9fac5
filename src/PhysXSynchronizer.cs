/*
 * Hands a transform that the game moved to its rigidbody, so physics sees where it is now; with
 * children set, their rigidbodies too.
 */
using UnityEngine;

public class PhysXSynchronizer : ReloadableMonoBehaviour
{
	public void SyncOneTransform(bool children)
	{
		foreach (Rigidbody body in children ? GetComponentsInChildren<Rigidbody>() : GetComponents<Rigidbody>())
		{
			body.position = body.transform.position;
			body.rotation = body.transform.rotation;
		}
	}
}
