using UnityEngine;

public class FaceFrontOnSpawn : ReloadableMonoBehaviour {
  private Transform root;

  // Create / Destroy

  void Awake() {
  }

  void OnAfterWake(bool isFirstTime) {
  }
}
