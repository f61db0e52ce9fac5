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

    void Start (){}

    void OnTriggerEnter(Collider c)
    {}


    void OnTriggerExit(Collider c)
    {}
}
