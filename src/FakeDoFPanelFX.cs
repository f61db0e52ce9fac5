using UnityEngine;

public class FakeDoFPanelFX : ReloadableMonoBehaviour {
  public Shader shader;
  public Camera dofCam;
  public int textureSize = 64;
  public int textureDepth = 16;

  public static FakeDoFPanelFX Inst = null;

  private Material mMaterial;
  private MeshRenderer mRenderer;

  // Create / Destroy

  void Start() {
  }

  void OnEnable() {
  }
  
  void OnDisable() {
  }

  // Main
  void InitializeMesh() {
  }
}
