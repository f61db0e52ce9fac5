// Stand-in for the Unity engine (UnityEngine): GameObject.FindGameObjectsWithTag, every active object with the tag.
using System.Linq;

namespace UnityEngine
{
    public sealed partial class GameObject
    {
        public static GameObject[] FindGameObjectsWithTag(string tag)
        {
            return Host.AllGameObjects().Where(g => g.activeInHierarchy && g.tag == tag).ToArray();
        }
    }
}
