// Stand-in for the Unity engine (UnityEngine): Input reads what the host set through Host.
namespace UnityEngine
{
    public static class Input
    {
        public static Vector3 acceleration { get; internal set; }
    }

    public enum KeyCode { None }

    public struct Touch
    {
        public int fingerId;
    }
}
