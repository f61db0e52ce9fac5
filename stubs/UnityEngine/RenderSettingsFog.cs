// Stand-in for the Unity engine (UnityEngine): the scene's fog mode, density and start distance,
// kept as set.
namespace UnityEngine
{
    public enum FogMode { Linear = 1, Exponential = 2, ExponentialSquared = 3 }

    public static partial class RenderSettings
    {
        public static FogMode fogMode = FogMode.ExponentialSquared;
        public static float fogDensity = 0.01f;
        public static float fogStartDistance = 0f;
    }
}
