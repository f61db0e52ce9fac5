using UnityEngine;

public class TwoDeeFX : ReloadableMonoBehaviour {
    Transform root;
    float origZScale;
    float prevFOV;

    void Awake() {
    }

    void LateUpdate() {
    }
}
