/*
 * Draws a unit quad with its own material, whose texture is a small render target that dofCam
 * draws into. dofCam is switched on and off along with this component, and Start makes the static
 * Inst point at the panel that started last.
 */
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
    Inst = this;
    mMaterial = new Material(shader);
    InitializeMesh();
  }

  // The depth-of-field camera renders only while the panel is on.
  void OnEnable() {
    if (dofCam != null)
      dofCam.enabled = true;
  }
  
  void OnDisable() {
    if (dofCam != null)
      dofCam.enabled = false;
  }

  // Main
  // A unit quad showing what dofCam renders into a small texture.
  void InitializeMesh() {
    Mesh mesh = new Mesh();
    mesh.vertices = new Vector3[] { new Vector3(-0.5f, -0.5f, 0), new Vector3(0.5f, -0.5f, 0), new Vector3(-0.5f, 0.5f, 0), new Vector3(0.5f, 0.5f, 0) };
    mesh.uv = new Vector2[] { new Vector2(0, 0), new Vector2(1, 0), new Vector2(0, 1), new Vector2(1, 1) };
    // Two triangles, 0-2-1 and 2-3-1, cover the quad.
    mesh.triangles = new int[] { 0, 2, 1, 2, 3, 1 };
    (GetComponent<MeshFilter>() ?? gameObject.AddComponent<MeshFilter>()).sharedMesh = mesh;
    mRenderer = GetComponent<MeshRenderer>() ?? gameObject.AddComponent<MeshRenderer>();
    mRenderer.sharedMaterial = mMaterial;
    // A square texture textureSize pixels wide with textureDepth depth-buffer bits, 64 and 16 by
    // default.
    RenderTexture texture = new RenderTexture(textureSize, textureSize, textureDepth);
    if (dofCam != null)
      dofCam.targetTexture = texture;
    mMaterial.mainTexture = texture;
  }
}
