using UnityEngine;

public class JukeboxSoundFX : ReloadableMonoBehaviour {
  public string soundName;
  public float pitch = 1.0f;
  public float loopingVolume = 0.5f;
  public float musicFadeTime = 1.0f;
  public bool playSfxOnEnable = false;
  public bool playSfxOnCreate = false;
  public bool playSfxOnDestroy = false;
  private int disabledFrame = 0;

  // Sound
  public void PlaySFX(Dispatcher sender) {
    Jukebox.Inst.PlaySFX(soundName, pitch);
  }

  public void StopSFX(Dispatcher sender) {
    Jukebox.Inst.StopSFX(soundName);
  }
  
  public void PlayMusic(Dispatcher sender) {
    Jukebox.Inst.PlayMusic(soundName, musicFadeTime);
  }

  public void PlaySFXLoop(Dispatcher sender) {
    Jukebox.Inst.PlaySFX(soundName, pitch, loopingVolume, true);
  }

  // Create / Destroy	

  void Start() {
    if (playSfxOnCreate) PlaySFX(null);
  }
  
  void OnApplicationQuit() {
    playSfxOnDestroy = false;
  }
  
  // Plays only when destroyed while active: OnDisable came in the same frame. The jukebox may
  // already be gone as a level unloads.
  void OnDestroy() {
    if (playSfxOnDestroy && disabledFrame == Time.frameCount && Jukebox.Inst != null) PlaySFX(null);
  }
  
  void OnEnable() {
    if (playSfxOnEnable) PlaySFX(null);
  }

  void OnDisable() {
    disabledFrame = Time.frameCount;
  }
}
