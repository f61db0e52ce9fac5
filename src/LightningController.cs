using UnityEngine;
using System.Collections;

public class LightningController : ReloadableMonoBehaviour {

  public float coolDownTime;

  private Transform mRoot;
  private LightningFX[] mEffects;
  private Material mMat;

  public void DampAndDestroy() {
  }

  private IEnumerator DampAndDestroyCoroutine() {
    foreach (var fx in mEffects) {
      fx.damp = 15.0f;
    }

    transform.DetachChildren();
    
    float currCooldown = coolDownTime;
    while (currCooldown > 0) {
      currCooldown -= Time.deltaTime;
      mMat.color = new Color(mMat.color.r, mMat.color.g, mMat.color.b, currCooldown / coolDownTime);
      yield return null;
    }
    DestroyObject(gameObject);
  }

  public void Damp() {
  }

  public void Hide() {
  }

  public void Initialize() {
  }

  // Create / Destroy
  void Awake() {
  }
}
