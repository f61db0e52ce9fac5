// Stand-in for the Unity engine (UnityEngine): Transform.Translate, the move taken in the transform's
// own space or in the world's.
namespace UnityEngine
{
    public partial class Transform
    {
        public void Translate(Vector3 translation, Space relativeTo = Space.Self)
        {
            position += relativeTo == Space.World ? translation : rotation * translation;
        }
    }
}
