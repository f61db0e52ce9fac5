/*
 * Scales the body's velocity down to maxSpeed each physics step and keeps its direction, so
 * maxSpeed 5 halves a speed of 10; a negative maxSpeed never limits.
 */
using UnityEngine;

[RequireComponent( typeof(Rigidbody) )]
public class VelocityLimiter : Dispatcher
{
	Rigidbody body;
	public float maxSpeed;
	
	void Awake()
	{
		body = rigidbody;
	}
	
	public void FixedUpdate()
	{
		float invSpeed = 1f / maxSpeed;
		float speed = body.velocity.magnitude;
		if( speed == 0f || invSpeed * speed <= 1f ) return;
		
		body.velocity *= 1f / (invSpeed * speed);	
	}
}
