/*
 * Places a kinematic rigidbody on a Parametric curve at a given u, facing along the derivative.
 * The flags choose MovePosition or MoveRotation, which apply the move in the next physics step,
 * over setting position and rotation directly.
 */
using UnityEngine;

[AddComponentMenu("Parametric/Parametric Kinematic Rigidbody")]
public class ParametricKinematic : ReloadableMonoBehaviour {
    public Parametric curve;
    public bool useMovePosition;
    public bool useMoveRotation;

    private Rigidbody mBody;
    private void Awake() {
        mBody = gameObject.GetComponent<Rigidbody>();
        // Forced kinematic here, so the body follows these calls and not forces.
        mBody.isKinematic = true;
    }

    public void SetPosition(float u) {
        Vector3 pos;
        Vector3 deriv;
        curve.GetPositionAndDerivAt(u, out pos, out deriv);
        if (useMovePosition) {
            mBody.MovePosition(pos);
        }
        else {
            mBody.position = pos;
        }
    }

    public void SetPositionAndOrientation(float u) {
        Vector3 pos;
        Vector3 deriv;
        curve.GetPositionAndDerivAt(u, out pos, out deriv);
        if (useMovePosition) {
            mBody.MovePosition(pos);
        }
        else {
            mBody.position = pos;
        }

        if (useMoveRotation) {
            // The facing follows the derivative, so it must be non-zero at u; a Point curve's
            // derivative is always zero.
            mBody.MoveRotation(Quaternion.LookRotation(deriv));
        }
        else {
            mBody.rotation = Quaternion.LookRotation(deriv);
        }
    }
    public void SetOrientation(float u) {
        Vector3 pos;
        Vector3 deriv;
        curve.GetPositionAndDerivAt(u, out pos, out deriv);
        if (useMoveRotation) {
            mBody.MoveRotation(Quaternion.LookRotation(deriv));
        }
        else {
            mBody.rotation = Quaternion.LookRotation(deriv);
        }
    }
}
