using UnityEngine;
using System.Collections.Generic;

public class SpriteBatch : ReloadableMonoBehaviour
{
	const int MAX_MESH = 2;
    public Shader shader;
    public bool shaderIsWorldSpace = false;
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
    }

    void OnDestroy() {
    }

    void OnOrientationChanged(ScreenRotator.Orientation orientation) {
    }
    
    public Sprite this[string name]
    {
        get
        {
            if(mSpriteDict.ContainsKey(name))
            {
                return mSpriteDict[name];
            }

            Debug.Log("!!!DOES NOT CONTAIN");            
            return null;
        }
    }
    
    void Update() {
    }

    void InitializeSprites() {
    }

    void InitializeMeshComponents() {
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
    public void UpdateMesh(bool force = false) {     
    }
}
