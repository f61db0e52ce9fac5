using System.Collections.Generic;
using UnityEngine;

public class SharedSoundFX : ReloadableMonoBehaviour {
    public enum PlayOrder { RoundRobin, Seesaw, Random }

    public GameObject soundsPrefab;
    public PlayOrder playOrder = PlayOrder.Seesaw;

    SoundsData mSoundData;

    class SoundsData {
        public List<AudioSource> sharedSounds;
        public int sharedSoundPlayedCount;
        public int sharedSoundsRefcount;
        public GameObject go;
    }
    static Dictionary<string, SoundsData> soundDataMap = null;

    public static void StaticInitialize() {
    }

    void Start() {
    }

    void OnDestroy() {
    }

    [NotSignal]
    public void Play(float pitch = 1) {
    }
}
