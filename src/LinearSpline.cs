/*
 * Polyline through knot transforms, sorted once in Awake by the length of their local position,
 * shortest first, or longest first when invertDirection is set.
 */
using UnityEngine;

[AddComponentMenu("Parametric/Linear Spline")]
public class LinearSpline : Parametric {
    public Transform [] knots;

    void Awake() {
        System.Array.Sort(knots, delegate(Transform x, Transform y)
        {
            int flip = 1;
            if (invertDirection) flip = -1; 
            return flip * x.localPosition.magnitude.CompareTo(y.localPosition.magnitude);
        });
    }

    // Straight from knot to knot, each span taking an equal share of u.
    public override void GetPositionAndDerivAt(float u, out Vector3 pos, out Vector3 deriv) {
        int spans = knots.Length - 1;
        float f = Mathf.Clamp01(u) * spans;
        // Needs at least two knots. With 3 knots spans is 2; u 0.75 gives f 1.5, index 1, and a
        // point halfway along the second span. u 1 is capped to index 1, so it ends on the last
        // knot.
        int index = Mathf.Min((int)f, spans - 1);
        deriv = (knots[index + 1].position - knots[index].position) * spans;
        pos = knots[index].position + deriv * ((f - index) / spans);
    }
}
