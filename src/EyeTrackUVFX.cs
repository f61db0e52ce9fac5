using UnityEngine;

public class EyeTrackUVFX : ReloadableMonoBehaviour {

  public Transform target = null;
  public float maxDist = 10.0f;
  public float maxYLookDir = 0.5f;
  public bool lessX=false;
  
  private const float blinkingTimerMax = 0.25f;
  private Transform root = null;
  private Renderer mRenderer = null;
  private Material material = null;
  private float blinkTimer = 0;
  private float blinkTimerMax = 0;
  private float blinkingTimer = blinkingTimerMax;
  private bool blinking = false;
  private bool blinkDir = true;

  // Create / Destroy
  
  void Start() {
  }
  
  void OnDestroy() {
  }

  void Update() {  
  }
}
