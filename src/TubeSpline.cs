/*
 * Polyline through knot transforms, each span taking an equal share of u. When the parent has a
 * RootToken, Awake sorts the knots by local distance (reversed under invertDirection) and copies
 * them into curKnots.
 */
using UnityEngine;

[AddComponentMenu("Parametric/Tube Spline")]
public class TubeSpline : Parametric {
    public float radius = 8f;
    public Transform[] knots;

    Transform[] curKnots;

    Transform mRoot;

    void Awake() {
        mRoot = transform.parent;
        if (transform.parent.GetComponent<RootToken>() != null) {
            System.Array.Sort(knots, delegate(Transform x, Transform y)
            {
                int flip = 1;
                if (invertDirection) flip = -1;
                return flip * x.localPosition.magnitude.CompareTo(y.localPosition.magnitude);
            });
            curKnots = new Transform[knots.Length];
            if (invertDirection) {
                for (int i = knots.Length - 1; i >= 0; --i) {
                    curKnots[i] = knots[i];
                }
            }
            else {
                for (int i = 0; i < knots.Length; ++i) {
                    curKnots[i] = knots[i];
                }
            }
        }
    }


    /// <summary>
    /// Splits scaled u into a knot index and a fraction: with 4 knots, 0.5 scaled to 1.5 gives
    /// index 1 and fraction 0.5. Values at or past the knot count clamp to the last knot at 1, and
    /// negative ones to the first at 0.
    /// </summary>
    private void GlobalToLocal(ref float u, out int index) {
        index = (int)u;
        if (index >= knots.Length) {
            index = knots.Length - 1;
            u = 1;
            return;
        }
        if (index < 0) {
            index = 0;
            u = 0;
            return;
        }
        u = u - index;
    }

    // The tube's centre line, straight from knot to knot, each span taking an equal share of u.
    public override void GetPositionAndDerivAt(float u, out Vector3 pos, out Vector3 deriv) {
        int index;
        // At u 1 with 4 knots, u becomes 3 and the index 3, next is capped at 3, so pos is the
        // last knot and deriv uses the final span.
        u *= knots.Length - 1;
        GlobalToLocal(ref u, out index);
        int next = Mathf.Min(index + 1, knots.Length - 1);
        deriv = (knots[next].position - knots[next - 1].position) * (knots.Length - 1);
        pos = Vector3.Lerp(knots[index].position, knots[next].position, u);
    }
}
