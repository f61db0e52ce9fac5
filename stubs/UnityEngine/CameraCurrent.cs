// Stand-in for the Unity engine (UnityEngine): Camera.current, the camera rendering now; the
// stand-in draws nothing, so it is the main camera.
namespace UnityEngine
{
    public partial class Camera
    {
        public static Camera current
        {
            get { return main; }
        }
    }
}
