/*
 * A state of a state tree: states are child objects with a State component. Entering one makes it
 * the current state and raises onEnter, which its default events route on. siblingIndex is the
 * state's place among its parent's children.
 */
using UnityEngine;

public class State : Dispatcher
{
	public event Callback onEnter;

	[System.NonSerialized]
	public int siblingIndex;

	static State sCurrent;

	protected override void Awake()
	{
		base.Awake();
		if (transform.parent != null)
			for (int i = 0; i < transform.parent.childCount; i++)
				if (transform.parent.GetChild(i) == transform)
					siblingIndex = i;
	}

	public static State Current()
	{
		return sCurrent;
	}

	// The state of that name under the object, at any depth.
	public static State FindChild(GameObject root, string name)
	{
		foreach (State s in root.GetComponentsInChildren<State>(true))
			if (s.name == name)
				return s;
		return null;
	}

	public static int FindSiblingIndex(GameObject root, string name)
	{
		return FindChild(root, name).siblingIndex;
	}

	public void OnEnter()
	{
		sCurrent = this;
		if (onEnter != null)
			onEnter(this);
	}
}
