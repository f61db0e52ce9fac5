using UnityEngine;

[AddComponentMenu("Parametric/Circle")]
public class Circle : Parametric {
    public float turnAmount;

    Transform mRoot;

    void Awake() {
        mRoot = transform.parent;
    }
}
