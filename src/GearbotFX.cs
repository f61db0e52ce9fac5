/*
 * Drives a gearbot's rig. Start looks up its pre-idle and idle clips by name and starts the idle
 * coroutine, and each later enable starts it again. After Start, every LateUpdate turns the
 * gearbot on the ground plane toward a point of interest or the player, with a blend factor that
 * climbs while enabled and falls while disabled.
 */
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
    root = transform;
    rig = GetComponentInChildren<Rig>();
  }
  
  // Takes its clips from the rig's player by name, then idles (after the pre-idle, if it has one).
  void Start() {
    AnimationPlayer player = rig.GetComponent<AnimationPlayer>();
    preIdleAnim = player[preIdleAnimName];
    idleAnim = player[idleAnimName];
    mCordy = Cordy.Inst;
    updating = true;
    startFinished = true;
    StartCoroutine(Idle(0));
  }
  
  public void Enable(Dispatcher d) {
    stop = false;
  }

  public void Disable(Dispatcher d) {
    stop = true;
  }

  IEnumerator Idle(float delay) {
    if (preIdleAnim != null) {
      rig.PlayAnim(preIdleAnim);
      if (idleAnim != null) {
        // The pre-idle time is shortened by walkAnimSpeedFactor: a 2 s clip with factor 2 waits 1
        // s before the idle loop starts.
        yield return new WaitForSeconds(preIdleAnim.length / walkAnimSpeedFactor);	
        rig.PlayAnimWithLoops(idleAnim);
      }
      yield return preIdleAnim;
    } else if (idleAnim != null) {
      rig.PlayAnimWithLoops(idleAnim);
    }
    
    yield return idleAnim;
  }

  // Turns toward the point of interest, else the player when it looks at the player, by the factor.
  void UpdateWith(float factor) {
    // pointOfInterest comes first; the player is used only when lookAtCordy is set and a player
    // exists; otherwise there is no turn.
    Transform target = pointOfInterest != null ? pointOfInterest : lookAtCordy && mCordy != null ? mCordy.transform : null;
    if (target == null) {
      return;
    }
    Vector3 d = target.position - root.position;
    // Flattened so that it only turns about the vertical axis.
    d.y = 0;
    // LookRotation needs a non-zero direction, so standing exactly above or below the target skips
    // the turn.
    if (d != Vector3.zero) {
      root.rotation = Quaternion.Slerp(root.rotation, Quaternion.LookRotation(d), factor);
    }
  }
  
  // Eases the look in while enabled and out while stopped.
  void LateUpdate() {
    if (!updating) {
      return;
    }
    // Moves by one unit per second, so a full turn-in takes 1 s; at 0, Slerp leaves the rotation
    // as it is.
    factor = Mathf.Clamp01(factor + (stop ? -Time.deltaTime : Time.deltaTime));
    UpdateWith(factor);
  }

  void OnEnable()
  {
    // Before Start has run, Start itself begins the idle.
    if (startFinished) {
      StartCoroutine(Idle(0));
    }
  }

}
