/*
 * The trigger a freezable thing is frozen by: IFreezable.EnableFreeze and FreezeDelegate pass it
 * along with the flag.
 */
using UnityEngine;

public class FreezeTrigger : TagTrigger
{
}
