// Stand-in for the Unity engine (UnityEngine): Transform.TransformVector, a vector taken from local
// to world space through rotation and scale, without position.
namespace UnityEngine
{
    public partial class Transform
    {
        public Vector3 TransformVector(Vector3 v)
        {
            return TransformPoint(v) - TransformPoint(Vector3.zero);
        }
    }
}
