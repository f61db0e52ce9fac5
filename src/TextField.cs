using UnityEngine;
using System.Collections.Generic;

public class TextField : FlashElement {
    const string kFixedWidthString = "0";
    const char kFixedWidthChar = '0';

    public enum Alignment
    {
        Left,
        Right,
        Center,
    };

    private RescaleScreenFX mScalerParent;
    private float mFontScale = 1f;
    private Material mMaterial;
    private MeshRenderer mRenderer;
    private MeshFilter mFilter;
    [System.NonSerialized]
    public Transform Root = null;
    private Mesh mMesh;

    public Alignment alignment;
    public string text = "dat1\ndat2\nFF dat3";
	public string currentText;
    public float width = 0;
    public int multilineLimit = 5;
	public int renderQueue = 3000;
	public bool dontLocalize = false;
	public bool forceAsciiFont = false;
	public int fontSize = 36;  // Default font size - don't change this (use sizeAdjust)
	
	int mTextLength;

	public Shader shader;
	public bool shaderIsWorldSpace = false;
	
	public float canvasWidth;
	public float canvasHeight;
	string[] mLines;
	
	public bool fixedWidth = false;
	public float yVisibilityOffset = 0;
	public int maxLines = 2;

    public float maxWidth = 200;
    public bool forceSingleLine = false;
    public bool specialIconAccomodations = false;
    
    FontAtlas mFont;
    int mSizeAdjust = 0;    

    bool mEnable = true;
    int mHideCount = 0;

    class IconCalcInfo
    {
        public IconChart.IconInfo iconInfo;
        public int charIndex;
        public IconCalcInfo next;
    }

    class IconRenderInfo
    {
        public Material material;
        public Mesh mesh;
        public bool lockColor;
        public ControlUI.ButtonName controlUIButton;
    }

    List<IconRenderInfo> iconRenderInfos = new List<IconRenderInfo>();

    int mShouldHideCouter = 0;
    int[] mTris;

    public void SetMaxLines( int lines ) {
    }
		
	public void SetMultiLineWidth( float newWidth ) {
    }
	
	public void SetMaxWidth( float max ) {
    }
    
    public override void EnableRendering(bool enable) {
    }

    // call this to temporarily enable/disable rendering
    public void TempEnableRendering(bool enable)
    {
    }

    public void Hide(bool hide)
    {
        if(hide)
        {
            ++mHideCount;
        }
        else
        {
            --mHideCount;
        }
        this.mEnable = mHideCount <= 0;
    }

    public void ShowTapIndicatorIfAny() {
    }

    void Start()
    {
    }

    void OnDestroy() {
    }

    void OnOrientationChanged(ScreenRotator.Orientation orientation) {
    }
	
	public void ResetShouldHideCounter() {
    }
	
	public void ForceTextOutlineColor() {
    }

    public void SetTextOutlineColor(float a, bool force) {
    }

    void LateUpdate() {
    }
    
    internal void Initialize(SpriteBatch spriteBatch) {
    }    
    
    public void SetCanvasSize(int w, int h) {
    }

    public void DrawNonLocalizedText(string atext)
    {       
    }

    public void DrawLocalizedText(string atext, bool force = false)
    {       
    }

    void AddRenderEntryForIconInfo(IconChart.IconInfoPartial iconInfo, Shader shader, Vector3 baseOffset, Vector3 parentScale, float h)
    {
    }

    void ClearIconRenderInfos()
    {
    }
}
