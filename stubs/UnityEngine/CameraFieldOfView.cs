// Stand-in for the Unity engine (UnityEngine): a camera's vertical field of view in degrees.
namespace UnityEngine
{
    public partial class Camera
    {
        public float fieldOfView = 60f;
    }
}
