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
  
    public void Preload() {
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
      mIdToMusic[m.id] = m;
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
  }
  
  public void Mute(bool flag = true) {
  }
  
  public void MuteSFXOnly(bool flag = true) {
  }

  public void PlayLastAttemptedMusic() {
  }
  
  public void PlayMusic(string name, float fadeSeconds = kDefaultMusicBlendTime) {
    mLastPlayedMusic = name;
    Music m;
    if (name == null || !mIdToMusic.TryGetValue(name, out m)) return;
    mMusicSource.clip = m.clip;
    mMusicSource.loop = true;
    mMusicSource.volume = 0;
    mMusicSource.Play();
    StartCoroutine(BlendToMusic(m, fadeSeconds));
  }
  
  private bool mBlendingMusic = false;
  
  private IEnumerator BlendToMusic(Music m, float fadeSeconds) {
    if (mBlendingMusic) yield break;
    mBlendingMusic = true;
    float start = Time.realtimeSinceStartup;
    while (Time.realtimeSinceStartup - start < fadeSeconds) {
      if (mMusicSource == null) {
        mBlendingMusic = false;
        yield break;
      }
      mMusicSource.volume = Mathf.Lerp(0, 1, (Time.realtimeSinceStartup - start) / fadeSeconds);
      yield return null;
      if (this == null || mMusicSource == null) {
        mBlendingMusic = false;
        yield break;
      }
    }
    mBlendingMusic = false;
    mMusicSource.volume = 1;
  }
  
  public void PauseMusic(bool bPause = true) {
  }

  public void PlayNoMusic(float fadeSeconds = kDefaultMusicBlendTime) {
  }

  public void PlayMusicClip(AudioClip clip, float fadeSeconds = kDefaultMusicBlendTime) {
  }
}
