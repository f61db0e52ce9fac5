using UnityEngine;

public class InitialVelocity : ReloadableMonoBehaviour
{
    //? Initializes the velocity of the object as it enters the scene.
	public Vector3 velocity;

	void Start ()
	{
		rigidbody.velocity = velocity;
	}
}
