/*
 * Passes the target to Destruction.Destroy when a dispatcher calls DestroyTarget.
 */
using UnityEngine;

[AddComponentMenu("Gameplay/Destructor")]
public class Destructor : ReloadableMonoBehaviour
{
	public GameObject target;
	
	void Start()
	{
	}
	
	public void DestroyTarget(Dispatcher d)
	{
		Destruction.Destroy(target);
	}
}
