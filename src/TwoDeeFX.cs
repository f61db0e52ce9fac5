using UnityEngine;

public class TwoDeeFX : ReloadableMonoBehaviour {
    Transform root;
    float origZScale;
    float prevFOV;

    void Awake() {
        root = transform;
        origZScale = root.localScale.z;
    }

    // Flattens the depth as the main camera's view narrows: full depth at 60 degrees.
    void LateUpdate() {
        Camera cam = Camera.main;
        if (cam == null || cam.fieldOfView == prevFOV) {
            return;
        }
        prevFOV = cam.fieldOfView;
        Vector3 scale = root.localScale;
        scale.z = origZScale * prevFOV / 60f;
        root.localScale = scale;
    }
}
