/*
 * Base for components that fire events: defaultEvents lists named events with a target object and
 * action name, and Callback is the delegate type that subclass events use.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

public class Dispatcher : ReloadableMonoBehaviour
{
	public Event[] defaultEvents;

	public bool isEnabled = true;

	static Dictionary<string, Callback> sGlobalCallbacks = new Dictionary<string, Callback>();

	[Serializable]
	public class Event
	{
		public string name;
		public GameObject target;
		public string actionName;
	}

	public delegate void Callback(Dispatcher sender);

	// Each default event named after one of this class's Callback events is hooked to that event.
	protected virtual void Awake ()
	{
		foreach (Event e in defaultEvents ?? new Event[0])
		{
			Event routed = e;
			EventInfo info = GetType().GetEvent(e.name ?? "");
			if (info != null && info.EventHandlerType == typeof(Callback))
			{
				info.AddEventHandler(this, (Callback)(sender => Send(routed.target, routed.actionName, sender)));
			}
		}
	}

	// Calls the action on the target's components: a public `actionName(Dispatcher)` method, else the
	// DoAction of an IDynamicActor that lists it.
	public static void Send(GameObject target, string actionName, Dispatcher sender)
	{
		if (target == null)
		{
			return;
		}
		foreach (MonoBehaviour mb in target.GetComponents<MonoBehaviour>())
		{
			MethodInfo method = mb.GetType().GetMethod(actionName, new Type[] { typeof(Dispatcher) });
			IDynamicActor actor = mb as IDynamicActor;
			if (method != null)
			{
				method.Invoke(mb, new object[] { sender });
			}
			else if (actor != null && actor.ListDynamicActions().Contains(actionName))
			{
				actor.DoAction(sender, actionName);
			}
		}
	}

	// Sends the named output through the default events of that name; names that are Callback events
	// of this class go out when the event is raised instead.
	public void SendOutput(string output, object data = null)
	{
		EventInfo info = GetType().GetEvent(output ?? "");
		if (info != null && info.EventHandlerType == typeof(Callback))
		{
			return;
		}
		foreach (Event e in defaultEvents ?? new Event[0])
		{
			if (e.name == output)
			{
				Send(e.target, e.actionName, this);
			}
		}
	}

	// Sends every default event.
	public void DispatchAction()
	{
		foreach (Event e in defaultEvents ?? new Event[0])
		{
			Send(e.target, e.actionName, this);
		}
	}

	// Callbacks registered under a global name, such as a platform's call.
	public static void Add(string name, Callback callback)
	{
		Callback existing;
		sGlobalCallbacks.TryGetValue(name, out existing);
		sGlobalCallbacks[name] = existing + callback;
	}

	public static void Remove(string name, Callback callback)
	{
		Callback existing;
		if (sGlobalCallbacks.TryGetValue(name, out existing))
		{
			sGlobalCallbacks[name] = existing - callback;
		}
	}
}
