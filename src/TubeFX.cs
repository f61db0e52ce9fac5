using UnityEngine;

public class TubeFX : ReloadableMonoBehaviour {
    public int resolutionAlong;
    public int resolutionAround;
    public float outerRadius;
    public float innerRadius;
    public Material innerMaterial;
    public Material outerMaterial;
    [HideInInspector]
    public bool baked;

    Material mInnerInst;
    Mesh innerMesh;
    Mesh outerMesh;
    Transform innerRoot;
    Transform outerRoot;

    void Awake() {
    }

    public void SetGlowRatio(float u) {
    }

    void Start() {
    }

    void CreateMeshes(bool duplicateMaterial) {
    }

    void OnDestroy() {
    }
}
