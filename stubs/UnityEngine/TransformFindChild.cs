// Stand-in for the Unity engine (UnityEngine): Unity 4's Transform.FindChild, the child at a path
// of names, as Find.
namespace UnityEngine
{
    public partial class Transform
    {
        public Transform FindChild(string name)
        {
            return Find(name);
        }
    }
}
