// Stand-in for the Unity engine (UnityEngine): ParticleSystem, which keeps whether it emits and
// draws nothing.
namespace UnityEngine
{
    public partial class ParticleSystem : Component
    {
        public bool enableEmission = true;
    }
}
