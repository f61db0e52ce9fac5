using System.Collections.Generic;
using UnityEngine;

public class MotionStretchFX : ReloadableMonoBehaviour {
    List<Material> mats = new List<Material>();
    Transform root;

    float time = 0;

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
    }

    void OnDestroy() {
    }

    void LateUpdate() {
        Vector3 pos = root.position;
        foreach (Material mat in mats) {
            mat.SetVector("_PrevObjectPosition", pos);
        }
    }
}
