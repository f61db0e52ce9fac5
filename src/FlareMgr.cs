using UnityEngine;
using System.Collections.Generic;

public class FlareMgr : ReloadableMonoBehaviour {
  public static FlareMgr Inst = null;

  private List<LensFlareFX> mFlares;
  private List<CoronaFX> mCoronas;
  private int mDisableRefCount;

  public void RegisterFlare(LensFlareFX flare) {
  }

  public void UnregisterFlare(LensFlareFX flare) {
  }

  public void RegisterFlare(CoronaFX corona) {
  }

  public void UnregisterFlare(CoronaFX corona) {
  }

  public void SetBrightness(float brightnessMultiplier) {
  }

  public void FadeToBrightness(float brightnessMultiplier, float fadeSeconds) {
  }

  public void Enable(bool enable, float fadeSeconds = 0f) {
  }

  // Create/Destroy
  void Awake() {
  }
  
  void OnDestroy() {
  }

  List<LensFlareFX> FindLensFlares() {
    // Depending on if this method was called from Awake() or Start()
    // either the FlareMgr's pool or the scene's instance pool will be used
    // (whichever is valid). This is done such that to alleviate the problem
    // of not knowing whether Start() or the Awake() of a dependent script is
    // called first.
    var allFlaresInPool = new List<LensFlareFX>();

    foreach (var flare in mFlares) {
      allFlaresInPool.Add(flare);
    }

    if (allFlaresInPool.Count == 0) {
      var allFlaresInScene = FindObjectsOfType(typeof(LensFlareFX)) as LensFlareFX[];
      allFlaresInPool.AddRange(allFlaresInScene);
    }

    return allFlaresInPool;
  }

  void EnableCoronas(bool flag) {
  }

  System.Collections.IEnumerator FadeFlare(
      LensFlareFX flare, float currBrightness, float endBrightness, float duration) {
    float elapsed = 0;
    while (elapsed < duration) {
      yield return null;
      elapsed += Time.deltaTime;
      float newBrightness = currBrightness + (endBrightness - currBrightness) * (elapsed / duration);
      flare.mFlare.brightness = newBrightness;

      // Abort if the flare has been destroyed.
      if (flare.Equals(null) || flare == null) yield break;
    }
  }
}
