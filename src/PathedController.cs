/*
 * Moves along a path: velocity is how fast its object went over the last physics step.
 */
using UnityEngine;

public class PathedController : MonoBehaviour
{
	[System.NonSerialized]
	public Vector3 velocity;

	Vector3 mLastPosition;

	void Start()
	{
		mLastPosition = transform.position;
	}

	void FixedUpdate()
	{
		velocity = (transform.position - mLastPosition) / Time.fixedDeltaTime;
		mLastPosition = transform.position;
	}
}
