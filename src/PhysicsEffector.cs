/*
 * The level's gravity: gravityFactor scales the gravity the level started with, and setting
 * updateAllRigidbodies applies it to every body on the next physics step; the level's gravity is
 * restored when it goes.
 */
using UnityEngine;

public class PhysicsEffector : ReloadableMonoBehaviour
{
	public static PhysicsEffector inst;

	public float gravityFactor = 1f;
	public bool updateAllRigidbodies;

	Vector3 mGravity;

	void Awake()
	{
		inst = this;
		mGravity = Physics.gravity;
	}

	// The next level starts from the gravity this one started with.
	void OnDestroy()
	{
		Physics.gravity = mGravity;
		if (inst == this)
		{
			inst = null;
		}
	}

	void FixedUpdate()
	{
		if (updateAllRigidbodies)
		{
			Physics.gravity = mGravity * gravityFactor;
			updateAllRigidbodies = false;
		}
	}
}
