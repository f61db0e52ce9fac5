// Stand-in for the Unity engine (UnityEngine): the layers a camera draws (all by default).
namespace UnityEngine
{
    public partial class Camera
    {
        public int cullingMask = -1;
    }
}
