using UnityEngine;

public class EventCounter : Dispatcher
{
    //? Counts events and dispatches a callback when that reaches a chosen value.

    public event Callback onCounted;
    
    public int startingCount;
    public int count;

    int mCount;

    protected override void Awake()
    {
        mCount = startingCount;
        base.Awake();
    }

    public void Reset(Dispatcher sender)
    {
        mCount = startingCount;
    }

    public void Increment(Dispatcher sender)
    {
        mCount++;
        CheckCount();
    }

    public void Decrement(Dispatcher sender)
    {
        mCount--;
        CheckCount();
    }

    // Clears the count to zero.
    public void UnSet(Dispatcher sender)
    {
        mCount = 0;
    }

    void CheckCount()
    {
        if (mCount == count && onCounted != null)
        {
            onCounted(this);
        }
    }
}
