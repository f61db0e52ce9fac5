// Stand-in for the Unity engine (UnityEngine): GameObject.TryGetComponent, a component lookup that
// tells whether it found one.
namespace UnityEngine
{
    public sealed partial class GameObject
    {
        public bool TryGetComponent<T>(out T component)
        {
            component = GetComponent<T>();
            return component != null;
        }
    }
}
