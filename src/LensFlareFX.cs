using UnityEngine;

[RequireComponent(typeof(LensFlare))]
public class LensFlareFX : ReloadableMonoBehaviour {

  [System.NonSerialized] public LensFlare mFlare = null;
  [System.NonSerialized] public float mBrightness = 0f;

  // Create/Destroy

  void Awake() {
  }

  void Start() {
  }

  void OnDestroy() {
  }
}
