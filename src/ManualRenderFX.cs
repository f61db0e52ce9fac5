using UnityEngine;

public class ManualRenderFX : ReloadableMonoBehaviour {

  private struct Instance {
    public Mesh mesh;
    public Matrix4x4 localToWorldMatrix;
    public Material sharedMaterial;
    public int layer;

    public void Render() {
    }
  }

  private Instance[] instances = null;

  // Create / Destroy

  void Start() {
  }

  void Update() {
  }

  public void RenderAll() {
  }
}
