/*
 * While enabled, moves its object from where it was toward destinationB at speed, turning about
 * rotationAxis at rotationSpeed degrees a second.
 */
using UnityEngine;

public class AutoMoveAndRotateBetween : MonoBehaviour
{
	public Vector3 destinationB;
	public float speed = 1f;
	public Vector3 rotationAxis = Vector3.up;
	public float rotationSpeed;

	void Update()
	{
		transform.position = Vector3.MoveTowards(transform.position, destinationB, speed * Time.deltaTime);
		transform.Rotate(rotationAxis, rotationSpeed * Time.deltaTime);
	}
}
