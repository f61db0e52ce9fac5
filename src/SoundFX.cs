/*
 * Plays the AudioSource on this object whenever its Play action is dispatched.
 */
using UnityEngine;

[RequireComponent(typeof(AudioSource))]
public class SoundFX : ReloadableMonoBehaviour {
    AudioSource mSource;

    public void Play(Dispatcher sender) {
        mSource.Play();
    }

    void Awake() {
        mSource = GetComponent<AudioSource>();
    }
}
