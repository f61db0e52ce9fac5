/*
 * Forwards OnBreak to every IBreaker on this GameObject, cached in Awake.
 */
using UnityEngine;

public class BreakerHook : ReloadableMonoBehaviour
{
	IBreaker[] mBreakers;

	public void OnBreak()
	{
		foreach (IBreaker breaker in mBreakers)
		{
			breaker.OnBreak();
		}
		return;
	}
	
	void Awake()
	{
		mBreakers = gameObject.GetComponents<IBreaker>();
	}
}
