using UnityEngine;
using System.Collections;

public class GlobalEmitters : ReloadableMonoBehaviour {

  [System.Serializable]
  public class Emitter {
    public ParticleEmitter emitterPrefab = null;
    
    [System.NonSerialized] public ParticleEmitter emitter = null;
    [System.NonSerialized] public ParticleRenderer renderer = null;
    [System.NonSerialized] public ParticleAnimator animator = null;
    [System.NonSerialized] public Transform transform = null;
    [System.NonSerialized] public bool enabled = true;
  }
  
  public static GlobalEmitters Inst=null;

  public Emitter blockBreak = null;
  public Emitter blockBreakSmall = null;
  public Emitter blockUnBreak = null; 
  public Emitter blockUnBreakSmall = null;
  public Emitter zapBurst = null;
  public Emitter zapBurstBig = null;
  public Emitter land = null;
  public Emitter bigLand = null;
  public Emitter jump = null;
  public Emitter kaboom = null;
  public Emitter smashShockwave;
  public Emitter bubbles = null;
  public Emitter blockBreakLarge;
  public Emitter blockBreakHuge;
  public Emitter blockUnBreakLarge;
  public Emitter blockUnBreakHuge;
  public Emitter splash;
  public Emitter sparkBurstDark;
  public Emitter wetLand;
  public Emitter checkpoint;
  public Emitter gearGet;
  public Emitter bigGearGet;
  public Emitter spring;
  public Emitter bumper2;
  public Emitter bumperBlue;

  [System.NonSerialized] public Emitter[] emitters = null;

  // API

  public void EmitAt(Emitter emitter, Vector3 position) {
    emitter.transform.position = position;
    emitter.transform.rotation = Quaternion.identity;
    emitter.transform.localScale = Vector3.one;

    emitter.emitter.Emit(30);
  }
  
  public void EmitEx(Emitter emitter, Vector3 position, Vector3 upVector, Vector3 extraVelocity) {
    emitter.transform.localScale = Vector3.one;
    emitter.transform.localPosition = position;
  }

  public void ClearParticles(Emitter emitter) {
  }

  public void EmitGradually(Emitter emitter) {
  }

  // Create / Destroy

  void Awake() {
  }
  
  void OnDestroy() {
  }

  void InitializeEmitter(Emitter emitter, ParticleEmitter particleEmitter) {
  }

  void SetEnabled(Emitter emitter, bool enabled) {
  }

  public void Initialize() {
  }
  
  // Private Helpers.
  
  private IEnumerator EmitCoroutine(Emitter emitter, float time) {
    emitter.transform.localPosition = Vector3.zero;
    emitter.transform.localRotation = Quaternion.identity;
    emitter.transform.localScale = Vector3.one;
    yield return new WaitForSeconds(time + 8);
    if (!ArcadeConfig.Inst.emitManyDebris) {
      emitter.emitter.emit = false;
      emitter.emitter.ClearParticles();
    } else {
      emitter.emitter.maxEmission = 1000000;
      emitter.emitter.minEmission = 1000000;
      yield return new WaitForSeconds(200000);

      emitter.emitter.emit = false;
      float prev=99999;
      int count=0;
      while(emitter.emitter.particleCount>0) {
        yield return new WaitForSeconds(2f);
        
        // Fail safe in case multiple checkpoint messes things up.
        if (Mathf.Approximately(emitter.emitter.particleCount, prev))
          ++count;
        else
          prev=emitter.emitter.particleCount;

        if (count>3 || emitter.emitter.particleCount < 10) {
          emitter.emitter.emit = false;
          yield break;    
        }
      }
    }
  }
}
