/*
 * Moves this object under the parent transform once, at Start.
 */
using UnityEngine;

public class ReparentOnStart : ReloadableMonoBehaviour {
    public Transform parent;

    void Start() {
        transform.parent = parent;
    }
}
