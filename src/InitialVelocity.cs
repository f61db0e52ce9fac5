using UnityEngine;

public class InitialVelocity : ReloadableMonoBehaviour
{
    //? Initializes the velocity of the object as it enters the scene.
	void Start () {}
}
