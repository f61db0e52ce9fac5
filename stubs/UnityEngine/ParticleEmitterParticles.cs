// Stand-in for the Unity engine (UnityEngine): a legacy ParticleEmitter's living particles as an array
// the game reads and writes back; it holds one entry per living particle.
namespace UnityEngine
{
    public partial class ParticleEmitter
    {
        Particle[] mParticles = new Particle[0];

        public Particle[] particles
        {
            get
            {
                System.Array.Resize(ref mParticles, particleCount);
                return (Particle[])mParticles.Clone();
            }
            set { mParticles = (Particle[])value.Clone(); }
        }
    }
}
