using UnityEngine;

public class ManualRenderFX : ReloadableMonoBehaviour {

  private struct Instance {
    public Mesh mesh;
    public Matrix4x4 localToWorldMatrix;
    public Material sharedMaterial;
    public int layer;

    public void Render() {
      Graphics.DrawMesh(mesh, localToWorldMatrix, sharedMaterial, layer);
    }
  }

  private Instance[] instances = null;

  // Create / Destroy

  // Takes over the drawing of the meshes under this object: their renderers go off and each
  // mesh is drawn as it stood, with its material and layer.
  void Start() {
    MeshRenderer[] renderers = GetComponentsInChildren<MeshRenderer>();
    instances = new Instance[renderers.Length];
    for (int i = 0; i < renderers.Length; ++i) {
      instances[i].mesh = renderers[i].GetComponent<MeshFilter>().sharedMesh;
      instances[i].localToWorldMatrix = renderers[i].transform.localToWorldMatrix;
      instances[i].sharedMaterial = renderers[i].sharedMaterial;
      instances[i].layer = renderers[i].gameObject.layer;
      renderers[i].enabled = false;
    }
  }

  void Update() {
    RenderAll();
  }

  public void RenderAll() {
    foreach (Instance instance in instances) {
      instance.Render();
    }
  }
}
