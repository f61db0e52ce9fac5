/*
 * Cubic Bezier spline through nodes whose points are cached in world space. u is clamped to [0, 1]
 * and split evenly among the node-to-node curves, with one more curve back to the first node when
 * closed.
 */
using UnityEngine;

[AddComponentMenu("Parametric/Cubic Spline")]
public class CubicSpline : Parametric {
    public bool closed = false;
    public BezierNode[] nodes;

    Transform mRoot;

    void Awake() {
        mRoot = transform.parent;
    }

    void Start() {
        CacheTransform();
    }

    /// <summary>
    /// This method can be called before Start to ensure that during Start the Curve's points are up to date.
    /// </summary>
    public void CacheTransform() {
        // Evaluation reads only these cached copies, so after the transform or nodes move this
        // must run again.
        for (int i = 0; i < nodes.Length; i++) {
            nodes[i].transformed.pos = transform.TransformPoint(nodes[i].pos);
            nodes[i].transformed.lhandle = transform.TransformPoint(nodes[i].lhandle);
            nodes[i].transformed.rhandle = transform.TransformPoint(nodes[i].rhandle);
        }
    }

    /// <summary>
    /// Same evaluation with the position turned back into this transform's local space; the
    /// derivative stays in world space.
    /// </summary>
    public void GetLocalPositionAndDerivAt(float u, out Vector3 pos, out Vector3 deriv) {
        CubicBezier curve;
        GlobalToLocal(ref u, out curve);
        Vector3 tempPos;
        curve.ValueAndDerivAt(u, out tempPos, out deriv);
        pos = transform.InverseTransformPoint(tempPos);
    }

    public override void GetPositionAndDerivAt(float u, out Vector3 pos, out Vector3 deriv) {
        CubicBezier curve;
        GlobalToLocal(ref u, out curve);
        curve.ValueAndDerivAt(u, out pos, out deriv);
    }

    private void GlobalToLocal(ref float u, out CubicBezier curve) {
        if (u < 0) {
            u = 0;
        } else if (u >= 1) {
            u = 1;
        }
        // Four open nodes give 3 curves: u 0.5 gives curvePosition 1.5, index 1 and local u 0.5
        // between nodes 1 and 2. Closed, they give 4 curves, and the last joins node 3 to node
        // (3+1)%4 = 0.
        int curveCount = nodes.Length - 1 + ((closed) ? 1 : 0);
        float curvePosition = (u * curveCount);
        // Caps the index so that u 1 (curvePosition 3 for 3 curves) becomes index 2 with local u
        // 1, the end of the last curve, not a curve past it.
        float index = Mathf.Min(Mathf.Floor(curvePosition), curveCount - 1);
        u = curvePosition - index;
        curve = new CubicBezier(
            nodes[(int)Mathf.Min(index, nodes.Length - 1)].transformed.pos,
            nodes[(int)Mathf.Min(index, nodes.Length - 1)].transformed.rhandle,
            nodes[(int)(index + 1) % nodes.Length].transformed.lhandle,
            nodes[(int)(index + 1) % nodes.Length].transformed.pos);
    }
}
