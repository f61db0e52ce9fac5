/*
 * Fires when the player (a collider tagged Player) enters or leaves this trigger: the onPlayerEnter
 * or onPlayerExit callback and output, and the OnPlayerEnter or OnPlayerExit message to
 * dispatchParent, or to this object while dispatchParent is not set.
 */
using UnityEngine;

public class PlayerTrigger : Dispatcher
{
	public Callback onPlayerEnter;
	public Callback onPlayerExit;

	public Transform dispatchParent;

	void OnTriggerEnter(Collider c)
	{
		if (c.CompareTag("Player"))
		{
			Fire(onPlayerEnter, "onPlayerEnter", "OnPlayerEnter");
		}
	}

	void OnTriggerExit(Collider c)
	{
		if (c.CompareTag("Player"))
		{
			Fire(onPlayerExit, "onPlayerExit", "OnPlayerExit");
		}
	}

	void Fire(Callback callback, string output, string message)
	{
		if (callback != null)
		{
			callback(this);
		}
		SendOutput(output);
		Transform receiver = dispatchParent != null ? dispatchParent : transform;
		receiver.SendMessage(message, this, SendMessageOptions.DontRequireReceiver);
	}
}
