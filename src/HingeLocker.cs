using UnityEngine;

public class HingeLocker : Dispatcher
{
    //? Locks a Unity HingeJoint when it reaches a limit.  Used in some heavy physics puzzles.
    //? In particular, this prevents the giant robot leg in the intro from going backward under gravity and popluatr suspense.

    public bool lockAtMin;
    public bool lockAtMax;
    HingeJoint hingeJoint;
    public event Callback onLocked;

    void Start()
    {
        hingeJoint = GetComponent<HingeJoint>();
    }

    // At the chosen limit the body is held where it is, once.
    void Update()
    {
        float angle = hingeJoint.angle;
        if ((lockAtMin && angle <= hingeJoint.limits.min) || (lockAtMax && angle >= hingeJoint.limits.max))
        {
            rigidbody.isKinematic = true;
            enabled = false;
            if (onLocked != null) onLocked(this);
        }
    }
}
