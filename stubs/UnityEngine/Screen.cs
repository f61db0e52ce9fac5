// Stand-in for the Unity engine (UnityEngine): the screen's size, set with SetResolution.
namespace UnityEngine
{
    public static partial class Screen
    {
        public static int width { get; private set; } = 960;
        public static int height { get; private set; } = 640;
        public static bool showCursor = true;

        public static void SetResolution(int width, int height, bool fullscreen)
        {
            Screen.width = width;
            Screen.height = height;
        }
    }
}
