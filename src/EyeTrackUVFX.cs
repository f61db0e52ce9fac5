/*
 * Moves the eye material's texture offset toward a target, and blinks by hiding the renderer for
 * 0.25 s at random intervals of 1 to 5 s.
 */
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
    root = transform.root;
    mRenderer = GetComponent<Renderer>();
    // Renderer.material gives this object its own copy of the material, which OnDestroy destroys.
    material = mRenderer.material;
    blinkTimerMax = Random.Range(1f, 5f);
  }
  
  void OnDestroy() {
    if (material != null)
      Destroy(material);
  }

  // The eyes' texture slides toward the target, the farther off the more, up to maxDist; every few
  // seconds they close for a blink.
  void Update() {  
    if (target != null) {
      // The direction is taken in the root's local axes and scaled so that maxDist or more gives
      // length 1: a target 5 units off along x with maxDist 10 gives x 0.5.
      Vector3 look = Vector3.ClampMagnitude(root.InverseTransformDirection(target.position - transform.position) / maxDist, 1f);
      // lessX halves the sideways slide; the vertical slide is capped at maxYLookDir.
      material.mainTextureOffset = new Vector2(lessX ? look.x * 0.5f : look.x, Mathf.Clamp(look.y, -maxYLookDir, maxYLookDir));
    }

    if (!blinking) {
      blinkTimer += Time.deltaTime;
      if (blinkTimer >= blinkTimerMax) {
        blinking = true;
        blinkingTimer = blinkingTimerMax;
        blinkTimer = 0;
        blinkTimerMax = Random.Range(1f, 5f);
      }
    } else {
      blinkingTimer -= Time.deltaTime;
      if (blinkingTimer <= 0)
        blinking = false;
    }
    mRenderer.enabled = !blinking;
  }
}
