/*
 * Builds two tube meshes, inner and outer, around a B-spline read from the object's name, and lets
 * the inner one glow by alpha. Start builds them unless the tube is already baked, then sets the
 * glow to 0; a baked tube reuses the Inner and Outer children that Awake found. OnDestroy frees
 * the meshes and the inner material copy.
 */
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

    // A baked tube already holds its Inner and Outer layers.
    void Awake() {
        innerRoot = transform.Find("Inner");
        outerRoot = transform.Find("Outer");
    }

    // The inner layer glows by u: its material's alpha, 0 out, 1 fully lit.
    public void SetGlowRatio(float u) {
        if (mInnerInst != null) {
            mInnerInst.color = new Color(mInnerInst.color.r, mInnerInst.color.g, mInnerInst.color.b, u);
        }
    }

    void Start() {
        CreateMeshes(true);
        SetGlowRatio(0);
    }

    // The inner and outer layers: tubes of innerRadius and outerRadius around the curve this
    // object's name holds (points as a zap rig's names give them), resolutionAlong spans of rings of
    // resolutionAround vertices; the inner one in its own copy of innerMaterial when duplicateMaterial.
    void CreateMeshes(bool duplicateMaterial) {
        // The copy keeps glow changes off the shared innerMaterial.
        mInnerInst = duplicateMaterial ? new Material(innerMaterial) : innerMaterial;
        if (!baked) {
            Vector4[] points = new ParametricParser().ParsePoints(name);
            // Fewer than two points leave the path null and both meshes empty.
            ZapFX.Path path = points.Length > 1 ? new ZapFX.Path(ICurve.CurveMode.BSpline, points) : null;
            innerMesh = new Mesh();
            outerMesh = new Mesh();
            innerRoot = new GameObject("Inner", typeof(MeshFilter), typeof(MeshRenderer)).transform;
            outerRoot = new GameObject("Outer", typeof(MeshFilter), typeof(MeshRenderer)).transform;
            foreach (Transform layer in new[] { innerRoot, outerRoot }) {
                Mesh mesh = layer == innerRoot ? innerMesh : outerMesh;
                float radius = layer == innerRoot ? innerRadius : outerRadius;
                // There is at least one span and at least three vertices round; with along 4 and
                // around 8, each mesh has 40 vertices and 192 triangle indices.
                int along = Mathf.Max(resolutionAlong, 1), around = Mathf.Max(resolutionAround, 3);
                Vector3[] vertices = new Vector3[path == null ? 0 : (along + 1) * around];
                int[] triangles = new int[path == null ? 0 : along * around * 6];
                for (int k = 0; k < vertices.Length; k++) {
                    // Vertex k sits on ring i, at position j round that ring.
                    int i = k / around, j = k % around;
                    Vector3 pos, ahead, behind, deriv;
                    path.GetPositionAndDerivAt(i / (float)along, out pos, out deriv);
                    path.GetPositionAndDerivAt((i + 1) / (float)along, out ahead, out deriv);
                    // At the ends, one neighbour's parameter falls outside 0..1 and the path
                    // clamps it, so the ring faces along a one-sided difference.
                    path.GetPositionAndDerivAt((i - 1) / (float)along, out behind, out deriv);
                    float a = j * 2 * Mathf.PI / around;
                    vertices[k] = pos + Quaternion.LookRotation(ahead - behind) * new Vector3(Mathf.Cos(a), Mathf.Sin(a), 0) * radius;
                    if (i < along) {
                        // n is the next vertex round the same ring, wrapping to 0 after the last
                        // one; the quad joining this ring to the next becomes two triangles,
                        // written at k * 6.
                        int n = i * around + (j + 1) % around;
                        new[] { k, k + around, n, n, k + around, n + around }.CopyTo(triangles, k * 6);
                    }
                }
                mesh.vertices = vertices;
                mesh.triangles = triangles;
                layer.parent = transform;
                layer.GetComponent<MeshFilter>().sharedMesh = mesh;
            }
            baked = true;
        }
        innerRoot.GetComponent<Renderer>().sharedMaterial = mInnerInst;
        outerRoot.GetComponent<Renderer>().sharedMaterial = outerMaterial;
    }

    void OnDestroy() {
        // Only the copy made here is destroyed; a shared innerMaterial is left alone.
        if (mInnerInst != innerMaterial) {
            Destroy(mInnerInst);
        }
        Destroy(innerMesh);
        Destroy(outerMesh);
    }
}
