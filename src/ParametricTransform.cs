/*
 * Moves and turns this object's parent along a Parametric curve for a given u. At Start, on a
 * non-inverted curve whose parent has a Cordy in one of two states, it starts one coroutine per
 * collider under this object. Each coroutine waits a frame, checks its collider against every
 * collider under the parent, and passes matching pairs to
 * PhysicsHelper.DisableCollisionsBetweenObjects.
 */
using System.Collections;
using UnityEngine;

[AddComponentMenu("Parametric/Parametric Transform")]
public class ParametricTransform : ReloadableMonoBehaviour {
    public Parametric curve;
    
    Transform mRoot;

    void Awake() {
        mRoot = transform.parent;
    }

    void Start() {
        if (!curve.invertDirection) {
            // The first case is a parent Cordy whose own parent has a RootToken and startCovered
            // set; the second is a parent Cordy whose parent has none and endCovered clear. Either
            // case needs the parent to have a parent of its own.
            if ((mRoot.GetComponent<Cordy>() != null && mRoot.parent.GetComponent<RootToken>() != null && mRoot.GetComponent<Cordy>().startCovered == true) ||
                (mRoot.GetComponent<Cordy>() != null && mRoot.parent.GetComponent<RootToken>() == null &&  mRoot.GetComponent<Cordy>().endCovered == false)) {
                var colliders = GetComponentsInChildren<Collider>();
                foreach (var col in colliders) {
                    // Local coroutine bound to this pass's col; it collects the parent's colliders
                    // only after one frame, so colliders added in the meantime are included.
                    IEnumerator WaitForFrame() {
                        yield return null;
                        var newColliders = mRoot.GetComponentsInChildren<Collider>();
                        foreach (var colB in newColliders) {
                            // The BeamCollider check is on this object's collider, col, not on
                            // colB.
                            if (col.gameObject.GetComponent<BeamCollider>() == null) {
                                if (!col.transform.IsChildOf(mRoot.transform)) PhysicsHelper.DisableCollisionsBetweenObjects(col.gameObject, colB.gameObject, true);
                            }
                        }
                    }
                    StartCoroutine(WaitForFrame());
                }
            }
        }
    }

    public void SetPosition(float u) {
        Vector3 pos;
        Vector3 deriv;
        curve.GetPositionAndDerivAt(u, out pos, out deriv);
        mRoot.transform.position = pos;
    }

    public void SetPositionAndOrientation(float u) {
        Vector3 pos;
        Vector3 deriv;
        curve.GetPositionAndDerivAt(u, out pos, out deriv);
        mRoot.transform.position = pos;
        // Faces the parent along the derivative, which must be non-zero.
        mRoot.transform.forward = deriv;
    }

    public void SetOrientation(float u) {
        Vector3 pos;
        Vector3 deriv;
        curve.GetPositionAndDerivAt(u, out pos, out deriv);
        mRoot.transform.forward = deriv;
    }
}
