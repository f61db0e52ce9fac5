using UnityEngine;

[AddComponentMenu("Parametric/Helix")]
public class Helix : Parametric {
    public bool clockWise = false;
    public float twist = 1f;
    public float numberOfTurns = 3f;
    public float startRadius = 8f;
    public float endRadius = 8f;
    public float height = 8f;

    Transform mRoot;

    void Awake() {
        mRoot = transform.parent;
    }
}
