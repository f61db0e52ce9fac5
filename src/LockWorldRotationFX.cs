using UnityEngine;

public class LockWorldRotationFX : ReloadableMonoBehaviour {
  private Transform root;

  void OnEnable() {
  }

  void LateUpdate() {
  }

  public void LockRotation(Dispatcher sender) {
  }

  public void UnlockRotation(Dispatcher sender) {
  }
}
