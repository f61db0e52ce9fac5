/*
 * Stores the world rotation on each enable or LockRotation call and reapplies it after every
 * update while locked, so parent motion can't turn the object.
 */
using UnityEngine;

public class LockWorldRotationFX : ReloadableMonoBehaviour {
  private Transform root;
  private Quaternion mRotation;
  private bool mLocked;

  void OnEnable() {
    root = transform;
    LockRotation(null);
  }

  void LateUpdate() {
    if (mLocked) {
      root.rotation = mRotation;
    }
  }

  public void LockRotation(Dispatcher sender) {
    mRotation = root.rotation;
    mLocked = true;
  }

  public void UnlockRotation(Dispatcher sender) {
    mLocked = false;
  }
}
