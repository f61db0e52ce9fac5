// Stand-in for the Unity engine (UnityEngine): physics without collision response. Colliders keep
// what is set; trigger and collision messages are sent by the host's part.
namespace UnityEngine
{
    public class Collider : Component
    {
        public bool enabled = true;
        public bool isTrigger;
        public PhysicMaterial material;

        // The box around the collider in the world; a collider of no shape is a point.
        public virtual Bounds bounds
        {
            get { return WorldBounds(Vector3.zero, Vector3.zero); }
        }

        public Rigidbody attachedRigidbody
        {
            get { return GetComponentInParent<Rigidbody>(); }
        }

        // The world box around a local box, turned and scaled with the transform.
        protected Bounds WorldBounds(Vector3 center, Vector3 size)
        {
            Vector3 half = Vector3.Scale(size * 0.5f, transform.lossyScale);
            Quaternion r = transform.rotation;
            Vector3 x = r * new Vector3(half.x, 0f, 0f), y = r * new Vector3(0f, half.y, 0f), z = r * new Vector3(0f, 0f, half.z);
            Vector3 extents = new Vector3(Mathf.Abs(x.x) + Mathf.Abs(y.x) + Mathf.Abs(z.x), Mathf.Abs(x.y) + Mathf.Abs(y.y) + Mathf.Abs(z.y), Mathf.Abs(x.z) + Mathf.Abs(y.z) + Mathf.Abs(z.z));
            return new Bounds(transform.TransformPoint(center), extents * 2f);
        }
    }

    // How a collider's surface bounces; kept, as there is no collision response.
    public class PhysicMaterial : Object
    {
        public float bounciness;
    }

    public struct RaycastHit
    {
        public Vector3 point;
        public Vector3 normal;
        public float distance;
        public Collider collider;
    }

    public static partial class Physics
    {
        static readonly Vector3 kGravity = new Vector3(0f, -9.81f, 0f);

        // The acceleration of the bodies that use gravity.
        public static Vector3 gravity = kGravity;

        // The nearest solid collider on a layer of the mask whose bounds the ray enters within the
        // distance.
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask)
        {
            return Raycast(ray, out hitInfo, maxDistance, layerMask, null);
        }

        internal static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask, Collider ignore)
        {
            hitInfo = new RaycastHit { distance = float.PositiveInfinity };
            foreach (Collider c in Object.FindObjectsOfType<Collider>())
            {
                float near, far = maxDistance;
                Vector3 normal = Vector3.zero;
                if (c == ignore || !c.enabled || c.isTrigger || (layerMask & (1 << c.gameObject.layer)) == 0 || !Enter(ray, c.bounds, ref far, out near, out normal))
                {
                    continue;
                }
                if (near < hitInfo.distance)
                {
                    hitInfo = new RaycastHit { point = ray.origin + ray.direction * near, normal = normal, distance = near, collider = c };
                }
            }
            return hitInfo.collider != null;
        }

        // Where the ray enters the box, by the slabs of its three axes; a ray that starts inside never
        // enters it.
        static bool Enter(Ray ray, Bounds box, ref float far, out float near, out Vector3 normal)
        {
            near = 0f;
            normal = -ray.direction;
            Vector3 min = box.center - box.extents, max = box.center + box.extents;
            for (int axis = 0; axis < 3; ++axis)
            {
                float o = axis == 0 ? ray.origin.x : axis == 1 ? ray.origin.y : ray.origin.z;
                float d = axis == 0 ? ray.direction.x : axis == 1 ? ray.direction.y : ray.direction.z;
                float lo = axis == 0 ? min.x : axis == 1 ? min.y : min.z;
                float hi = axis == 0 ? max.x : axis == 1 ? max.y : max.z;
                if (Mathf.Abs(d) < 1e-8f)
                {
                    if (o < lo || o > hi) return false;
                    continue;
                }
                float t0 = (lo - o) / d, t1 = (hi - o) / d;
                float sign = -1f;
                if (t0 > t1)
                {
                    float t = t0; t0 = t1; t1 = t; sign = 1f;
                }
                if (t0 > near)
                {
                    near = t0;
                    normal = new Vector3(axis == 0 ? sign : 0f, axis == 1 ? sign : 0f, axis == 2 ? sign : 0f);
                }
                far = Mathf.Min(far, t1);
                if (near > far) return false;
            }
            return near > 0f;
        }

        static readonly System.Collections.Generic.HashSet<int> sIgnoredLayerPairs = new System.Collections.Generic.HashSet<int>();

        // Layers whose collisions are ignored; with no collision response here it is only kept.
        public static void IgnoreLayerCollision(int layer1, int layer2, bool ignore = true)
        {
            int pair = System.Math.Min(layer1, layer2) * 32 + System.Math.Max(layer1, layer2);
            if (ignore) sIgnoredLayerPairs.Add(pair); else sIgnoredLayerPairs.Remove(pair);
        }

        static readonly System.Collections.Generic.HashSet<(Collider, Collider)> sIgnoredPairs = new System.Collections.Generic.HashSet<(Collider, Collider)>();

        // Colliders whose collisions with each other are ignored; kept, as above.
        public static void IgnoreCollision(Collider collider1, Collider collider2, bool ignore = true)
        {
            if (ignore) sIgnoredPairs.Add((collider1, collider2)); else sIgnoredPairs.Remove((collider1, collider2));
        }

        // One fixed step of every active body.
        internal static void Step(float dt)
        {
            foreach (Rigidbody body in Object.FindObjectsOfType<Rigidbody>())
            {
                body.Step(dt);
            }
            Physics2D.Step(dt);
        }

        internal static void Reset()
        {
            gravity = kGravity;
        }
    }
}
