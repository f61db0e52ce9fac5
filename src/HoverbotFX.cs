/*
 * Drives a hoverbot from region enter and exit calls. The first enter plays its activation clip,
 * turns its particle emitters on and shows a cylinder shortly after; the last exit turns them off.
 * While active, and once the activation clip is done, Update picks a clip from the body's sideways
 * velocity.
 */
using UnityEngine;

public class HoverbotFX : ReloadableMonoBehaviour {

  private Transform root = null;
  private Rigidbody mBody = null;
  private Rig mRig;
  private ClipState activateAnim;
  private ClipState idleAnim;
  private ClipState leftAnim;
  private ClipState rightAnim;
  private Anim faceFlash;
  private Transform cylinder;
  private ParticleEmitter[] particles;
  private float cylinderOnDelay = 0.1f;
  private int activateCount = 0;
  private float animDelay = 0;
  private float lightMass, heavyMass;
  private int curAnim = 0;

  // Create/Destroy
  void Awake()
  {
    root = transform;
    mBody = GetComponent<Rigidbody>();
    mRig = GetComponentInChildren<Rig>();
    cylinder = root.Find("cylinder");
    particles = GetComponentsInChildren<ParticleEmitter>();
  }

  void Start() {
    AnimationPlayer player = mRig.GetComponent<AnimationPlayer>();
    activateAnim = player["activate"];
    idleAnim = player["idle"];
    leftAnim = player["left"];
    rightAnim = player["right"];
    // Starts in the inactive look, with emitters off and the cylinder hidden.
    OnDeactivate();
  }
  
  // Once the activation has played, it leans the way it moves: left, right, or idles.
  void Update() {
    if (activateCount == 0) {
      return;
    }
    if (animDelay > 0) {
      animDelay -= Time.deltaTime;
      return;
    }
    float vx = mBody != null ? mBody.velocity.x : 0;
    // Positive x velocity gives 2 (right), negative gives 1 (left) and zero gives 0 (idle); with
    // no rigidbody it idles.
    int next = vx > 0 ? 2 : vx < 0 ? 1 : 0;
    if (next != curAnim) {
      curAnim = next;
      mRig.StartAnimation(next == 1 ? leftAnim : next == 2 ? rightAnim : idleAnim);
    }
  }

  // Regions may overlap: it is active while the player is in any of them.
  public void OnEnterRegion(Dispatcher sender) {
    if (activateCount++ == 0) {
      OnActivate();
    }
  }
  
  public void OnExitRegion(Dispatcher sender) {
    // An extra exit can't drive the count below zero.
    if (activateCount > 0 && --activateCount == 0) {
      OnDeactivate();
    }
  }

  private void OnActivate() {
    // -1 matches no pick, so the first Update after the delay always starts a clip.
    curAnim = -1;
    animDelay = 0;
    if (activateAnim != null) {
      mRig.StartAnimation(activateAnim);
      animDelay = activateAnim.length;
    }
    foreach (ParticleEmitter p in particles) {
      p.emit = true;
    }
    StartCoroutine(CylinderOn());
  }

  System.Collections.IEnumerator CylinderOn() {
    yield return new WaitForSeconds(cylinderOnDelay);
    // Rechecked after the delay, so an exit in the meantime keeps the cylinder hidden.
    if (activateCount > 0 && cylinder != null) {
      cylinder.gameObject.SetActive(true);
    }
  }

  void OnDeactivate()
  {
    foreach (ParticleEmitter p in particles) {
      p.emit = false;
    }
    if (cylinder != null) {
      cylinder.gameObject.SetActive(false);
    }
  }
}
