/*
 * Keeps one shared particle emitter for each named effect. Awake sets the static Inst and copies
 * each configured prefab under this object, with continuous emission off. Callers then move that
 * single copy and burst it with EmitAt, or they turn on continuous emission with EmitGradually,
 * which stops it after a delay.
 */
using UnityEngine;
using System.Collections;

public class GlobalEmitters : ReloadableMonoBehaviour {

  [System.Serializable]
  public class Emitter {
    public ParticleEmitter emitterPrefab = null;
    
    /// <summary>
    /// Filled by InitializeEmitter; it stays null when the prefab is missing.
    /// </summary>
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

  /// <summary>
  /// The named emitters in a fixed order, built by Initialize; entries may be null.
  /// </summary>
  [System.NonSerialized] public Emitter[] emitters = null;

  // API

  public void EmitAt(Emitter emitter, Vector3 position) {
    // Rotation and scale are reset too, so an earlier EmitEx placement doesn't carry over.
    emitter.transform.position = position;
    emitter.transform.rotation = Quaternion.identity;
    emitter.transform.localScale = Vector3.one;

    // A burst of 30 particles at once.
    emitter.emitter.Emit(30);
  }
  
  public void EmitEx(Emitter emitter, Vector3 position, Vector3 upVector, Vector3 extraVelocity) {
    emitter.transform.localScale = Vector3.one;
    // Sets localPosition, so the position is relative to this object, unlike the world position
    // that EmitAt sets.
    emitter.transform.localPosition = position;
  }

  public void ClearParticles(Emitter emitter) {
    emitter.emitter.ClearParticles();
  }

  // Emits continuously at the emitter's place, then stops after a while.
  public void EmitGradually(Emitter emitter) {
    emitter.emitter.emit = true;
    StartCoroutine(EmitCoroutine(emitter, 0));
  }

  // Create / Destroy

  void Awake() {
    Inst = this;
    Initialize();
  }
  
  void OnDestroy() {
    if (Inst == this)
      Inst = null;
  }

  // Puts a copy of the emitter's prefab under this object, not emitting until asked.
  void InitializeEmitter(Emitter emitter, ParticleEmitter particleEmitter) {
    // The copy is parented to this object, so it moves with this object and the prefab itself is
    // left as it was.
    ParticleEmitter copy = (ParticleEmitter)Instantiate(particleEmitter);
    copy.transform.parent = transform;
    copy.emit = false;
    emitter.emitter = copy;
    emitter.renderer = copy.GetComponent<ParticleRenderer>();
    emitter.animator = copy.GetComponent<ParticleAnimator>();
    emitter.transform = copy.transform;
  }

  void SetEnabled(Emitter emitter, bool enabled) {
    emitter.enabled = enabled;
    emitter.emitter.enabled = enabled;
    if (emitter.renderer != null)
      emitter.renderer.enabled = enabled;
  }

  public void Initialize() {
    emitters = new Emitter[] { blockBreak, blockBreakSmall, blockUnBreak, blockUnBreakSmall, zapBurst, zapBurstBig,
      land, bigLand, jump, kaboom, smashShockwave, bubbles, blockBreakLarge, blockBreakHuge, blockUnBreakLarge,
      blockUnBreakHuge, splash, sparkBurstDark, wetLand, checkpoint, gearGet, bigGearGet, spring, bumper2, bumperBlue };
    foreach (Emitter emitter in emitters) {
      // Fields left empty, or without a prefab, are skipped and keep null emitter references.
      if (emitter != null && emitter.emitterPrefab != null) {
        InitializeEmitter(emitter, emitter.emitterPrefab);
        SetEnabled(emitter, true);
      }
    }
  }
  
  // Private Helpers.
  
  private IEnumerator EmitCoroutine(Emitter emitter, float time) {
    // Back at this object's origin.
    emitter.transform.localPosition = Vector3.zero;
    emitter.transform.localRotation = Quaternion.identity;
    emitter.transform.localScale = Vector3.one;
    // With time 0, as EmitGradually passes it, emission runs for 8 s.
    yield return new WaitForSeconds(time + 8);
    // Normal case: stop emitting and clear all particles at once.
    if (!ArcadeConfig.Inst.emitManyDebris) {
      emitter.emitter.emit = false;
      emitter.emitter.ClearParticles();
    } else {
      // Debris mode: emission is maxed out and held for 200000 s before it stops.
      emitter.emitter.maxEmission = 1000000;
      emitter.emitter.minEmission = 1000000;
      yield return new WaitForSeconds(200000);

      emitter.emitter.emit = false;
      float prev=99999;
      int count=0;
      // Polled every 2 s: it ends once fewer than 10 particles remain, or once the count has
      // matched the previous reading more than three times.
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
