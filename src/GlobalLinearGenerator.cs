/*
 * Advances a public ratio in LateUpdate according to status: forward with wrap, backward with
 * wrap, or bouncing between 0 and 1. One pass takes |duration| seconds of TimeControl.deltaTime.
 * Dispatcher messages set the status or the pause flag, and dynamic actions named
 * SetDurationTo<number> change the duration. Nothing resets ratio, so a status switch continues
 * from the current value.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Globalization;

[AddComponentMenu("Signals/Global Linear Generator")]
public class GlobalLinearGenerator : Dispatcher, IDynamicActor
{
    public enum Status
    {
        Idle,
		
		PlayAndLoop,
		RewindAndLoop,
		SeesawLoop
	}

    public Status status = Status.Idle;
	
	public void PlayAndLoop(Dispatcher sender)
	{
		status = Status.PlayAndLoop;
	}

	public void RewindAndLoop(Dispatcher sender)
	{
		status = Status.RewindAndLoop;
	}

	public void SeesawLoop(Dispatcher sender)
	{
		status = Status.SeesawLoop;
	}
	
	public void Pause(Dispatcher sender)
	{
		paused = true;
	}
	
	public void Unpause(Dispatcher sender)
	{
		paused = false;
	}

    public float duration = 1.0f;

    public float[] durations;

    const string kPrefix = "SetDurationTo";

    // One SetDurationTo action for each of the preset durations.
    IEnumerable<string> IDynamicActor.ListDynamicActions()
    {
        // For example, durations {0.5, 2} yields SetDurationTo0.5 and SetDurationTo2; the
        // invariant culture keeps the dot so DoAction can parse the number back.
        for (int i = 0; i < durationCount; ++i)
        {
            yield return kPrefix + durations[i].ToString(CultureInfo.InvariantCulture);
        }
    }

    void IDynamicActor.DoAction(Dispatcher sender, string action)
    {
        // Other actions are ignored, and a suffix that is not a number makes float.Parse throw.
        if (action.StartsWith(kPrefix))
        {
            duration = float.Parse(action.Substring(kPrefix.Length), CultureInfo.InvariantCulture);
        }
    }

    public bool paused = false;

    int durationCount
    {
        get
        {
            // A null array counts as empty, so no actions are listed.
            if (durations == null)
            {
                return 0;
            }

            return durations.Length;
        }
    }

    void LateUpdate()
    {
        if (paused)
        {
            // Pause freezes ratio but keeps status, so Unpause resumes from the same point.
            return;
        }

		var dt = TimeControl.deltaTime;
		
		switch (status)
		{
			case Status.PlayAndLoop:
				// The absolute duration ignores the sign; with duration 2, each frame adds half of
				// dt, and a ratio of 1.1 wraps to 0.1.
				ratio += dt / Mathf.Abs(duration);
				if(ratio > 1)
				{					
					ratio -= 1;
				}
			break;
		
			case Status.RewindAndLoop:
				ratio -= dt / Mathf.Abs(duration);
				if (ratio < 0)
				{
					ratio += 1;
				}
			break;

			case Status.SeesawLoop:
				// Here the sign of duration is the direction, and reaching an end reflects the
				// overshoot and flips the sign: 1.2 becomes 1 - 1.2 + 1 = 0.8, and -0.3 becomes
				// 0.3 + Ceil(-0.3) = 0.3.
				ratio += dt / duration;
				if (ratio >= 1)
				{
					ratio = 1.0f - ratio + Mathf.Floor(ratio);
					duration = -duration;
				}
				else if (ratio <= 0)
				{
					ratio = -ratio + Mathf.Ceil(ratio);
					duration = -duration;
				}
			break;
		
			default:
			break;
		}
    }

	public float ratio = 0.0f;
}
