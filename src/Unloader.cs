/*
 * Unloads the listed assets through Resources.UnloadAsset, logging each name, in Awake when
 * unloadOnAwake is set or when called.
 */
using UnityEngine;

public class Unloader : ReloadableMonoBehaviour {
	public Object[] objectsToUnload;
	public bool unloadOnAwake = false;

	void Awake() {
		if (unloadOnAwake) Unload();
	}

	public void Unload(Dispatcher sender = null) {
		foreach (Object o in objectsToUnload) {
			Debug.Log("Unload: " + o.name);
			Resources.UnloadAsset(o);
		}
	}
}
