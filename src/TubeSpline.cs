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
}
