using UnityEngine;

[AddComponentMenu("Parametric/Circle")]
public class Circle : Parametric {
    public float turnAmount;

    Transform mRoot;

    void Awake() {
        mRoot = transform.parent;
    }

    // The unit circle in this transform's local x-y plane, from local +x, turning turnAmount times
    // toward +y as u goes from 0 to 1; this transform's scale sets the radius.
    public override void GetPositionAndDerivAt(float u, out Vector3 pos, out Vector3 deriv) {
        float turn = turnAmount * 2 * Mathf.PI;
        float angle = u * turn;
        pos = transform.TransformPoint(new Vector3(Mathf.Cos(angle), Mathf.Sin(angle), 0));
        deriv = transform.TransformVector(new Vector3(-Mathf.Sin(angle), Mathf.Cos(angle), 0) * turn);
    }
}
