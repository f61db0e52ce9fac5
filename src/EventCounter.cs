using UnityEngine;

public class EventCounter : Dispatcher
{
    //? Counts events and dispatches a callback when that reaches a chosen value.

    public event Callback onCounted;
    
    public int startingCount;
    public int count;

    int mCount;

    protected override void Awake(){}

    public void Reset(Dispatcher sender){}

    public void Increment(Dispatcher sender){}

    public void Decrement(Dispatcher sender){}

    public void UnSet(Dispatcher sender){}
}
