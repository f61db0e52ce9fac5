// Stand-in for the Unity engine (UnityEngine): GetComponentInChildren that can also look in inactive
// children, the first found in the object and below it.
using System.Linq;

namespace UnityEngine
{
    public sealed partial class GameObject
    {
        public T GetComponentInChildren<T>(bool includeInactive)
        {
            return GetComponentsInChildren<T>(includeInactive).FirstOrDefault();
        }
    }

    public partial class Component
    {
        public T GetComponentInChildren<T>(bool includeInactive)
        {
            return gameObject.GetComponentInChildren<T>(includeInactive);
        }
    }
}
