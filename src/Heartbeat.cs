/*
 * Raises onHearbeat once every periodSeconds while the component is enabled; Disable stops Update,
 * which freezes the timer, and Enable resumes it.
 */
using UnityEngine;

[AddComponentMenu("Gameplay/Event Heartbeat")]
public class Heartbeat : Dispatcher
{
    //? Dispatches a callback that repeats periodically.

    public float periodSeconds;
    
    public float initialElapsedSeconds;

    float mTimer;

    public event Callback onHearbeat;

    public void Enable(Dispatcher sender)
    {
        enabled = true;
    }

    public void Disable(Dispatcher sender)
    {
        enabled = false;
    }

    void Start()
    {
        mTimer = initialElapsedSeconds;
    }

    void Update()
    {
        mTimer += Time.deltaTime;
        if (mTimer >= periodSeconds)
        {
            // Subtracting keeps the overshoot, so beats do not drift: period 1 and timer 1.03
            // leave 0.03. At most one beat fires per frame.
            mTimer -= periodSeconds;
            if (onHearbeat != null)
            {
                onHearbeat(this);
            }
        }
    }
}
