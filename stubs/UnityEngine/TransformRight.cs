// Stand-in for the Unity engine (UnityEngine): Transform.right, the transform's red axis in the world.
namespace UnityEngine
{
    public partial class Transform
    {
        public Vector3 right
        {
            get { return rotation * Vector3.right; }
        }
    }
}
