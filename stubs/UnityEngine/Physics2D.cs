// Stand-in for the Unity engine (UnityEngine): 2D physics without collision response. 2D bodies move
// by their velocity under gravity each fixed step; line and ray casts test the 2D colliders' boxes.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Collider2D : Component
    {
        public bool enabled = true;
        public bool isTrigger;

        // The box around the collider in the world (x, y); a collider of no shape is a point.
        public virtual Bounds bounds
        {
            get { return new Bounds(transform.position, Vector3.zero); }
        }
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 center;
        public Vector2 size = new Vector2(1f, 1f);

        public override Bounds bounds
        {
            get
            {
                Vector3 s = transform.lossyScale;
                return new Bounds(transform.TransformPoint(center), new Vector3(Mathf.Abs(size.x * s.x), Mathf.Abs(size.y * s.y), 0f));
            }
        }
    }

    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public bool isKinematic;
        public float gravityScale = 1f;
        public float mass = 1f;

        internal void Step(float dt)
        {
            if (isKinematic)
                return;
            velocity += Physics2D.gravity * gravityScale * dt;
            transform.position += (Vector3)(velocity * dt);
        }
    }

    public struct RaycastHit2D
    {
        public Vector2 point;
        public Vector2 normal;
        public float distance;
        public Collider2D collider;
    }

    public static class Physics2D
    {
        public static Vector2 gravity = new Vector2(0f, -9.81f);

        static readonly HashSet<(Collider2D, Collider2D)> sIgnoredPairs = new HashSet<(Collider2D, Collider2D)>();

        // The first collider on a layer of the mask between the two points.
        public static RaycastHit2D Linecast(Vector2 start, Vector2 end, int layerMask = ~0)
        {
            RaycastHit2D[] hits = RaycastAll(start, end - start, (end - start).magnitude, layerMask);
            RaycastHit2D nearest = new RaycastHit2D();
            foreach (RaycastHit2D hit in hits)
            {
                if (nearest.collider == null || hit.distance < nearest.distance)
                    nearest = hit;
            }
            return nearest;
        }

        // Every enabled collider on a layer of the mask whose box the ray enters within the distance;
        // boxes holding the ray's origin are not entered.
        public static RaycastHit2D[] RaycastAll(Vector2 origin, Vector2 direction, float distance = float.PositiveInfinity, int layerMask = ~0)
        {
            var hits = new List<RaycastHit2D>();
            Vector2 d = direction.normalized;
            foreach (Collider2D c in Object.FindObjectsOfType<Collider2D>())
            {
                if (!c.enabled || (layerMask & (1 << c.gameObject.layer)) == 0)
                    continue;
                Bounds b = c.bounds;
                float near = 0f, far = distance;
                Vector2 normal = -d;
                bool hit = true;
                for (int axis = 0; axis < 2 && hit; ++axis)
                {
                    float o = axis == 0 ? origin.x : origin.y, dir = axis == 0 ? d.x : d.y;
                    float c0 = axis == 0 ? b.center.x : b.center.y, e = axis == 0 ? b.extents.x : b.extents.y, lo = c0 - e, hi = c0 + e;
                    if (Mathf.Abs(dir) < 1e-8f)
                    {
                        hit = o >= lo && o <= hi;
                        continue;
                    }
                    float t0 = (lo - o) / dir, t1 = (hi - o) / dir, sign = -1f;
                    if (t0 > t1)
                    {
                        float t = t0; t0 = t1; t1 = t; sign = 1f;
                    }
                    if (t0 > near)
                    {
                        near = t0;
                        normal = axis == 0 ? new Vector2(sign, 0f) : new Vector2(0f, sign);
                    }
                    far = Mathf.Min(far, t1);
                    hit = near <= far;
                }
                if (hit && near > 0f)
                    hits.Add(new RaycastHit2D { point = origin + d * near, normal = normal, distance = near, collider = c });
            }
            return hits.ToArray();
        }

        // Colliders whose collisions with each other are ignored; kept, as there is no collision response.
        public static void IgnoreCollision(Collider2D collider1, Collider2D collider2, bool ignore = true)
        {
            if (ignore) sIgnoredPairs.Add((collider1, collider2)); else sIgnoredPairs.Remove((collider1, collider2));
        }

        internal static void Step(float dt)
        {
            foreach (Rigidbody2D body in Object.FindObjectsOfType<Rigidbody2D>())
                body.Step(dt);
        }
    }

    public partial class Component
    {
        public Rigidbody2D rigidbody2D
        {
            get { return GetComponent<Rigidbody2D>(); }
        }
    }

    public sealed partial class GameObject
    {
        public Collider2D collider2D
        {
            get { return GetComponent<Collider2D>(); }
        }
    }
}
