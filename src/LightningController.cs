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

  // The bolts under this object, and this lightning's own copy of the material they share, handed
  // to them to draw with, which fades as it goes.
  public void Initialize() {
    mEffects = GetComponentsInChildren<LightningFX>();
    mMat = mEffects.Length > 0 ? new Material(mEffects[0].lightningMaterial) : null;
    foreach (var fx in mEffects) {
      fx.lightningMaterial = mMat;
    }
  }

  // Create / Destroy
  void Awake() {
    mRoot = transform;
    Initialize();
  }
}
