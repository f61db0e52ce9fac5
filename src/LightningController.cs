using UnityEngine;
using System.Collections;

public class LightningController : ReloadableMonoBehaviour {

  public float coolDownTime;

  private Transform mRoot;
  private LightningFX[] mEffects;
  private Material mMat;

  public void DampAndDestroy() {
    StartCoroutine(DampAndDestroyCoroutine());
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
    foreach (var fx in mEffects) {
      fx.damp = 15.0f;
    }
  }

  public void Hide() {
    foreach (var fx in mEffects) {
      fx.gameObject.SetActive(false);
    }
  }

  // The bolts under this object, and the material they share, which fades as it goes.
  public void Initialize() {
    mEffects = GetComponentsInChildren<LightningFX>();
    mMat = mEffects.Length > 0 ? mEffects[0].lightningMaterial : null;
  }

  // Create / Destroy
  void Awake() {
    mRoot = transform;
    Initialize();
  }
}
