using UnityEngine;

public class HingeLocker : Dispatcher
{
    //? Locks a Unity HingeJoint when it reaches a limit.  Used in some heavy physics puzzles.
    //? In particular, this prevents the giant robot leg in the intro from going backward under gravity and popluatr suspense.

    public bool lockAtMin;
    public bool lockAtMax;
    HingeJoint hingeJoint;
    public event Callback onLocked;

    void Start(){}

    void Update(){}
}
