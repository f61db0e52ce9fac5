/*
 * A Dispatcher whose outputs are named by data rather than by Callback events. Every action it is
 * sent goes out as the output of the same name, so its defaultEvents relay it on.
 */
using UnityEngine;
using System.Collections.Generic;

public class DynamicDispatcher : Dispatcher, IDynamicActor
{
	IEnumerable<string> IDynamicActor.ListDynamicActions()
	{
		foreach (Event e in defaultEvents ?? new Event[0])
		{
			yield return e.name;
		}
	}

	void IDynamicActor.DoAction(Dispatcher sender, string action)
	{
		SendOutput(action);
	}
}
