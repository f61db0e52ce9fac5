// Stand-in for the Unity engine (UnityEngine): whether the player runs full screen.
namespace UnityEngine
{
    public static partial class Screen
    {
        public static bool fullScreen;
    }
}
