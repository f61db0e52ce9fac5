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
    }

    void Start() {
    }

    void OnDestroy() {
    }

    [NotSignal]
    public void Play(float duration = float.PositiveInfinity) {
    }

    [NotSignal]
    public void Play(Vector3 position, float duration = float.PositiveInfinity) {
    }
}
