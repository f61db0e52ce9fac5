// Stand-in for the Unity engine (UnityEngine): a legacy ParticleEmitter's bursts and clearing, and
// the starting velocities it keeps. A burst adds its particles at once, each living between
// minEnergy and maxEnergy seconds.
namespace UnityEngine
{
    public partial class ParticleEmitter
    {
        public Vector3 worldVelocity;
        public Vector3 localVelocity;

        // A burst of between minEmission and maxEmission particles.
        public void Emit()
        {
            Emit((int)Random.Range(minEmission, maxEmission));
        }

        public void Emit(int count)
        {
            Advance();
            for (int i = 0; i < count; ++i)
            {
                mDeathTimes.Add(Time.time + Random.Range(minEnergy, maxEnergy));
            }
        }

        public void ClearParticles()
        {
            Advance();
            mDeathTimes.Clear();
        }
    }
}
