// Stand-in for the Unity engine (UnityEngine): Camera keeps what is set and draws nothing.
using System.Linq;

namespace UnityEngine
{
    public enum CameraClearFlags { Skybox = 1, Color = 2, Depth = 3, Nothing = 4 }

    public partial class Camera : Behaviour
    {
        public CameraClearFlags clearFlags = CameraClearFlags.Skybox;
        public Color backgroundColor;
        public float nearClipPlane = 0.3f;
        public float farClipPlane = 1000f;
        public Matrix4x4 projectionMatrix;

        // Unity 4's names for the clip planes.
        public float near
        {
            get { return nearClipPlane; }
            set { nearClipPlane = value; }
        }

        public float far
        {
            get { return farClipPlane; }
            set { farClipPlane = value; }
        }

        // The first enabled camera tagged MainCamera.
        public static Camera main
        {
            get { return FindObjectsOfType<Camera>().FirstOrDefault(c => c.enabled && c.CompareTag("MainCamera")); }
        }

        public static Camera mainCamera
        {
            get { return main; }
        }
    }
}
