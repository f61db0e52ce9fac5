using UnityEngine;
using System.Collections.Generic;

public class GroundFX : ReloadableMonoBehaviour {

  [System.Serializable]
  public class Entry {
    public int gridX;
    public int gridY;
    public Mesh sharedMesh;
    public bool extraDetailed;
    public Transform transform;
    [System.NonSerialized] public MeshRenderer meshRenderer;
    [System.NonSerialized] public MeshFilter meshFilter;
  }

  public bool leftClickEdit=false;
  public bool rightClickEdit=false;
  public bool editOnlyWhenSelected=false;
  

  public Material material;
  public float gridSize = 480;
  public float uFactor = 1.0f;
  public float vFactor = 1.0f;
  public float planeThickness = 20;
  public float zOffset = 0;
  public int subGridResolution = 12;

  public Object meshesAsset;
  public int meshesId;
  public List<Entry> entries = null;

  // Components

  [System.NonSerialized]
  private Transform root;

  // Create / Destroy

  // Gives each grid cell its own object under this one, drawing the cell's mesh with the
  // ground's material.
  void Awake() {
    root = transform;
    if (entries == null)
      return;
    foreach (Entry e in entries) {
      GameObject go = new GameObject("Ground " + e.gridX + "," + e.gridY);
      e.transform = go.transform;
      e.transform.parent = root;
      e.meshFilter = go.AddComponent<MeshFilter>();
      e.meshFilter.sharedMesh = e.sharedMesh;
      e.meshRenderer = go.AddComponent<MeshRenderer>();
      e.meshRenderer.sharedMaterial = material;
      UpdateMatrix(e);
    }
  }

  // Puts the cell at its place on the grid, gridSize apart along x and z, moved by zOffset.
  void UpdateMatrix(Entry e) {
    e.transform.localPosition = new Vector3(e.gridX * gridSize, 0, e.gridY * gridSize + zOffset);
    e.transform.localRotation = Quaternion.identity;
    e.transform.localScale = Vector3.one;
  }
}
