/*
 * In Awake, hands its parent and pose to realThing when one is set, then detaches and destroys
 * itself.
 */
using UnityEngine;

public class Standin : ReloadableMonoBehaviour {

	public Transform realThing;

	void Awake() {
		if (realThing != null) {
			realThing.parent = transform.parent;
			realThing.position = transform.position;
			realThing.rotation = transform.rotation;
			realThing.localScale = transform.localScale;
		}
		transform.parent = null;
		Destroy(gameObject);
	}
}
