// Stand-in for the Unity engine (UnityEngine): Camera.worldToCameraMatrix, from world space into the
// camera's view, which looks down its negative z.
namespace UnityEngine
{
    public partial class Camera
    {
        public Matrix4x4 worldToCameraMatrix
        {
            get
            {
                Matrix4x4 flipZ = Matrix4x4.TRS(Vector3.zero, Quaternion.identity, new Vector3(1f, 1f, -1f));
                Matrix4x4 unrotate = Matrix4x4.TRS(Vector3.zero, Quaternion.Inverse(transform.rotation), Vector3.one);
                Matrix4x4 unmove = Matrix4x4.TRS(-transform.position, Quaternion.identity, Vector3.one);
                return flipZ * unrotate * unmove;
            }
        }
    }
}
