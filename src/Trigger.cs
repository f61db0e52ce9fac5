/*
 * Forwards each enter and exit of a tagged collider to OnEnter or OnExit, once for every HookType
 * component on that collider's object.
 */
using UnityEngine;

//* common TagTrigger implementation using a template class

public abstract class Trigger<HookType> : TagTrigger where HookType: Component {

	protected virtual void OnEnter(HookType t) {}
	protected virtual void OnExit(HookType t) {}

	protected override void OnTagEnter(Collider c) {
		foreach (HookType t in c.GetComponents<HookType>()) {
			OnEnter(t);
		}
	}
	protected override void OnTagExit(Collider c) {
		foreach (HookType t in c.GetComponents<HookType>()) {
			OnExit(t);
		}
	}

}
