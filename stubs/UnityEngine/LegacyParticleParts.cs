// Stand-in for the Unity engine (UnityEngine): the legacy particle renderer and animator that sit
// beside a ParticleEmitter; they hold nothing the game reads and draw nothing.
namespace UnityEngine
{
    public struct Particle
    {
        public Vector3 position;
        public Color color;
        public float energy;
    }

    public class ParticleRenderer : Renderer
    {
    }

    public class ParticleAnimator : Component
    {
    }
}
