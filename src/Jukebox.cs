/*
 * Plays sound effects and music through one instance, reachable as Jukebox.Inst, which Awake sets.
 * Awake maps ids to music entries and to sound-effect data. Each effect's audio sources are made
 * lazily on a child object, on first preload or play, and are used in turn. Music plays on this
 * object's own source and fades in by real time. Sound-effect muting is counted across callers,
 * and every play checks the count.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

[RequireComponent(typeof(AudioSource))]
public class Jukebox : ReloadableMonoBehaviour {
  public bool isMaster = false;

  public const float kDefaultMusicBlendTime = 1.2f;

  public bool mute = false;
  
  [System.Serializable]
  public class SoundEffect {
    public string id;
    public AudioClip clip;
    public float volumeAdjust;
    public int repeatCount;
    public int priority;
  }

  [System.Serializable]
  public class Music {
    public string id;
    public AudioClip clip;
    public float volumeAdjust;
  }
  
  // Inspector settings
  public SoundEffect[] sfx;
  public Music[] music;
  public string initialMusic;
  public string introSFX;
  
  // Static Members

  private static Jukebox sInst = null;

  /// <summary>
  /// Null before any jukebox wakes and after the current one is destroyed.
  /// </summary>
  public static Jukebox Inst { get { return sInst; } }
  
  // Private Members
  private Dictionary<string, AudioData> mIdToData;
  private Dictionary<string, Music> mIdToMusic;

  private int mMuteCount = 0;
  private int mMuteSfxCount = 0;

  private AudioSource mMusicSource = null;
  private Music mOnDeck = null;
  private float mOnDeckSeconds = 0f;
  private string mLastPlayedMusic = null;
  private int mPauseSFX = 0;
  
  // Methods

  public void PauseSFX(bool pause) {
  }

  private class AudioData {
    public AudioData(SoundEffect sfx) {
      this.sfx = sfx;
    }
  
    // Makes repeatCount sources for the clip, at least one, on a child of the jukebox.
    public void Preload() {
      if (sources != null) return;
      GameObject go = new GameObject(sfx.id);
      // Uses sInst, so this needs the jukebox's Awake to have run.
      go.transform.parent = sInst.transform;
      // A repeatCount of 0 or below still gives one source.
      sources = new AudioSource[Mathf.Max(1, sfx.repeatCount)];
      for (int i = 0; i < sources.Length; ++i) {
        sources[i] = go.AddComponent<AudioSource>();
        sources[i].clip = sfx.clip;
      }
    }

    // Plays on the next of its sources in turn.
    public void Play(float pitch, float volume, bool loop) {
      Preload();
      AudioSource source = sources[nextToPlay];
      // Round robin: with 3 sources, plays go to 0, 1, 2 and then 0 again, so a fourth play
      // restarts the first source's sound.
      nextToPlay = (nextToPlay + 1) % sources.Length;
      source.pitch = pitch;
      source.volume = volume;
      source.loop = loop;
      // Takes the mute count at play time, so sounds played during a mute start muted.
      source.mute = sInst.mMuteSfxCount > 0;
      source.Play();
    }

    public void Stop() {
      // Before any preload there are no sources, and this does nothing.
      foreach (AudioSource source in sources ?? new AudioSource[0]) {
        source.Stop();
      }
    }

    public void Mute(bool flag) {
      foreach (AudioSource source in sources ?? new AudioSource[0]) {
        source.mute = flag;
      }
    }
    
    public void FadeOutSFX(float fadeSeconds) {
    }

    private IEnumerator CrossFadeSFX(AudioSource source, float targetVolume, float fadeSeconds) {
      if (fadeSeconds == 0) {
        source.volume = targetVolume;
      } else {
        float endTime = Time.time + fadeSeconds;
        float prevVolume = source.volume;
        while (Time.time < endTime) {
          // t runs from 1 down to 0, so the volume moves from its old value to the target; the
          // last line then sets the target exactly.
          float t = (endTime - Time.time) / fadeSeconds;
          source.volume = Mathf.Lerp(targetVolume, prevVolume, t);
          yield return null;
        }
        source.volume = targetVolume;
      }
    }
    
    private SoundEffect sfx = null;
    private AudioSource[] sources = null;
    private int nextToPlay = 0;
  }
  
  // Create / Destroy

  void Awake() {
    sInst = this;
    mMusicSource = GetComponent<AudioSource>();
    mIdToMusic = new Dictionary<string, Music>();
    foreach (Music m in music ?? new Music[0]) {
      // A repeated id keeps the later entry.
      mIdToMusic[m.id] = m;
    }
    mIdToData = new Dictionary<string, AudioData>();
    foreach (SoundEffect s in sfx ?? new SoundEffect[0]) {
      mIdToData[s.id] = new AudioData(s);
    }
  }
 

  void Start() {
  }

  void OnDestroy() {
    if (sInst == this) sInst = null;
  }
  
  public void Initialize() {
  }

  void Update() {
  }

  private bool mIsIPodMusicPlaying = false;
  private bool mIPodMusicPausedOurs = false;
  private string mIPodSavedName;
  private float mIPodSavedFade;
  public bool testIPodMusicOn = false;

  private float ipodLastTimeChecked = 0;

  private void CheckIPodMusic() {
  }
  
  public void PreloadSFX(string key) {
    AudioData data;
    // Null or unknown ids are ignored.
    if (key != null && mIdToData.TryGetValue(key, out data)) data.Preload();
  }

  // Plays the sound effect with the id on the next of its sources.
  public void PlaySFX(string id, float pitch = 1f, float volume = 1f, bool loop = false) {
    AudioData data;
    if (id != null && mIdToData.TryGetValue(id, out data)) data.Play(pitch, volume, loop);
  }

  public void StopSFX(string id) {
    AudioData data;
    if (id != null && mIdToData.TryGetValue(id, out data)) data.Stop();
  }
  
  public void Mute(bool flag = true) {
  }
  
  // Counts the calls: sound effects stay muted while more muted than unmuted.
  public void MuteSFXOnly(bool flag = true) {
    // Muted twice and unmuted once, the count is 1 and effects stay muted. More unmutes than mutes
    // drive the count below zero, and later mutes must first make up the difference.
    mMuteSfxCount += flag ? 1 : -1;
    foreach (AudioData data in mIdToData.Values) {
      data.Mute(mMuteSfxCount > 0);
    }
  }

  public void PlayLastAttemptedMusic() {
  }
  
  public void PlayMusic(string name, float fadeSeconds = kDefaultMusicBlendTime) {
    // Kept even when no music has that name.
    mLastPlayedMusic = name;
    Music m;
    if (name == null || !mIdToMusic.TryGetValue(name, out m)) return;
    mMusicSource.clip = m.clip;
    mMusicSource.loop = true;
    mMusicSource.volume = 0;
    // Starts silent; BlendToMusic raises the volume.
    mMusicSource.Play();
    StartCoroutine(BlendToMusic(m, fadeSeconds));
  }
  
  private bool mBlendingMusic = false;
  
  private IEnumerator BlendToMusic(Music m, float fadeSeconds) {
    // Only one blend runs at a time: a PlayMusic during a blend swaps the clip at volume 0, and
    // the running blend raises it on its own schedule.
    if (mBlendingMusic) yield break;
    mBlendingMusic = true;
    // Uses real time, so the fade continues when the time scale is 0.
    float start = Time.realtimeSinceStartup;
    while (Time.realtimeSinceStartup - start < fadeSeconds) {
      if (mMusicSource == null) {
        mBlendingMusic = false;
        yield break;
      }
      // With fadeSeconds 1.2, 0.6 s in gives volume 0.5.
      mMusicSource.volume = Mathf.Lerp(0, 1, (Time.realtimeSinceStartup - start) / fadeSeconds);
      yield return null;
      // Unity's == reports a destroyed jukebox or source as null, which ends the blend.
      if (this == null || mMusicSource == null) {
        mBlendingMusic = false;
        yield break;
      }
    }
    mBlendingMusic = false;
    // A fadeSeconds of 0 skips the loop and sets full volume at once.
    mMusicSource.volume = 1;
  }
  
  public void PauseMusic(bool bPause = true) {
  }

  public void PlayNoMusic(float fadeSeconds = kDefaultMusicBlendTime) {
  }

  public void PlayMusicClip(AudioClip clip, float fadeSeconds = kDefaultMusicBlendTime) {
  }
}
