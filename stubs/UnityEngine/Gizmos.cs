// Stand-in for the Unity engine (UnityEngine): Gizmos draw editor guides; here they draw nothing.
namespace UnityEngine
{
    public static class Gizmos
    {
        public static Matrix4x4 matrix;

        public static void DrawFrustum(Vector3 center, float fov, float maxRange, float minRange, float aspect)
        {
        }
    }
}
