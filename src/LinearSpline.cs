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
}
