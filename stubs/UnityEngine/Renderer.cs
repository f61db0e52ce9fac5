// Stand-in for the Unity engine (UnityEngine): renderers and legacy particles keep their state and
// draw nothing.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Renderer : Component
    {
        Material mMaterial;

        public bool enabled = true;
        public Material[] sharedMaterials = new Material[0];

        // The renderer's own material, first made from its first shared one.
        public Material material
        {
            get
            {
                if (mMaterial == null)
                {
                    mMaterial = new Material { name = sharedMaterials.Length > 0 ? sharedMaterials[0].name + " (Instance)" : "Default", shader = sharedMaterials.Length > 0 ? sharedMaterials[0].shader : null };
                }
                return mMaterial;
            }
            set { mMaterial = value; }
        }
    }

    public class MeshRenderer : Renderer
    {
    }

    // Legacy particles: while enabled and emitting, it emits between minEmission and maxEmission
    // particles a second, each living between minEnergy and maxEnergy seconds of game time;
    // particleCount counts the living ones.
    public class ParticleEmitter : Behaviour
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
