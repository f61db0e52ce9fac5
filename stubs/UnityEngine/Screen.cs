// Stand-in for the Unity engine (UnityEngine): the screen, of a fixed size here.
namespace UnityEngine
{
    public static partial class Screen
    {
        public static int width { get; } = 960;
        public static int height { get; } = 640;
        public static bool showCursor = true;
    }
}
