/*
 * Raises onTeleport, passing itself, for whatever listeners subscribed.
 */
using UnityEngine;

public class AutoTeleporterHelper : Dispatcher
{
	public event Callback onTeleport;

	public void Teleport ()
	{
		if (onTeleport != null)
		{
			onTeleport(this);
		}
	}
}
