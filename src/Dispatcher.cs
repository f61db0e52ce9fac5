/*
 * Base for components that fire events: defaultEvents lists named events with a target object and
 * action name, and Callback is the delegate type that subclass events use.
 */
using UnityEngine;
using System;

public class Dispatcher : ReloadableMonoBehaviour
{
	public Event[] defaultEvents;

	[Serializable]
	public class Event
	{
		public string name;
		public GameObject target;
		public string actionName;
	}

	public delegate void Callback(Dispatcher sender);

	protected virtual void Awake ()
	{
	}
}
