// Stand-in for the Unity engine (UnityEngine): audio keeps its state and makes no sound; a source
// plays for its clip's length, or until stopped when it loops.
namespace UnityEngine
{
    public class AudioClip : Object
    {
        public float length;
    }

    public class AudioSource : Behaviour
    {
        float mStartTime = float.NegativeInfinity;

        public AudioClip clip;
        public float volume = 1f;
        public float pitch = 1f;
        public bool loop;
        public bool mute;

        public bool isPlaying
        {
            get { return clip != null && (loop ? mStartTime > float.NegativeInfinity : Time.time - mStartTime < clip.length); }
        }

        public void Play()
        {
            mStartTime = Time.time;
        }

        public void Stop()
        {
            mStartTime = float.NegativeInfinity;
        }
    }
}
