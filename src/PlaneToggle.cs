/*
 * Trigger volume that offers a PlaneBody two vertical planes through this object's position,
 * facing its forward turned about world up by degrees1 and by degrees2. On entry it claims the
 * body, unless another toggle already holds it or isInsideCorner is set, and PlaneBody's
 * FixedUpdate then does the swapping. On exit it lets go only while it is still the holder and
 * active. The planes are built once in Start, so moving the object later does not move them.
 */
using UnityEngine;

[AddComponentMenu("Gameplay/Plane Toggle")]
public class PlaneToggle : ReloadableMonoBehaviour, IPlaneToggle
{
    public float scale;
    public float heightScale;
    public float degrees1;
    public float degrees2;

	public bool isInsideCorner;

    BoxCollider mTrigger;

    Plane mPlane1;
    Plane mPlane2;

    /// <summary>
    /// Required by IPlaneToggle; this toggle does nothing per contained body.
    /// </summary>
    void IPlaneToggle.UpdateContainedBody(PlaneBody body)
    {
    }

    void Start()
    {
        mTrigger = GetComponent<BoxCollider>();

        var normal = (Quaternion.AngleAxis(degrees1, Vector3.up) * transform.forward).normalized;
        mPlane1 = PlaneUtil.Normal_Plane(transform.position, normal);

        normal = (Quaternion.AngleAxis(degrees2, Vector3.up) * transform.forward).normalized;
        mPlane2 = PlaneUtil.Normal_Plane(transform.position, normal);
    }

    void OnTriggerEnter(Collider c)
    {
        PlaneBody body = Util.SearchPlaneBody(c.transform);

        if (body == null)
        {
            return;
        }

        if (body.mToggle != null)
        {
            if (body.mToggle != this as IPlaneToggle)
            {
                Debug.Log("Skip plane because toggle is set!" + body.name + " " + body.mToggle);
                return;
            }
        }

        if (isInsideCorner)
        {
            return;
        }

        body.mToggle = this;
        body.mToggleCurrent = mPlane1;
        body.mToggleOther = mPlane2;
    }

    void OnTriggerExit(Collider c)
    {
        PlaneBody body = Util.SearchPlaneBody(c.transform);

        if (body == null)
        {
            return;
        }

        if (!this.enabled || this.gameObject == null || !this.gameObject.activeInHierarchy)
        {
            return;
        }

        if (body.mToggle == this as IPlaneToggle && this.isActiveAndEnabled)
        {
            body.mToggle = null;
        }
    }
    
    /// <summary>
    /// Sets Gizmos.matrix to place the drawing at p facing n, scaled by scale across and
    /// heightScale up, and leaves that matrix set for later gizmo calls.
    /// </summary>
    public static void DrawGizmoPlane(Vector3 p, Vector3 n, float scale, float heightScale)
    {
        Quaternion q = Quaternion.FromToRotation(Vector3.forward, n);
        Gizmos.matrix = Matrix4x4.TRS(p, q, new Vector3(scale, heightScale, scale));
        Gizmos.DrawFrustum(Vector3.zero, 0f, 2f, 2f, 1f);
    }
}
