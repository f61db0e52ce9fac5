/*
 * Straight segment between two transforms read at each call; the derivative is the whole
 * start-to-end vector, the same for every u.
 */
using UnityEngine;

[AddComponentMenu("Parametric/Line")]
public class Line : Parametric {
    public Transform start;
    public Transform end;

    // Straight from start to end.
    public override void GetPositionAndDerivAt(float u, out Vector3 pos, out Vector3 deriv) {
        deriv = end.position - start.position;
        pos = start.position + deriv * u;
    }
}
