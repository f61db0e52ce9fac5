// Stand-in for the Unity engine (UnityEngine): the lens flare component, which keeps its brightness
// and draws nothing.
namespace UnityEngine
{
    public class LensFlare : Behaviour
    {
        public float brightness = 1f;
    }
}
