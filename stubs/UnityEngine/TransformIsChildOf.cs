// Stand-in for the Unity engine (UnityEngine): Transform.IsChildOf, whether the transform is the given one or hangs below it.
namespace UnityEngine
{
    public partial class Transform
    {
        public bool IsChildOf(Transform parent)
        {
            for (Transform t = this; t != null; t = t.parent)
                if (t == parent)
                    return true;
            return false;
        }
    }
}
