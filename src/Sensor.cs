/*
 * Passes what enters, stays in and leaves this object's trigger to the onSensorEnter, onSensorStay
 * and onSensorExit callbacks its owner sets.
 */
using UnityEngine;

public class Sensor : ReloadableMonoBehaviour
{
	public Delegates.Action<Collider> onSensorEnter;
	public Delegates.Action<Collider> onSensorStay;
	public Delegates.Action<Collider> onSensorExit;

	void OnTriggerEnter(Collider c)
	{
		if (onSensorEnter != null)
		{
			onSensorEnter(c);
		}
	}

	void OnTriggerStay(Collider c)
	{
		if (onSensorStay != null)
		{
			onSensorStay(c);
		}
	}

	void OnTriggerExit(Collider c)
	{
		if (onSensorExit != null)
		{
			onSensorExit(c);
		}
	}
}
