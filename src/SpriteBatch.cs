/*
 * Draws every sprite below its object as quads in one mesh. Awake sets up the filter, the
 * renderer, a material on the atlas's sheet and the meshes. Start, SetCanvasSize and Reinitialize
 * gather the sprites and text fields, ready the atlas's symbols and the anim, then force a
 * rebuild. After that, Update rebuilds only when autoUpdate is on and a sprite is marked dirty.
 * With double buffering, consecutive rebuilds fill alternate meshes.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

public class SpriteBatch : ReloadableMonoBehaviour
{
	/// <summary>
	/// The number of meshes that take turns, unless doNotUseDoubleBuffer is set.
	/// </summary>
	const int MAX_MESH = 2;
    public Shader shader;
    public bool shaderIsWorldSpace = false;
    /// <summary>
    /// Copied to the material in Awake. Later changes are not applied.
    /// </summary>
    public int renderQueue = 5000;
    public bool autoUpdate = true;
    public bool isActive = false;
    public float canvasWidth = 0f;
    public float canvasHeight = 0f;
    
    [HideInInspector]
    public float alpha = 1f;

    public bool doOffscreenChecks = true;    
    public bool doNotUseDoubleBuffer = false;
    
    public float updateThresholdDist = 0.1f * 0.1f; // 0.1px distance snapping
    public float updateThresholdAngle = 1f; // angle snapping, ehhh if visible.. might need tighter snapping
    public float updateThresholdScale = 0.005f * 0.005f; // 0.5% scale snapping

    internal Atlas mAtlas;
    Sprite[] mSprites;
    TextField[] mTextFields;
    int mMaxMesh = 1;
    Mesh[] mMesh;
    int mCurrentMesh = 0;

    // Rendering components
    MeshRenderer mRenderer;
    Transform mRoot = null;

    /// <summary>
    /// Keyed by GameObject name. With duplicate names the last one wins.
    /// </summary>
    Dictionary<string, Sprite> mSpriteDict = new Dictionary<string, Sprite>();
    Dictionary<string, TextField> mFieldDict = new Dictionary<string, TextField>();
    Anim mAnim = null;
    
    internal Material mMaterial;
    MeshFilter mFilter;

    public void Activate(bool flag, bool store=false) {
    }

    public void SetCanvasSize(int w, int h)
    {
        canvasWidth = w;
        canvasHeight = h;

        // Re-gathers everything. TextField.Initialize copies the canvas size during this step.
        InitializeSprites();
    }

    public void Reinitialize()
    {
        InitializeSprites();
    }

    public void MarkDirty(bool includingInvisible = true) {
    }

    void Awake()
	{
        // initialize our mesh
        InitializeMeshComponents();
    }

    void Start() {
        InitializeSprites();
    }

    void OnDestroy() {
    }

    void OnOrientationChanged(ScreenRotator.Orientation orientation) {
    }
    
    public Sprite this[string name]
    {
        get
        {
            // An unknown name is logged and returns null.
            if(mSpriteDict.ContainsKey(name))
            {
                return mSpriteDict[name];
            }

            Debug.Log("!!!DOES NOT CONTAIN");            
            return null;
        }
    }
    
    void Update() {
        if (autoUpdate) {
            UpdateMesh();
        }
    }

    // Gathers the sprites and text fields below the batch and readies them, the atlas's symbols and
    // the anim, then builds the mesh.
    void InitializeSprites() {
        // The Atlas must sit on the same object. Symbols are readied first because UpdateMesh
        // reads their uvAdjust.
        mAtlas = GetComponent<Atlas>();
        foreach (Symbol symbol in mAtlas.symbols) {
            symbol.Initialize(this);
        }

        mSprites = GetComponentsInChildren<Sprite>(true);
        mSpriteDict.Clear();
        foreach (Sprite sprite in mSprites) {
            sprite.Initialize(this);
            mSpriteDict[sprite.name] = sprite;
        }

        mTextFields = GetComponentsInChildren<TextField>(true);
        mFieldDict.Clear();
        foreach (TextField field in mTextFields) {
            field.Initialize(this);
            mFieldDict[field.name] = field;
        }

        // Looks for the anim on this object, then in its children, and keeps it across
        // reinitializations.
        InitializeAnim();
        if (mAnim != null) {
            mAnim.Initialize(this);
        }
        UpdateMesh(true);
    }

    // The filter and renderer that show the mesh, with a material of the batch's shader on the
    // atlas's texture sheet.
    void InitializeMeshComponents() {
        mRoot = transform;
        mFilter = GetComponent<MeshFilter>();
        if (mFilter == null) {
            mFilter = gameObject.AddComponent<MeshFilter>();
        }
        mRenderer = GetComponent<MeshRenderer>();
        if (mRenderer == null) {
            mRenderer = gameObject.AddComponent<MeshRenderer>();
        }
        // Each batch gets its own material instance.
        mMaterial = new Material(shader);
        mMaterial.renderQueue = renderQueue;
        Atlas atlas = GetComponent<Atlas>();
        if (atlas != null) {
            mMaterial.mainTexture = atlas.textureSheet;
        }
        mRenderer.material = mMaterial;

        // Must be set before InitializeMesh sizes the array.
        mMaxMesh = doNotUseDoubleBuffer ? 1 : MAX_MESH;
        InitializeMesh();
    }

    void InitializeMesh()
    {
        mMesh = new Mesh[mMaxMesh];
        for(int m=0; m<mMaxMesh; ++m)
        {
            mMesh[m] = new Mesh();
        }
    }   

    void InitializeAnim()
    {
        if(mAnim == null)
            mAnim = gameObject.GetComponent<Anim>();

        if(mAnim == null)
            mAnim = GetComponentInChildren<Anim>();

    }

    // Call our fast update mehtods    
    // When forced or a sprite is dirty: one quad per shown sprite, in zOrder, placed by the sprite's
    // transform in the batch's space, sized and mapped by its symbol, faded by its alpha. The meshes
    // take turns unless double buffering is off.
    public void UpdateMesh(bool force = false) {     
        if (mSprites == null) {
            return;
        }
        // The loop runs over every sprite, so all dirty flags are cleared even when the first one
        // already forces a rebuild.
        bool dirty = force;
        foreach (Sprite sprite in mSprites) {
            dirty |= sprite.dirty;
            sprite.dirty = false;
        }
        if (!dirty) {
            return;
        }

        // Shown sprites are visible, enabled and active in the hierarchy. OrderBy is stable, so
        // sprites with equal zOrder keep their child order, and higher zOrder comes later in the
        // mesh.
        List<Sprite> shown = mSprites.Where(sprite => sprite.mVisible && sprite.mEnable && sprite.gameObject.activeInHierarchy)
            .OrderBy(sprite => sprite.zOrder).ToList();

        Vector3[] vertices = new Vector3[shown.Count * 4];
        Vector2[] uv = new Vector2[shown.Count * 4];
        Color[] colors = new Color[shown.Count * 4];
        int[] triangles = new int[shown.Count * 6];
        for (int i = 0; i < shown.Count; ++i) {
            Sprite sprite = shown[i];
            Symbol symbol = mAtlas.symbols[sprite.symbol];
            // The quad is centred on the sprite's origin and sized in symbol pixels. A 64×32
            // symbol has corners from (-32,-16) to (32,16) before the sprite's transform is
            // applied.
            float hw = symbol.textureBounds.width / 2f;
            float hh = symbol.textureBounds.height / 2f;
            Rect r = symbol.uvAdjust;
            int v = i * 4;
            // Converted through world space into the batch's space, because the mesh is drawn in
            // the batch's local frame.
            vertices[v] = mRoot.InverseTransformPoint(sprite.mRoot.TransformPoint(new Vector3(-hw, -hh)));
            vertices[v + 1] = mRoot.InverseTransformPoint(sprite.mRoot.TransformPoint(new Vector3(-hw, hh)));
            vertices[v + 2] = mRoot.InverseTransformPoint(sprite.mRoot.TransformPoint(new Vector3(hw, hh)));
            vertices[v + 3] = mRoot.InverseTransformPoint(sprite.mRoot.TransformPoint(new Vector3(hw, -hh)));
            // UV corners follow the vertex order: bottom-left, top-left, top-right, bottom-right.
            uv[v] = new Vector2(r.x, r.y);
            uv[v + 1] = new Vector2(r.x, r.y + r.height);
            uv[v + 2] = new Vector2(r.x + r.width, r.y + r.height);
            uv[v + 3] = new Vector2(r.x + r.width, r.y);
            for (int c = 0; c < 4; ++c) {
                // A sprite at alpha 0.5 in a batch at 0.8 gets 0.4.
                colors[v + c] = new Color(1f, 1f, 1f, sprite.alpha * alpha);
            }
            int t = i * 6;
            // Two triangles per quad, (v, v+1, v+2) and (v, v+2, v+3), both wound clockwise.
            triangles[t] = v;
            triangles[t + 1] = v + 1;
            triangles[t + 2] = v + 2;
            triangles[t + 3] = v;
            triangles[t + 4] = v + 2;
            triangles[t + 5] = v + 3;
        }

        Mesh mesh = mMesh[mCurrentMesh];
        mesh.Clear();
        mesh.vertices = vertices;
        mesh.uv = uv;
        mesh.colors = colors;
        mesh.triangles = triangles;
        mFilter.sharedMesh = mesh;
        // With two meshes the rebuilds use 0, 1, 0, 1 and so on. With one mesh it is always 0.
        mCurrentMesh = (mCurrentMesh + 1) % mMaxMesh;
    }
}
