// Stand-in for the Unity engine (UnityEngine): Camera.ScreenToWorldPoint, a screen pixel (z: the
// distance ahead of the camera) put back into the world through the camera's vertical field of view.
namespace UnityEngine
{
    public partial class Camera
    {
        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            float h = 2f * position.z * System.MathF.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);
            float w = h * Screen.width / Screen.height;
            return transform.TransformPoint(new Vector3((position.x / Screen.width - 0.5f) * w, (position.y / Screen.height - 0.5f) * h, position.z));
        }
    }
}
