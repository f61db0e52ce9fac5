/*
 * Static helpers over hierarchies: switch renderers and Cordy objects on or off, enable cameras
 * recursively, and keep objects across scene loads.
 */
using UnityEngine;

public static class SceneHelper {
	
	public static void EnableRenderersRecursively(GameObject go, bool on) {
		EnableRenderersRecursively(go.transform, on);
	}

	public static void EnableRenderersRecursively(Component c, bool on) {
		foreach (Renderer r in c.GetComponentsInChildren<Renderer>()) r.enabled = on;
        // Only a Cordy on c itself is switched, not ones further down; deactivating it deactivates
        // everything beneath it too.
        Cordy cordy = c.GetComponent<Cordy>(); if (cordy != null) cordy.gameObject.SetActive(on);
	}

	public static void ToggleRenderersRecursively(Component c) {
		// Flips each renderer on its own, so a mix of on and off stays mixed, each one swapped.
		foreach (Renderer r in c.GetComponentsInChildren<Renderer>()) r.enabled = !r.enabled;
	}

	public static void Immortalize(GameObject go) {
		// Detached first, because DontDestroyOnLoad acts only on root objects.
		if (go.transform.parent != null) go.transform.parent = null;
		GameObject.DontDestroyOnLoad(go);
	}

    public static void ActivateScene(GameObject go, bool active) {
        ActivateScene(go.transform, active);
    }

	public static void ActivateScene(Transform t, bool active) {
		if (active) {
			ActivateSceneInternal(t, true);
		} else {
			ActivateSceneInternal(t, false);
		}
	}
	
	/// <summary>
	/// Visits every descendant depth-first, including those under a Cordy it just deactivated.
	/// </summary>
	static void ActivateSceneInternal(Transform t, bool active) {
	    var cordy = t.GetComponent<Cordy>();
        if (cordy != null) cordy.gameObject.SetActive(active);
		var cam = t.GetComponent<Camera>();
		if (cam != null) cam.enabled = active;
		foreach (Transform child in t) {
			ActivateSceneInternal(child, active);
		}
	}
	
	/// <summary>
	/// Moves the first cord element, the target and the line renderer under the new Cordy and
	/// resets the line's local pose.
	/// </summary>
	private static void Replace(Cordy from, Cordy to) {
		from.cord[0].transform.parent = to.transform;
		from.target.transform.parent = to.transform;
		LineRenderer r = from.line;
		if (r != null) {
			r.transform.parent = to.transform;
			r.transform.localPosition = Vector3.zero;
			r.transform.localRotation = Quaternion.identity;
		}
	}

	/// <summary>
	/// Places to exactly where from was, under the same parent, then detaches from to the scene
	/// root.
	/// </summary>
	private static void Replace(Camera from, Camera to) {
		to.transform.parent = from.transform.parent;
		to.transform.position = from.transform.position;
		to.transform.rotation = from.transform.rotation;
		to.transform.localScale = from.transform.localScale;
		from.transform.parent = null;
	}
}
