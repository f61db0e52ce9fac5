/*
 * Degenerate curve that stays at one transform's current position with zero derivative for every
 * u.
 */
using UnityEngine;

[AddComponentMenu("Parametric/Point")]
public class Point : Parametric {
    public Transform point;

    void Awake() {
    }

    // Stays on the point.
    public override void GetPositionAndDerivAt(float u, out Vector3 pos, out Vector3 deriv) {
        pos = point.position;
        deriv = Vector3.zero;
    }
}
