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
  }

  public void StopSFX(Dispatcher sender) {
  }
  
  public void PlayMusic(Dispatcher sender) {
  }

  public void PlaySFXLoop(Dispatcher sender) {
  }

  // Create / Destroy	

  void Start() {
  }
  
  void OnApplicationQuit() {
  }
  
  void OnDestroy() {
  }
  
  void OnEnable() {
  }

  void OnDisable() {
  }
}
