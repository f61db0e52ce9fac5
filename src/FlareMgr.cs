using UnityEngine;
using System.Collections.Generic;

public class FlareMgr : ReloadableMonoBehaviour {
  public static FlareMgr Inst = null;

  private List<LensFlareFX> mFlares;
  private List<CoronaFX> mCoronas;
  private int mDisableRefCount;

  public void RegisterFlare(LensFlareFX flare) {
    mFlares.Add(flare);
  }

  public void UnregisterFlare(LensFlareFX flare) {
    mFlares.Remove(flare);
  }

  public void RegisterFlare(CoronaFX corona) {
    mCoronas.Add(corona);
  }

  public void UnregisterFlare(CoronaFX corona) {
    mCoronas.Remove(corona);
  }

  // Each flare at its own brightness times the multiplier.
  public void SetBrightness(float brightnessMultiplier) {
    StopAllCoroutines();
    foreach (var flare in FindLensFlares()) {
      flare.mFlare.brightness = flare.mBrightness * brightnessMultiplier;
    }
  }

  public void FadeToBrightness(float brightnessMultiplier, float fadeSeconds) {
    StopAllCoroutines();
    foreach (var flare in FindLensFlares()) {
      StartCoroutine(FadeFlare(flare, flare.mFlare.brightness, flare.mBrightness * brightnessMultiplier, fadeSeconds));
    }
  }

  // Disabling is counted: the flares and coronas come back once every disable is enabled again.
  public void Enable(bool enable, float fadeSeconds = 0f) {
    mDisableRefCount = enable ? Mathf.Max(0, mDisableRefCount - 1) : mDisableRefCount + 1;
    float brightness = mDisableRefCount == 0 ? 1f : 0f;
    if (fadeSeconds > 0f)
      FadeToBrightness(brightness, fadeSeconds);
    else
      SetBrightness(brightness);
    EnableCoronas(mDisableRefCount == 0);
  }

  // Create/Destroy
  void Awake() {
    Inst = this;
    mFlares = new List<LensFlareFX>();
    mCoronas = new List<CoronaFX>();
  }
  
  void OnDestroy() {
    if (Inst == this)
      Inst = null;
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
    foreach (var corona in mCoronas) {
      corona.Enable(flag);
    }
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
