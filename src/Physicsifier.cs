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

	public void Physicsify(Dispatcher sender)
	{
		if (!added) AddRigidbody();
	}
	
	// A body of the given mass, held on its plane (no motion along z, no turning out of it) when
	// asked, with a sphere collider when asked.
	void AddRigidbody()
	{
		added = true;
		Rigidbody body = gameObject.AddComponent<Rigidbody>();
		body.mass = mass;
		body.angularDrag = angularDrag;
		if (constrainToPlane)
		{
			body.constraints = RigidbodyConstraints.FreezePositionZ | RigidbodyConstraints.FreezeRotationX | RigidbodyConstraints.FreezeRotationY;
		}
		if (addSphereCollider)
		{
			SphereCollider sphere = gameObject.AddComponent<SphereCollider>();
			sphere.radius = radius;
			sphere.material = new PhysicMaterial { bounciness = bounciness };
		}
	}
}
