// Stand-in for the Unity engine (UnityEngine): quality and render settings, which keep what is set.
namespace UnityEngine
{
    public static class QualitySettings
    {
        public static int pixelLightCount = 2;
    }

    public static partial class RenderSettings
    {
        public static bool fog;
        public static float fogEndDistance = 300f;
    }
}
