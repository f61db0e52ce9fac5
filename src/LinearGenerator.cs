/*
 * Drives ratio between 0 and 1 over |duration| seconds of TimeControl.realDeltaTime, with one
 * coroutine per mode: play or rewind once, loop forward or backward, or bounce. Each mode method
 * unpauses, releases the coroutine handle it holds and starts a fresh coroutine, which resets
 * ratio before stepping. Pause, SetToStart and SetToEnd only raise the paused flag, so the running
 * coroutine idles without ending. Events report play start, play end and rewind end, and dynamic
 * actions named SetDurationTo<number> change duration even mid-run.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;

[AddComponentMenu("Signals/Linear Generator")]
public class LinearGenerator : Dispatcher, IDynamicActor
{
    public enum Status
    {
        Idle,
		
		PlayAndStop,
		PlayAndLoop,
		RewindAndStop,
		RewindAndLoop,
		Seesaw,
		SeesawLoop
	}
	
    public Status status = Status.Idle;
	public float duration = 1.0f;
    public float[] durations;
    public bool paused = false;

    /// <summary>
    /// Handle of the current mode's coroutine; StopAllSequences releases it but does not clear the
    /// field.
    /// </summary>
    private CoroutineHandle coroutine = null;
    /// <summary>
    /// Each coroutine checks this flag while paused: when it is set, that frame's step runs anyway,
    /// and any step that runs clears it.
    /// </summary>
    private bool mResuming = false;

	/// <summary>
	/// Read only by AnimateSeesawLoop, once, when it starts.
	/// </summary>
	public bool randomStartPosiitonSeesawLoop = false;

	public float ratio = 0.0f;
	
    /// <summary>
    /// Pauses the running coroutine and jumps ratio to 0, where it stays until Unpause or a mode
    /// method.
    /// </summary>
    public void SetToStart(Dispatcher sender)
    {
        paused = true;

		ratio = 0;
    }

    public void SetToEnd(Dispatcher sender)
    {
        paused = true;

		ratio = 1;
    }

    /// <summary>
    /// These start as empty delegates, so invoking them needs no null check.
    /// </summary>
    public event Callback onPlayStart = delegate {};
    public event Callback onPlayEnd = delegate {};
    public event Callback onRewindEnd = delegate {};


    /// <summary>
    /// Same pattern as the other mode methods: unpause, release the previous handle, then start the
    /// new coroutine and keep its handle.
    /// </summary>
    public void PlayAndStop(Dispatcher sender)
	{
		paused = false;

        StopAllSequences();

        coroutine = TimeControl.StartMethodCoroutine(this).Start(AnimatePlayAndStop());
	}

	public void RewindAndStop(Dispatcher sender)
	{
		paused = false;

        StopAllSequences();

        coroutine = TimeControl.StartMethodCoroutine(this).Start(AnimateRewindAndStop());
	}

	public void PlayAndLoop(Dispatcher sender)
	{
		paused = false;

        StopAllSequences();

        coroutine = TimeControl.StartMethodCoroutine(this).Start(AnimatePlayAndLoop());
	}

	public void RewindAndLoop(Dispatcher sender)
	{
		paused = false;

        StopAllSequences();

        coroutine = TimeControl.StartMethodCoroutine(this).Start(AnimateRewindAndLoop());
	}
	
	public void Seesaw (Dispatcher sender)
	{
		paused = false;
		
        StopAllSequences();

        coroutine = TimeControl.StartMethodCoroutine(this).Start(AnimateSeesaw());
	}

	public void SeesawLoop(Dispatcher sender)
	{
		paused = false;
		
        StopAllSequences();

        coroutine = TimeControl.StartMethodCoroutine(this).Start(AnimateSeesawLoop());
	}
	
	public void Pause(Dispatcher sender)
	{
		// Clearing mResuming here stops the next paused frame from stepping.
		paused = true;
		mResuming = false;
	}
		
	public void Unpause(Dispatcher sender)
	{
		paused = false;
		mResuming = true;
	}
		
	void IDynamicActor.DoAction(Dispatcher sender, string action)
    {
        if (action.StartsWith(kPrefix))
        {
            duration = float.Parse(action.Substring(kPrefix.Length), CultureInfo.InvariantCulture);
        }
    }

    // One SetDurationTo action for each of the preset durations.
    IEnumerable<string> IDynamicActor.ListDynamicActions()
    {
        for (int i = 0; i < durationCount; ++i)
        {
            yield return kPrefix + durations[i].ToString(CultureInfo.InvariantCulture);
        }
    }

    const string kPrefix = "SetDurationTo";

	#region Coroutines
	bool started = false;

	void Start ()
	{
		// Marks that Start has run, so the first OnEnable skips the release.
		started = true;
	}

    void StopAllSequences()
    {
        // This guy is running?!
        if (coroutine != null)
        {
            coroutine.Release();
        }
    }
	
   void OnEnable()
    {
        // On later re-enables the running sequence is released, so ratio stays where it was until
        // a mode method runs again.
        if(started)
        {
            StopAllSequences();
        }
    }
	

    int durationCount
    {
        get
        {
            if (durations == null)
            {
                return 0;
            }

            return durations.Length;
        }
    }

    /// <summary>
    /// With duration 2 at 60 frames a second, each frame adds 1/120, so the end takes about 120
    /// frames; the last step overshoots, so ratio is then set exactly to 1.
    /// </summary>
    IEnumerator AnimatePlayAndStop()
    {
        ratio = 0;
        onPlayStart(this);

        while (ratio < 1)
        {
            // A paused frame is skipped without stepping unless mResuming is set.
            if (paused)
            {
                if (mResuming)
                {
                }
                else
                {
                    yield return null;
                    continue;
                }
            }

            mResuming = false;

            var dt = TimeControl.realDeltaTime;
            ratio += dt / Mathf.Abs(duration);

            yield return null;
        }

        ratio = 1;
        onPlayEnd(this);

        yield break;
    }

	/// <summary>
	/// Mirrors AnimatePlayAndStop, running from 1 down to 0 and firing only onRewindEnd.
	/// </summary>
	IEnumerator AnimateRewindAndStop()
	{
		ratio = 1;
		
		while (ratio > 0)
		{
			if (paused)
			{
				if (mResuming)
				{
				}
				else
				{
					yield return null;
					continue;
				}
			}
			
			mResuming = false;
			
			var dt = TimeControl.realDeltaTime;
			ratio -= dt / Mathf.Abs(duration);
			
			yield return null;
		}
		
		ratio = 0;
		onRewindEnd(this);
		
		yield break;
	}

    /// <summary>
    /// Never ends on its own: past 1, ratio wraps by subtracting 1, so 1.05 becomes 0.05.
    /// </summary>
    IEnumerator AnimatePlayAndLoop()
    {
        ratio = 1;

        while (true)
        {
            if (paused)
            {
                if (mResuming)
                {
                }
                else
                {
                    yield return null;
                    continue;
                }
            }

            mResuming = false;

            var dt = TimeControl.realDeltaTime;
            ratio += dt / Mathf.Abs(duration);

            if (ratio >= 1)
            {
                ratio -= 1;

                // With a positive frame time, a zero duration makes the step infinite, so the wrap
                // test passes and this branch parks ratio at 0 and ends the loop.
                if (duration == 0)
                {
                    ratio = 0;
                    yield break;
                }
            }

            yield return null;
        }
    }
	
	/// <summary>
	/// Backward loop: below 0, ratio gains 1, so -0.02 becomes 0.98; a zero duration ends it at 0,
	/// as in the forward loop.
	/// </summary>
	IEnumerator AnimateRewindAndLoop()
	{
		ratio = 0;
		
		while (true)
		{
			if (paused)
			{
				if (mResuming)
				{
				}
				else
				{
					yield return null;
					continue;
				}
			}
			
			mResuming = false;
			
			var dt = TimeControl.realDeltaTime;
			ratio -= dt / Mathf.Abs(duration);
				
			if (ratio < 0)
			{
				ratio += 1;
				
				if (duration == 0)
				{
					ratio = 0;
					yield break;
				}
			}

			yield return null;
		}
	}

	/// <summary>
	/// Uses the signed duration as the direction and reflects the overshoot at either end without
	/// changing duration.
	/// </summary>
	IEnumerator AnimateSeesaw()
	{
		ratio = 0;
		
        while (true)
        {
            if (paused)
            {
                if (mResuming)
                {
                }
                else
                {
                    yield return null;
                    continue;
                }
            }

            mResuming = false;

            var dt = TimeControl.realDeltaTime;
            ratio += dt / duration;

            if (ratio >= 1)
			{
				// Reflection: 1.2 becomes 1 - 1.2 + Floor(1.2) = 0.8.
				ratio = 1.0f - ratio + Mathf.Floor(ratio);
			}
			else if (ratio <= 0)
			{
				ratio = -ratio + Mathf.Ceil(ratio);
			}

            yield return null;
        }
    }

	/// <summary>
	/// Bounces until released, flipping the sign of duration at each end so the next steps head
	/// back.
	/// </summary>
	IEnumerator AnimateSeesawLoop()
	{
		ratio = 0;

		// With the random-start flag, a forward run starts anywhere in [0, 1] and a backward run
		// starts at 1.
		if (randomStartPosiitonSeesawLoop && duration >= 0)
		{
			ratio = Random.Range (0f, 1f);
		}
		else if (randomStartPosiitonSeesawLoop && duration < 0)
		{
			ratio = 1;
		}

		while (true)
		{
			if (paused)
			{
				if (mResuming)
				{
				}
				else
				{
					yield return null;
					continue;
				}
			}
			
			mResuming = false;
			
			var dt = TimeControl.realDeltaTime;
			ratio += dt / duration;
			
			if (ratio >= 1)
			{
				ratio = 1.0f - ratio + Mathf.Floor(ratio);
				// The field itself is flipped, so duration keeps its new sign after this coroutine
				// is released.
				duration = -duration;
			}
			else if (ratio <= 0)
			{
				ratio = -ratio + Mathf.Ceil(ratio);
				duration = -duration;
			}
			
			yield return null;
		}
	}
	
	#endregion


}
