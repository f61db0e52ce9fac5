// Stand-in for the Unity engine (UnityEngine): Physics.RaycastAll, every collider a ray passes into,
// tested on the colliders' world bounds like Physics.Raycast.
using System.Collections.Generic;

namespace UnityEngine
{
    public static partial class Physics
    {
        // Every solid collider, on any layer but Ignore Raycast (2), whose bounds the ray enters within
        // the distance, in no set order; a collider the ray starts inside is not among them.
        public static RaycastHit[] RaycastAll(Ray ray, float maxDistance)
        {
            var hits = new List<RaycastHit>();
            foreach (Collider c in Object.FindObjectsOfType<Collider>())
            {
                float near, far = maxDistance;
                Vector3 normal;
                if (c.enabled && !c.isTrigger && c.gameObject.layer != 2 && Enter(ray, c.bounds, ref far, out near, out normal))
                {
                    hits.Add(new RaycastHit { point = ray.origin + ray.direction * near, normal = normal, distance = near, collider = c });
                }
            }
            return hits.ToArray();
        }
    }
}
