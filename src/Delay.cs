/*
 * Wait starts a countdown of delaySeconds in frame deltaTime, then sends the onDelayed output and
 * event. CancelPendingEvents stops every running countdown, since they share one coroutine name.
 */
using UnityEngine;
using System.Collections;

[AddComponentMenu("Gameplay/Event Delay")]
public class Delay : Dispatcher
{
	public TimeCategory timeType = TimeCategory.World;
	public float delaySeconds = 1;
	
	public event Callback onDelayed;

	public void Wait (Dispatcher other)
	{
		StartCoroutine("WaitCoro", other);
	}

	public void CancelPendingEvents (Dispatcher other)
	{
		StopCoroutine("WaitCoro");
	}

	IEnumerator WaitCoro (Dispatcher other)
	{
		float remaining = delaySeconds;
		// A delay of zero or less fires on the same frame without yielding.
		while (remaining > 0)
		{
			remaining -= Time.deltaTime;
			yield return null;
		}

		SendOutput("onDelayed");
		if (onDelayed != null)
		{
			onDelayed(this);
		}
	}
}
