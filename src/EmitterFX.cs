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

  // Awake / Start / OnDestroy
  
  void Awake() {
  }
  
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
  
  // Emit
  public void Emit(Dispatcher sender) {
  }
}
