/*
 * Extension methods on the engine's types: running a coroutine under a CoroutineHandle, switching
 * the descendants of an object, getting or adding a component, putting a transform back to its
 * parent's origin, a transform's time step for a time category, and a transform's whole hierarchy.
 */
using System;
using System.Collections;
using UnityEngine;

public static class Extensions
{
	// The components below the object, found with the given scratch bucket.
	public static T[] GetComponentsInChildren<T>(this GameObject go, bool includeInactive, Util.FindJunk junk) where T : Component
	{
		return go.GetComponentsInChildren<T>(includeInactive);
	}

	// Puts each object on the layer when enabled, else on the other layer.
	public static void EnableLayer(this Transform[] ts, LayerNum layer, bool enable, LayerNum otherwise)
	{
		foreach (Transform t in ts)
			t.gameObject.layer = (int)(enable ? layer : otherwise);
	}

	// The object the collider belongs to: its rigidbody's, or its own when it has none.
	public static Transform GetParent(this Collider c)
	{
		Rigidbody body = c.attachedRigidbody;
		return body != null ? body.transform : c.transform;
	}

	// The transform's rigidbody, woken so it simulates again.
	public static Rigidbody wakeUpRigidbody(this Transform t)
	{
		Rigidbody body = t.GetComponent<Rigidbody>();
		if (body != null)
		{
			body.WakeUp();
		}
		return body;
	}

	// Runs the coroutine on the behaviour; the handle stays valid until it ends or is cancelled.
	public static CoroutineHandle DoCoroutine(this MonoBehaviour owner, Func<IEnumerator> coroutine)
	{
		var handle = new CoroutineHandle(owner.gameObject, coroutine(), SequenceType.Normal);
		owner.StartCoroutine(RunHandle(handle));
		return handle;
	}

	// Calls the action after the delay (scaled time); an enumerator it hands back runs on from there.
	public static CoroutineHandle tween(this MonoBehaviour owner, Func<CoroutineHandle, IEnumerator> action, float delay)
	{
		CoroutineHandle handle = null;
		handle = owner.DoCoroutine(() => Tween(action, delay, () => handle));
		return handle;
	}

	static IEnumerator Tween(Func<CoroutineHandle, IEnumerator> action, float delay, Func<CoroutineHandle> handle)
	{
		yield return new WaitForSeconds(delay);
		IEnumerator next = action(handle());
		while (next != null && next.MoveNext())
			yield return next.Current;
	}

	static IEnumerator RunHandle(CoroutineHandle handle)
	{
		while (handle.IsValid && handle.mFunction.MoveNext())
		{
			yield return handle.mFunction.Current;
		}
		handle.mFinished = true;
	}

	// Sets the object and every descendant.
	public static void ActivateChildrenRecursively(this GameObject go, bool active)
	{
		Util.SetActiveRecursively(go, active);
	}

	// Deactivates every descendant; the object itself stays as it is.
	public static void DeactivateChildrenRecursively(this Transform t)
	{
		foreach (Transform child in t)
		{
			Util.SetActiveRecursively(child.gameObject, false);
		}
	}

	// The object's component of the type, added when it has none.
	public static T GetOrSpawnComponent<T>(this GameObject go) where T : Component
	{
		T c = go.GetComponent<T>();
		return c != null ? c : go.AddComponent<T>();
	}

	public static void Reset(this Transform t)
	{
		t.localPosition = Vector3.zero;
		t.localRotation = Quaternion.identity;
		t.localScale = Vector3.one;
	}

	// The frame's time step on the clock of the category: unscaled for real time, scaled otherwise.
	public static float GetTimeDelta(this Transform t, TimeCategory timeType)
	{
		return timeType == TimeCategory.Real ? Time.unscaledDeltaTime : Time.deltaTime;
	}

	// The transform and every transform under it, parents before their children.
	public static System.Collections.Generic.IEnumerable<Transform> GetHierarchy(this Transform t)
	{
		yield return t;
		foreach (Transform child in t)
		{
			foreach (Transform d in child.GetHierarchy())
			{
				yield return d;
			}
		}
	}
}
