// Stand-in for the Unity engine (UnityEngine): a ParticleSystem plays for its duration, or on while it loops.
namespace UnityEngine
{
    public partial class ParticleSystem
    {
        float mPlayStart = -1f;

        public float duration = 5f;
        public bool loop;

        public bool isPlaying
        {
            get { return mPlayStart >= 0f && (loop || Time.time < mPlayStart + duration); }
        }

        public void Play()
        {
            mPlayStart = Time.time;
        }
    }
}
