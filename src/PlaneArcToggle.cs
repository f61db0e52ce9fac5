using UnityEngine;

public class PlaneArcToggle : ReloadableMonoBehaviour, IPlaneToggle
{
    public enum CollisionShape { Capsule, Box }
    public float radius;
    public float height;
    public float startDegrees;
    public float deltaDegrees;
    public bool isInsideTurn = true;
    public CollisionShape colliderShape;
    public PlaneArcToggle lowerExitTo;
    public PlaneArcToggle upperExitTo;
    
    Transform mRoot;

    void IPlaneToggle.UpdateContainedBody(PlaneBody body)
    {
    }

    void Start ()
    {
        mRoot = transform;
    }

    // A body that enters runs on the arc around this toggle, turning one way on an inside turn and
    // the other on an outside one.
    void OnTriggerEnter(Collider c)
    {
        PlaneBody body = Util.SearchPlaneBody(c.transform);
        if (body == null)
        {
            return;
        }
        body.SetArc(mRoot.position, radius, isInsideTurn ? 1f : -1f);
    }

    // A body that leaves goes on along the plane the arc faces where it left.
    void OnTriggerExit(Collider c)
    {
        PlaneBody body = Util.SearchPlaneBody(c.transform);
        if (body == null)
        {
            return;
        }
        Vector3 outward = body.body.position - mRoot.position;
        outward.y = 0;
        body.SetPlane(PlaneUtil.Normal_Plane(body.body.position, outward.normalized));
    }
}
