using UnityEngine;

public class Physicsifier : ReloadableMonoBehaviour 
{
	//? Adds a Unity physics body to the object and gives it an initial mass.  Used on freefall targets and level 16 legos.
	public float mass;

	public bool constrainToPlane;

    public bool addSphereCollider = false;

    public float radius = 0.5f;

    public float bounciness = 0.0f;

    public float angularDrag = 0.3f;
	
	bool added;

	public void Physicsify(Dispatcher sender){}
	
	void AddRigidbody(){}
}
