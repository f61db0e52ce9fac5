using UnityEngine;
using System.Collections;

public class GearbotFX : ReloadableMonoBehaviour {

  public Transform pointOfInterest = null;
  public bool lookAtCordy = true;
  public float walkAnimSpeedFactor = 1;

  public string preIdleAnimName = "preIdle";
  public string idleAnimName = "idle";
  public int idleFaceTrack = 0;
  public int talkingFaceTrack = 1;
  public int enemyKilledFaceTrack = 2;

  private Transform root = null;
  private Transform headJoint = null;
  private Transform armLJoint = null;
  private Transform armRJoint = null;

  bool startFinished = false;
  bool updating = false;
  bool stop = false;
  float lastWeakPointDestroyedTime = float.MinValue;
  bool talking = false;

  // Rig stuff
  Rig rig;
  ClipState idleAnim;
  ClipState preIdleAnim;
  ClipState leftAnim;
  ClipState rightAnim;
  ClipState hurrayAnim;

  Anim faceFlash;

  private Cordy mCordy;
  private float factor = 0;
  private bool armrotvalid = false;

  void Awake() {
  }
  
  void Start() {
  }
  
  public void Enable(Dispatcher d) {
  }

  public void Disable(Dispatcher d) {
  }

  IEnumerator Idle(float delay) {
    if (preIdleAnim != null) {
      rig.PlayAnim(preIdleAnim);
      if (idleAnim != null) {
        yield return new WaitForSeconds(preIdleAnim.length / walkAnimSpeedFactor);	
        rig.PlayAnimWithLoops(idleAnim);
      }
      yield return preIdleAnim;
    } else if (idleAnim != null) {
      rig.PlayAnimWithLoops(idleAnim);
    }
    
    yield return idleAnim;
  }

  void UpdateWith(float factor) {
  }
  
  void LateUpdate() {
  }

  void OnEnable()
  {
  }

}
