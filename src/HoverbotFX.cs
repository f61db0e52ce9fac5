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
  }

  void Start() {
  }
  
  void Update() {
  }

  public void OnEnterRegion(Dispatcher sender) {
  }
  
  public void OnExitRegion(Dispatcher sender) {
  }

  private void OnActivate() {
  }

  void OnDeactivate()
  {
  }
}
