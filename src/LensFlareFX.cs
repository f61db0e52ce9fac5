/*
 * Records its LensFlare's brightness in Awake as the base that FlareMgr multiplies. It registers
 * with FlareMgr in Start and unregisters on destroy, in both cases only when a manager exists.
 */
using UnityEngine;

[RequireComponent(typeof(LensFlare))]
public class LensFlareFX : ReloadableMonoBehaviour {

  [System.NonSerialized] public LensFlare mFlare = null;
  [System.NonSerialized] public float mBrightness = 0f;

  // Create/Destroy

  void Awake() {
    mFlare = GetComponent<LensFlare>();
    mBrightness = mFlare.brightness;
  }

  void Start() {
    if (FlareMgr.Inst != null)
      FlareMgr.Inst.RegisterFlare(this);
  }

  void OnDestroy() {
    if (FlareMgr.Inst != null)
      FlareMgr.Inst.UnregisterFlare(this);
  }
}
