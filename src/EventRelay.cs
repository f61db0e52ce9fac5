using System;
using UnityEngine;

public class EventRelay : ReloadableMonoBehaviour
{
    //*** WARNING ***
    // This script is deprecated.  It remains for backwards-compatibility, but please don't use it for new levels.
    // Instead, chain multiple callbacks together and/or add a DynamicDispatcher after a plain Dispatcher and try again.
    //***************
    //? Relays some event or event callback through to some new target.  Needed occasionally for trigger things.
    //? Think of it like a periscope for an event, pressed through a wall to a different room.

    public enum IndirectTarget { None, Cordy, CordyRig };
    public GameObject directTarget;
    public IndirectTarget indirectTarget;
	
	[NonSerialized]
	public bool targetSet;

    // Dispatcher.Send passes what reaches this object on to directTarget; an indirect target of Cordy
    // is the player.
    public void SetTarget()
    {
        if (indirectTarget == IndirectTarget.Cordy)
        {
            directTarget = GameObject.FindWithTag("Player");
        }
        targetSet = true;
    }
}
