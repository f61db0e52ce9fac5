using UnityEngine;

[AddComponentMenu("Gameplay/Event Heartbeat")]
public class Heartbeat : Dispatcher
{
    //? Dispatches a callback that repeats periodically.

    public float periodSeconds;
    
    public float initialElapsedSeconds;

    float mTimer;

    public event Callback onHearbeat;

    public void Enable(Dispatcher sender){}

    public void Disable(Dispatcher sender){}

    void Start(){}

    void Update(){}
}
