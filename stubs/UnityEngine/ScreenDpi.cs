// Stand-in for the Unity engine (UnityEngine): the screen's dots per inch, 0 as for a screen whose
// density is not known (there is no device screen here).
namespace UnityEngine
{
    public static partial class Screen
    {
        public static float dpi = 0f;
    }
}
