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

        internal static void Reset()
        {
            gravity = kGravity;
        }
    }
}
