// Stand-in for the Unity engine (UnityEngine): physics without collision response. Colliders keep
// what is set; trigger and collision messages are sent by the host's part.
namespace UnityEngine
{
    public class Collider : Component
    {
        public bool enabled = true;
        public bool isTrigger;
    }

    public static class Physics
    {
        static readonly Vector3 kGravity = new Vector3(0f, -9.81f, 0f);

        // The acceleration of the bodies that use gravity.
        public static Vector3 gravity = kGravity;

        // One fixed step of every active body.
        internal static void Step(float dt)
        {
            foreach (Rigidbody body in Object.FindObjectsOfType<Rigidbody>())
            {
                body.Step(dt);
            }
        }

        internal static void Reset()
        {
            gravity = kGravity;
        }
    }
}
