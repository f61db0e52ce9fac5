/*
 * Holds lite-mode values for the skybox, fog, far clip plane, decorations and shader LOD; it has
 * no behaviour of its own, and the fog distances default to -1.
 */
using UnityEngine;

public class LiteModeSettings : ReloadableMonoBehaviour {
  public bool hideSkybox = false;
  public bool overrideFog = false;
  public bool allowFogIfNotOverriden = false;
  public float fogStartDist = -1.0f;
  public float fogEndDist = -1.0f;
  public bool setClipPlane = false;
  public float farClipPlane = 20.0f;
  public bool hideDecorations = false;
  public int liteShaderLOD = 800;
}
