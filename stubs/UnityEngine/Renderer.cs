// Stand-in for the Unity engine (UnityEngine): renderers and legacy particles keep their state and
// draw nothing.
using System.Collections.Generic;

namespace UnityEngine
{
    public partial class Renderer : Component
    {
        public bool enabled = true;
        public Material[] sharedMaterials = new Material[0];
    }

    public class MeshRenderer : Renderer
    {
    }

    public class TrailRenderer : Renderer
    {
    }

    public class SkinnedMeshRenderer : Renderer
    {
        public Transform[] bones = new Transform[0];
    }

    // Legacy particles: while enabled and emitting, it emits between minEmission and maxEmission
    // particles a second, each living between minEnergy and maxEnergy seconds of game time;
    // particleCount counts the living ones.
    public partial class ParticleEmitter : Behaviour
    {
        readonly List<float> mDeathTimes = new List<float>();
        float mCountedUntil = Time.time;
        float mPending;

        public bool emit = true;
        public float minEmission = 50f;
        public float maxEmission = 50f;
        public float minEnergy = 3f;
        public float maxEnergy = 3f;

        public int particleCount
        {
            get
            {
                Advance();
                return mDeathTimes.Count;
            }
        }

        // Emits for the time since the last count, then lets the particles whose time is up die.
        void Advance()
        {
            float now = Time.time;
            if (enabled && emit && gameObject.activeInHierarchy)
            {
                mPending += (now - mCountedUntil) * Random.Range(minEmission, maxEmission);
                for (; mPending >= 1f; mPending -= 1f)
                {
                    mDeathTimes.Add(now + Random.Range(minEnergy, maxEnergy));
                }
            }
            mCountedUntil = now;
            mDeathTimes.RemoveAll(t => t <= now);
        }
    }
}
