/*
 * The player's movement on its plane; ambient holds the pushes the surroundings give it, which go
 * straight into its body.
 */
using UnityEngine;

public class CordyPlaneMan : ReloadableMonoBehaviour
{
	public Ambient ambient = new Ambient();

	public class Ambient
	{
		internal Rigidbody body;

		public void AddPuffPush(Vector3 direction, float force)
		{
			body.AddForce(direction * force);
		}
	}

	void Awake()
	{
		ambient.body = GetComponentInParent<Rigidbody>();
	}
}
