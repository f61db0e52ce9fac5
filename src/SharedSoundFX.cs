/*
 * Plays sounds from audio sources held in a static map keyed by prefab name, with each entry
 * counting its users. Play picks a source by the play order, sets its pitch and plays it. The
 * pitch stays on that source until a later Play changes it.
 */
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
        soundDataMap = new Dictionary<string, SoundsData>();
    }

    // Every SharedSoundFX naming the same prefab shares the sources of one copy of it, made by the
    // first and destroyed with the last.
    void Start() {
        if (soundDataMap == null) {
            StaticInitialize();
        }
        if (!soundDataMap.TryGetValue(soundsPrefab.name, out mSoundData)) {
            mSoundData = new SoundsData();
            mSoundData.go = (GameObject)Instantiate(soundsPrefab);
            // Sources on inactive children are listed too.
            mSoundData.sharedSounds = new List<AudioSource>(mSoundData.go.GetComponentsInChildren<AudioSource>(true));
            soundDataMap[soundsPrefab.name] = mSoundData;
        }
        mSoundData.sharedSoundsRefcount++;
    }

    void OnDestroy() {
        // Only the last user destroys the instance and removes its map entry.
        if (mSoundData != null && --mSoundData.sharedSoundsRefcount == 0) {
            Destroy(mSoundData.go);
            soundDataMap.Remove(soundsPrefab.name);
        }
    }

    // Plays the next shared source: in turn, back and forth, or at random.
    [NotSignal]
    public void Play(float pitch = 1) {
        int count = mSoundData.sharedSounds.Count;
        int played = mSoundData.sharedSoundPlayedCount++;
        // Max keeps the period at least 1, so a single source (2 × 1 - 2 = 0) does not lead to a
        // modulo by zero.
        int seesawPeriod = Mathf.Max(1, 2 * count - 2);
        int index;
        switch (playOrder) {
            case PlayOrder.RoundRobin:
                index = played % count;
                break;
            case PlayOrder.Seesaw:
                // With 3 sources the period is 4, so played 0,1,2,3 gives indices 0,1,2,1, and
                // then the pattern repeats.
                index = played % seesawPeriod < count ? played % seesawPeriod : seesawPeriod - played % seesawPeriod;
                break;
            default:
                index = Random.Range(0, count);
                break;
        }
        AudioSource source = mSoundData.sharedSounds[index];
        source.pitch = pitch;
        source.Play();
    }
}
