// Stand-in for the Unity engine (UnityEngine): the legacy Animation component and its clips and
// states. It draws nothing; each state keeps its time, which runs on with game time at the state's
// speed while the state and the component are enabled, and its weight, layer and wrap mode.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum WrapMode { Default = 0, Once = 1, Clamp = 1, Loop = 2, PingPong = 4, ClampForever = 8 }

    public enum AnimationBlendMode { Blend = 0, Additive = 1 }

    public class AnimationClip : Object
    {
        public float length;
    }

    public class AnimationState
    {
        readonly Animation mAnimation;
        readonly List<Transform> mMixingTransforms = new List<Transform>();
        bool mEnabled;
        float mTime;
        float mSpeed = 1f;
        float mCountedUntil;

        public readonly string name;
        public readonly AnimationClip clip;
        public float weight;
        public int layer;
        public WrapMode wrapMode;
        public AnimationBlendMode blendMode;

        internal AnimationState(Animation animation, AnimationClip clip, string name)
        {
            mAnimation = animation;
            this.clip = clip;
            this.name = name;
        }

        public float length
        {
            get { return clip == null ? 0f : clip.length; }
        }

        public bool enabled
        {
            get { Advance(); return mEnabled; }
            set { Advance(); mEnabled = value; }
        }

        public float speed
        {
            get { return mSpeed; }
            set { Advance(); mSpeed = value; }
        }

        public float time
        {
            get { Advance(); return mTime; }
            set { Advance(); mTime = value; }
        }

        public float normalizedTime
        {
            get { return length > 0f ? time / length : 0f; }
            set { time = value * length; }
        }

        public void AddMixingTransform(Transform mix)
        {
            mMixingTransforms.Add(mix);
        }

        // Runs the time on for the game time since it was last counted. A state that plays once
        // stops at the end of its clip and goes back to its start.
        void Advance()
        {
            float now = Time.time;
            if (mEnabled && mAnimation.isActiveAndEnabled)
            {
                mTime += (now - mCountedUntil) * mSpeed;
                WrapMode mode = wrapMode == WrapMode.Default ? WrapMode.Once : wrapMode;
                if (mode == WrapMode.Once && (mTime >= length || mTime < 0f))
                {
                    mEnabled = false;
                    mTime = 0f;
                }
            }
            mCountedUntil = now;
        }
    }

    public partial class Animation : Behaviour
    {
        readonly List<AnimationState> mStates = new List<AnimationState>();

        // The clip Play() plays.
        public AnimationClip clip;

        public AnimationState this[string name]
        {
            get { return mStates.FirstOrDefault(s => s.name == name); }
        }

        public void AddClip(AnimationClip clip, string newName)
        {
            mStates.RemoveAll(s => s.name == newName);
            mStates.Add(new AnimationState(this, clip, newName));
        }

        public bool isPlaying
        {
            get { return mStates.Any(s => s.enabled); }
        }

        // Plays the default clip from its start at full weight and stops the others of its layer.
        public bool Play()
        {
            if (clip == null)
            {
                return false;
            }
            if (this[clip.name] == null)
            {
                AddClip(clip, clip.name);
            }
            return Play(clip.name);
        }

        public void Stop()
        {
            foreach (AnimationState state in mStates)
            {
                state.enabled = false;
                state.time = 0f;
            }
        }
    }
}
