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
		float hSpeed = body.velocity.magnitude;
		if( hSpeed == 0f || invSpeed * hSpeed <= 1f ) return;
		
		body.velocity *= 1f / (invSpeed * hSpeed);	
	}
}
