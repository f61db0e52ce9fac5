/*
 * Holds shared track sets. An AnimLayer with tracksRef plays the tracks of entry tracksRefIndex.
 */
using UnityEngine;

public class AnimLayerLibrary : MonoBehaviour
{
    [System.Serializable]
    public class Entry {
        public AnimTrack[] data = new AnimTrack[0];
    }

    public Entry[] data = null;

    void Awake() {
    }
}
