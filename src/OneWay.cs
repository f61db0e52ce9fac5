using UnityEngine;

public class OneWay : ReloadableMonoBehaviour
{
    //? Allows the player to jump upward through a platform which is otherwise solid.
	public Collider solidCollider;
	
	public TagTrigger passSensor;
	public TagTrigger stopSensor;
	
	public float thruSpeed;
	
	Transform root;
	
	int passMask;
	int stopMask;

	public void Start()
	{
		root = transform;
		passSensor.onTagEnter += OnEnterPass;
		passSensor.onTagExit += OnExitPass;
		stopSensor.onTagEnter += OnEnterStop;
		stopSensor.onTagExit += OnExitStop;
	}

	// A body rising into the pass sensor at thruSpeed or more goes through the solid collider.
	public void OnEnterPass(Collider c)
	{
		var body = c.attachedRigidbody;
		if (body != null && Vector3.Dot(body.velocity, root.up) >= thruSpeed)
			solidCollider.enabled = false;
	}

	public void OnExitPass(Collider c)
	{
		solidCollider.enabled = true;
	}

	// Above the platform it is solid again, to stand on.
	public void OnEnterStop(Collider c)
	{
		solidCollider.enabled = true;
	}

	public void OnExitStop(Collider c){}

}
