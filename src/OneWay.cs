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

	public void Start(){}

	public void OnEnterPass(Collider c){}

	public void OnExitPass(Collider c){}

	public void OnEnterStop(Collider c){}

	public void OnExitStop(Collider c){}

}
