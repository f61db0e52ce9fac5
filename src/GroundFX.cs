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

  void Awake() {
  }

  void UpdateMatrix(Entry e) {
  }
}
