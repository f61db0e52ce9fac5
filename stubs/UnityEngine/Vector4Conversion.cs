// Stand-in for the Unity engine (UnityEngine): a Vector3 taken as a Vector4 with w = 0.
namespace UnityEngine
{
    public partial struct Vector4
    {
        public static implicit operator Vector4(Vector3 v) => new Vector4(v.x, v.y, v.z, 0f);
    }
}
