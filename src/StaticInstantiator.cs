/*
 * Instantiates each prefab once per run; the static table is keyed by prefab name, so later copies
 * of this component, or prefabs sharing a name, are skipped.
 */
using UnityEngine;
using System.Collections.Generic;

public class StaticInstantiator : ReloadableMonoBehaviour {
	public static Dictionary<string, bool> already = new Dictionary<string, bool>();
	public Transform[] prefabs;

	void Awake() {
		foreach (Transform t in prefabs) {
			if (!already.ContainsKey(t.gameObject.name)) {
				already.Add(t.gameObject.name, true);
				Instantiate(t.gameObject);
			}
		}
	}
}
