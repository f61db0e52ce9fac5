/*
 * Sets the object's world rotation to identity when it wakes, so it starts aligned with the world
 * axes.
 */
using UnityEngine;

public class FaceFrontOnSpawn : ReloadableMonoBehaviour {
  private Transform root;

  // Create / Destroy

  void Awake() {
    root = transform;
    OnAfterWake(true);
  }

  void OnAfterWake(bool isFirstTime) {
    root.rotation = Quaternion.identity;
  }
}
