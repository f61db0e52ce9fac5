// Stand-in for the Unity engine (UnityEngine): Transform.DetachChildren, which puts every child at
// the top of the scene where it stands.
namespace UnityEngine
{
    public partial class Transform
    {
        public void DetachChildren()
        {
            while (childCount > 0)
            {
                GetChild(0).parent = null;
            }
        }
    }
}
