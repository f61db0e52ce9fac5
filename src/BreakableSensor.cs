/*
 * On a BreakerHook entry, breaks the Breakable set by Initialize at this position, tells the hook
 * it broke something, then recentres the sensor on its parent.
 */
using UnityEngine;

public class BreakableSensor : Trigger<BreakerHook>
{
	Breakable mBreakable;

	public void Initialize (Breakable breakable)
	{
		mBreakable = breakable;
		Initialize();
	}

	protected override void OnEnter (BreakerHook breaker)
	{
		mBreakable.transform.position = transform.position;
		mBreakable.Break(0, breaker.transform.position, 1);
		breaker.OnBreak();
		transform.localPosition = Vector3.zero;
	}
}
