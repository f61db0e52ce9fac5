using UnityEngine;

[AddComponentMenu("Parametric/Helix")]
public class Helix : Parametric {
    public bool clockWise = false;
    public float twist = 1f;
    public float numberOfTurns = 3f;
    public float startRadius = 8f;
    public float endRadius = 8f;
    public float height = 8f;

    Transform mRoot;

    void Awake() {
        mRoot = transform.parent;
    }

    // Turns numberOfTurns times about this transform's local y axis (clockwise seen from above when
    // clockWise), rising by height while the radius goes from startRadius to endRadius.
    public override void GetPositionAndDerivAt(float u, out Vector3 pos, out Vector3 deriv) {
        float turn = numberOfTurns * 2 * Mathf.PI * (clockWise ? -1 : 1);
        float angle = u * turn;
        float radius = Mathf.Lerp(startRadius, endRadius, u);
        float cos = Mathf.Cos(angle);
        float sin = Mathf.Sin(angle);
        pos = transform.TransformPoint(new Vector3(radius * cos, height * u, radius * sin));
        deriv = transform.TransformVector(new Vector3(
            (endRadius - startRadius) * cos - radius * sin * turn,
            height,
            (endRadius - startRadius) * sin + radius * cos * turn));
    }
}
