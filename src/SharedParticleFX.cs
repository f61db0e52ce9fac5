/*
 * Lets many objects share the emitters of one instance of a particle prefab, keyed by the prefab's
 * name in a static map. The first user's Start instantiates the prefab with emission off, each
 * Start adds a reference and each OnDestroy drops one, and the instance is destroyed with the last
 * reference. Play picks the next emitter by the play order, moves it to the position and emits.
 * StopAfter later stops that emitter unless another user has taken it since.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SharedParticleFX : ReloadableMonoBehaviour {
    public enum PlayOrder { RoundRobin, Seesaw, Random }

    public GameObject ParticlesPrefab;
    public bool oneShotEmit = false;
    public PlayOrder playOrder = PlayOrder.Seesaw;

    static Dictionary<string, ParticlesData> ParticleDataMap;

    ParticlesData mParticleData;

    class ParticlesData {
        public List<ParticleEmitter> sharedParticles;
        public List<GameObject> sharedParticlesInUseBy;
        public int sharedParticlePlayedCount;
        public int sharedParticlesRefcount;
        public GameObject go;
    }
    public static void StaticInitialize() {
        ParticleDataMap = new Dictionary<string, ParticlesData>();
    }

    // Users of the same prefab share one copy of it and its emitters.
    void Start() {
        if (ParticleDataMap == null) {
            StaticInitialize();
        }
        if (!ParticleDataMap.TryGetValue(ParticlesPrefab.name, out mParticleData)) {
            mParticleData = new ParticlesData();
            mParticleData.go = (GameObject)Instantiate(ParticlesPrefab);
            mParticleData.sharedParticles = new List<ParticleEmitter>(mParticleData.go.GetComponentsInChildren<ParticleEmitter>());
            // One slot per emitter, holding the object that last played it; StopAfter checks this
            // slot.
            mParticleData.sharedParticlesInUseBy = new List<GameObject>(new GameObject[mParticleData.sharedParticles.Count]);
            foreach (ParticleEmitter p in mParticleData.sharedParticles) {
                p.emit = false;
            }
            ParticleDataMap[ParticlesPrefab.name] = mParticleData;
        }
        ++mParticleData.sharedParticlesRefcount;
    }

    void OnDestroy() {
        // Null if Start never ran, in which case no reference was taken.
        if (mParticleData == null) {
            return;
        }
        if (--mParticleData.sharedParticlesRefcount == 0) {
            Destroy(mParticleData.go);
            ParticleDataMap.Remove(ParticlesPrefab.name);
        }
        mParticleData = null;
    }

    [NotSignal]
    public void Play(float duration = float.PositiveInfinity) {
        Play(transform.position, duration);
    }

    // Plays the next shared emitter in the play order at the position: one burst, or emitting
    // for the duration.
    [NotSignal]
    public void Play(Vector3 position, float duration = float.PositiveInfinity) {
        int n = mParticleData.sharedParticles.Count;
        int played = mParticleData.sharedParticlePlayedCount++;
        int i;
        if (playOrder == PlayOrder.RoundRobin) {
            i = played % n;
        } else if (playOrder == PlayOrder.Seesaw) {
            // Seesaw with n 3 has a period of 4, so k runs 0,1,2,3 and i runs 0,1,2,1; a single
            // emitter always gets index 0.
            int k = n > 1 ? played % (2 * n - 2) : 0;
            i = k < n ? k : 2 * n - 2 - k;
        } else {
            i = Random.Range(0, n);
        }
        ParticleEmitter p = mParticleData.sharedParticles[i];
        mParticleData.sharedParticlesInUseBy[i] = gameObject;
        p.transform.position = position;
        // A one-shot burst leaves the emit flag untouched, so no stop is scheduled.
        if (oneShotEmit) {
            p.Emit();
            return;
        }
        p.emit = true;
        if (!float.IsPositiveInfinity(duration)) {
            StartCoroutine(StopAfter(p, i, duration));
        }
    }

    IEnumerator StopAfter(ParticleEmitter p, int i, float duration) {
        yield return new WaitForSeconds(duration);
        // If another user has played this emitter since, the slot names that user instead and the
        // emitter keeps going.
        if (mParticleData != null && mParticleData.sharedParticlesInUseBy[i] == gameObject) {
            p.emit = false;
            mParticleData.sharedParticlesInUseBy[i] = null;
        }
    }
}
