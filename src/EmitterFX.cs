using UnityEngine;

[System.Serializable]
public class EmitterId {
  [HideInInspector]
  public int globalEmitterIndex = 0;
  [HideInInspector]
  public ParticleEmitter emitterPrefab = null;
  [HideInInspector]
  public Transform otherPrefab = null;
}

public class EmitterFX : ReloadableMonoBehaviour {
  public EmitterId[] emitterPrefabs = null;
  public bool oriented=false;
  public bool parented=false;
  public string sndId = "";
  public float sndPitch = 1.0f;
  public int disabledFrame = 0;
  public bool emitOnEnable = false;
  public bool emitOnCreate = false;
  public bool emitOnDestroy = false;

  private Transform root = null;
  private bool mQuitting = false;

  // Awake / Start / OnDestroy
  
  void Awake() {
    root = transform;
  }
  
  void Start() {
    if (emitOnCreate)
      Emit(null);
  }
  
  void OnApplicationQuit() {
    mQuitting = true;
  }
  
  void OnDestroy() {
    if (emitOnDestroy && !mQuitting)
      Emit(null);
  }
  
  void OnEnable() {
    // Not again when it was switched off and on within one frame.
    if (emitOnEnable && disabledFrame != Time.frameCount)
      Emit(null);
  }

  void OnDisable() {
    disabledFrame = Time.frameCount;
  }
  
  // Emit
  // Puts a copy of each prefab at the object (turned with it when oriented, under it when
  // parented), bursts the emitters and plays the sound.
  public void Emit(Dispatcher sender) {
    foreach (EmitterId id in emitterPrefabs) {
      Object prefab = id.emitterPrefab != null ? (Object)id.emitterPrefab : id.otherPrefab;
      if (prefab == null)
        continue;
      Quaternion rotation = oriented ? root.rotation : ((Component)prefab).transform.rotation;
      Component copy = (Component)Instantiate(prefab, root.position, rotation);
      if (parented)
        copy.transform.parent = root;
      ParticleEmitter emitter = copy as ParticleEmitter;
      if (emitter != null)
        emitter.Emit();
    }
    if (sndId != "" && Jukebox.Inst != null)
      Jukebox.Inst.PlaySFX(sndId, sndPitch);
  }
}
