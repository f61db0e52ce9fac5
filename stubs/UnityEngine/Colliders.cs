// Stand-in for the Unity engine (UnityEngine): collider shapes with world bounds, the collision data
// the host passes with collision messages, wheels that find the ground below them, and hinge joints
// that keep what is set.
namespace UnityEngine
{
    public class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = Vector3.one;

        public override Bounds bounds
        {
            get { return WorldBounds(center, size); }
        }
    }

    public class SphereCollider : Collider
    {
        public Vector3 center;
        public float radius = 0.5f;

        public override Bounds bounds
        {
            get { return WorldBounds(center, Vector3.one * radius * 2f); }
        }
    }

    public struct JointSpring
    {
        public float spring;
        public float damper;
        public float targetPosition;
    }

    public struct WheelHit
    {
        public Vector3 point;
        public Collider collider;
    }

    // A wheel touches the ground when another collider lies within its radius plus its suspension
    // below its centre.
    public class WheelCollider : Collider
    {
        public Vector3 center;
        public float radius = 0.5f;
        public float suspensionDistance = 0.3f;
        public JointSpring suspensionSpring;

        public override Bounds bounds
        {
            get { return WorldBounds(center, Vector3.one * radius * 2f); }
        }

        public bool GetGroundHit(out WheelHit hit)
        {
            hit = new WheelHit();
            RaycastHit cast;
            Vector3 from = transform.TransformPoint(center);
            if (Physics.Raycast(new Ray(from, Vector3.down), out cast, radius + suspensionDistance, ~0, this))
            {
                hit.point = cast.point;
                hit.collider = cast.collider;
                return true;
            }
            return false;
        }
    }

    public class Collision
    {
        public Collider collider;

        public Rigidbody rigidbody
        {
            get { return collider == null ? null : collider.attachedRigidbody; }
        }

        public GameObject gameObject
        {
            get { return collider == null ? null : collider.gameObject; }
        }

        public Transform transform
        {
            get { return collider == null ? null : collider.transform; }
        }
    }

    public struct JointLimits
    {
        public float min;
        public float max;
    }

    // A hinge's angle is how far its body has turned about the axis since the joint was made.
    public class HingeJoint : Component
    {
        Quaternion? mStartRotation;

        public Rigidbody connectedBody;
        public Vector3 axis = Vector3.right;
        public JointLimits limits;
        public bool useLimits;

        public float angle
        {
            get
            {
                if (!mStartRotation.HasValue)
                {
                    mStartRotation = transform.rotation;
                }
                Quaternion turn = transform.rotation * Quaternion.Inverse(mStartRotation.Value);
                Vector3 turnAxis = new Vector3(turn.x, turn.y, turn.z);
                float degrees = 2f * System.MathF.Atan2(turnAxis.magnitude, Mathf.Abs(turn.w)) * Mathf.Rad2Deg;
                float sign = Vector3.Dot(turnAxis, transform.rotation * axis) * (turn.w < 0 ? -1f : 1f);
                return sign < 0 ? -degrees : degrees;
            }
        }
    }
}
