// Stand-in for the Unity engine (UnityEngine): a legacy ParticleEmitter's bursts and clearing. A
// burst adds its particles at once, each living between minEnergy and maxEnergy seconds.
namespace UnityEngine
{
    public partial class ParticleEmitter
    {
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
