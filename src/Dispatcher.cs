/*
 * Base for components that fire events: defaultEvents lists named events with a target object and
 * action name, and Callback is the delegate type that subclass events use. MakeSetter finds a float
 * member of a component by name for Signal.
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

	// Calls the action on the target's components: an `actionName(Dispatcher)` method (private ones
	// too, as messages find them), else the DoAction of an IDynamicActor that lists it. A target with
	// an EventRelay passes it to the relay's target instead.
	public static void Send(GameObject target, string actionName, Dispatcher sender)
	{
		if (target == null)
		{
			return;
		}
		EventRelay relay = target.GetComponent<EventRelay>();
		if (relay != null)
		{
			if (!relay.targetSet)
			{
				relay.SetTarget();
			}
			Send(relay.directTarget, actionName, sender);
			return;
		}
		foreach (MonoBehaviour mb in target.GetComponents<MonoBehaviour>())
		{
			MethodInfo method = null;
			for (Type t = mb.GetType(); t != null && method == null; t = t.BaseType)
			{
				method = t.GetMethod(actionName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, new Type[] { typeof(Dispatcher) }, null);
			}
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

	// A float member of one of the target's components, found by name: a method that returns a float
	// and takes nothing, a method that takes one float (unless marked NotSignal), or a float field or
	// property. It casts to the Signal.Getter and Signal.Setter that reach it; null when none is found.
	public static FloatMember MakeSetter(GameObject target, string memberName)
	{
		foreach (Component c in target.GetComponents<Component>())
		{
			Component owner = c;
			var found = new FloatMember();
			foreach (MethodInfo m in c.GetType().GetMethods())
			{
				MethodInfo method = m;
				ParameterInfo[] ps = m.GetParameters();
				if (m.Name != memberName)
				{
					continue;
				}
				if (ps.Length == 0 && m.ReturnType == typeof(float))
				{
					found.getter = () => (float)method.Invoke(owner, null);
				}
				else if (ps.Length == 1 && ps[0].ParameterType == typeof(float) && !m.IsDefined(typeof(NotSignal), true))
				{
					found.setter = u => method.Invoke(owner, new object[] { u });
				}
			}
			FieldInfo field = c.GetType().GetField(memberName);
			if (field != null && field.FieldType == typeof(float))
			{
				found.getter = () => (float)field.GetValue(owner);
				found.setter = u => field.SetValue(owner, u);
			}
			PropertyInfo property = c.GetType().GetProperty(memberName);
			if (property != null && property.PropertyType == typeof(float))
			{
				found.getter = property.CanRead ? () => (float)property.GetValue(owner) : found.getter;
				found.setter = property.CanWrite ? u => property.SetValue(owner, u) : found.setter;
			}
			if (found.getter != null || found.setter != null)
			{
				return found;
			}
		}
		return null;
	}

	public class FloatMember
	{
		public Signal.Getter getter;
		public Signal.Setter setter;

		public static explicit operator Signal.Getter(FloatMember member)
		{
			return member == null ? null : member.getter;
		}

		public static explicit operator Signal.Setter(FloatMember member)
		{
			return member == null ? null : member.setter;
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
