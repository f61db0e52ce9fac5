/*
 * Feeds every "Motion Stretcher" material under this object the object's position from the
 * previous frame, so the shader can stretch it along the last move. Awake gathers the materials
 * and Start seeds the stored position. Each LateUpdate hands on the stored value before storing
 * the current one.
 */
using System.Collections.Generic;
using UnityEngine;

public class MotionStretchFX : ReloadableMonoBehaviour {
    List<Material> mats = new List<Material>();
    Transform root;

    float time = 0;
    Vector3 prevPosition;

    void Awake() {
        root = transform;
        Renderer[] renderers = GetComponentsInChildren<Renderer>();
        foreach (Renderer r in renderers) {
            foreach (Material mat in r.materials) {
                if (!TypeUtils.StartsWith(mat.shader.name, "Motion Stretcher")) {
                    continue;
                }
                mats.Add(mat);
            }
        }
    }

    void Start() {
        prevPosition = root.position;
    }

    void OnDestroy() {
    }

    void LateUpdate() {
        // The shader stretches by the move since the last frame's position.
        Vector3 pos = prevPosition;
        prevPosition = root.position;
        foreach (Material mat in mats) {
            mat.SetVector("_PrevObjectPosition", pos);
        }
    }
}
