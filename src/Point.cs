using UnityEngine;

[AddComponentMenu("Parametric/Point")]
public class Point : Parametric {
    public Transform point;

    void Awake() {
    }
}
