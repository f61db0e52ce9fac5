/*
 * On break, sends DislodgeBroken then Dropped to Parent, neither requiring a receiver.
 */
using UnityEngine;

public class AutoBreaker : ReloadableMonoBehaviour, IBreaker
{
	void IBreaker.OnBreak ()
	{
		Parent.SendMessage("DislodgeBroken", SendMessageOptions.DontRequireReceiver);
		Parent.SendMessage("Dropped", SendMessageOptions.DontRequireReceiver);
	}
}
