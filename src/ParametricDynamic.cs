/*
 * Drives a non-kinematic rigidbody along a Parametric curve by setting velocity: each call aims
 * the body at the curve point for u, reaching it in one frame at velocityFactor 1. The first call
 * that reads a validity flag only sets it and moves nothing, so the setters are meant to be called
 * repeatedly.
 */
using UnityEngine;

[AddComponentMenu("Parametric/Parametric Dynamic Rigidbody")]
public class ParametricDynamic : ReloadableMonoBehaviour {
    public Parametric curve;
    public float velocityFactor = 1.0f;
    public float rotationalVelocityFactor = 0.2f;

    /// <summary>
    /// Last u given to SetOrientation, used to tell which way along the curve u is moving.
    /// </summary>
    float prevU = 0;
    /// <summary>
    /// Shared by SetPosition and SetPositionAndOrientation, so only the first call of either is
    /// skipped.
    /// </summary>
    bool prevPositionValid = false;
    bool prevRotationValid = false;
    bool prevUValid = false;
    private Rigidbody mBody;
    private void Awake() {
        mBody = gameObject.GetComponent<Rigidbody>();
        mBody.isKinematic = false;
    }

    public void SetPosition(float u) {
        if (prevPositionValid) {
            Vector3 pos;
            Vector3 deriv;
            curve.GetPositionAndDerivAt(u, out pos, out deriv);
            // A body 0.2 units short of pos with a deltaTime of 0.02 gets a speed of 10 toward it.
            Vector3 transformedVelocity = (pos - mBody.position) / Time.deltaTime;
            mBody.velocity = transformedVelocity * velocityFactor;
        }
        else {
            prevPositionValid = true;
        }
    }

    public void SetPositionAndOrientation(float u) {
        if (prevPositionValid) {
            Vector3 pos;
            Vector3 deriv;
            curve.GetPositionAndDerivAt(u, out pos, out deriv);
            Vector3 transformedVelocity = (pos - mBody.position) / Time.deltaTime;
            mBody.velocity = transformedVelocity * velocityFactor;
        }
        else {
            prevPositionValid = true;
        }

        // Rotation is set directly here, not through angular velocity; the flag is shared with
        // SetOrientation.
        if (prevRotationValid) {
            Vector3 pos;
            Vector3 deriv;
            curve.GetPositionAndDerivAt(u, out pos, out deriv);
            mBody.rotation = Quaternion.LookRotation(deriv);
        }
        else {
            prevRotationValid = true;
        }
    }

    // NOTE: this doesn't really work.
    public void SetOrientation(float u) {
        if (prevRotationValid) {
            Vector3 pos;
            Vector3 deriv;
            var negCurve = curve.GetComponent<ParametricTransform>();
            // The sign flips when the curve's object also carries a ParametricTransform.
            float parametricDelta = (u - prevU) * ((negCurve != null) ? -1 : 1);
            curve.GetPositionAndDerivAt(u, out pos, out deriv);

            var normal = deriv * parametricDelta;
            Vector3.OrthoNormalize(ref deriv, ref normal);
            var transformedDerivUnnormalized = Vector3.Cross(normal, deriv);
            var transformedDerivNormalized = transformedDerivUnnormalized.normalized;
            // Turns the body's forward onto the computed direction, combines that with its
            // rotation through GameMath.QuatMultClosest, doubles the result and divides by
            // deltaTime; the line below scales it by rotationalVelocityFactor.
            Vector3 transformedAngVelocity = 2.0f * GameMath.QuatMultClosest(Quaternion.FromToRotation(transformedDerivNormalized, mBody.transform.forward), mBody.rotation) / Time.deltaTime;
            Debug.DrawRay(mBody.transform.position, transformedDerivNormalized, Color.magenta, 5);

            Debug.Log("Expected: " + transformedDerivUnnormalized + ", " + "Velocity = " + transformedAngVelocity);
            mBody.angularVelocity = transformedAngVelocity * rotationalVelocityFactor;
            prevU = u;
        }
        else {
            // The first call only records u, so the next call has a delta to work from.
            prevRotationValid = true;
            prevU = u;
        }
    }
}
