/*
 * Draws its text as its own mesh of glyph quads from a FontAtlas. Start creates the filter,
 * renderer, material and mesh, and finds a font in a parent if Initialize has not supplied one.
 * LateUpdate redraws whenever text differs from currentText. DrawLocalizedText passes the text
 * through to DrawNonLocalizedText, which builds the quads.
 */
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
	/// <summary>
	/// The text of the latest draw. It is set even when the draw stops for lack of font or mesh, so
	/// no redraw happens until text changes.
	/// </summary>
	public string currentText;
    public float width = 0;
    public int multilineLimit = 5;
	public int renderQueue = 3000;
	public bool dontLocalize = false;
	public bool forceAsciiFont = false;
	/// <summary>
	/// Pixels per line. With fontSize 36 on a font built at 72, glyphs are drawn at 0.5 scale.
	/// </summary>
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

    /// <summary>
    /// Derived from mHideCount by Hide.
    /// </summary>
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

    int mShouldHideCounter = 0;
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
            // Hides count up: two Hide(true) calls and one Hide(false) leave the count at 1, so
            // the field stays hidden.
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

    // Its own mesh, drawn with a material of its shader on the font's image.
    void Start()
    {
        Root = transform;
        // A font from Initialize takes priority. Otherwise the nearest FontAtlas in the parents is
        // used.
        if (mFont == null)
        {
            mFont = GetComponentInParent<FontAtlas>();
        }
        mFilter = GetComponent<MeshFilter>();
        if (mFilter == null)
        {
            mFilter = gameObject.AddComponent<MeshFilter>();
        }
        mRenderer = GetComponent<MeshRenderer>();
        if (mRenderer == null)
        {
            mRenderer = gameObject.AddComponent<MeshRenderer>();
        }
        mMaterial = new Material(shader);
        mMaterial.renderQueue = renderQueue;
        if (mFont != null)
        {
            mMaterial.mainTexture = mFont.image;
        }
        mRenderer.material = mMaterial;
        // Until Start has run, mMesh is null and drawing returns early.
        mMesh = new Mesh();
        mFilter.sharedMesh = mMesh;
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

    // Draws the text again when it has changed.
    void LateUpdate() {
        if (text != currentText) {
            if (dontLocalize) {
                DrawNonLocalizedText(text);
            } else {
                DrawLocalizedText(text);
            }
        }
    }
    
    // Takes the batch's font and canvas.
    internal void Initialize(SpriteBatch spriteBatch) {
        Root = transform;
        // The font comes from the batch's own object. The canvas size is copied once, at this
        // point.
        mFont = spriteBatch.GetComponent<FontAtlas>();
        canvasWidth = spriteBatch.canvasWidth;
        canvasHeight = spriteBatch.canvasHeight;
    }    
    
    public void SetCanvasSize(int w, int h) {
    }

    // One quad per glyph of the font, fontSize pixels to a line, each line set from the left, the
    // right or the centre by the alignment; a glyph's box lies at its pixel offset from the pen,
    // which moves on by its actual width.
    public void DrawNonLocalizedText(string atext)
    {       
        currentText = atext;
        if (mFont == null || mMesh == null)
        {
            return;
        }
        float scale = (float)fontSize / mFont.fontSize;
        mLines = atext.Split('\n');
        List<Vector3> vertices = new List<Vector3>();
        List<Vector2> uv = new List<Vector2>();
        List<int> tris = new List<int>();
        for (int line = 0; line < mLines.Length; ++line)
        {
            // First pass: measures the line. Characters with no glyph add no width.
            float lineWidth = 0f;
            foreach (char letter in mLines[line])
            {
                Glyph glyph = mFont.GetGlyph(letter);
                if (glyph != null)
                {
                    lineWidth += glyph.actualWidth * scale;
                }
            }
            float x = alignment == Alignment.Left ? 0f : alignment == Alignment.Right ? -lineWidth : -lineWidth / 2f;
            float y = -line * fontSize;
            foreach (char letter in mLines[line])
            {
                Glyph glyph = mFont.GetGlyph(letter);
                if (glyph == null)
                {
                    continue;
                }
                // pixelOffsetY is measured downward from the line, so it is subtracted.
                float left = x + glyph.pixelOffsetX * scale;
                float top = y - glyph.pixelOffsetY * scale;
                float right = left + glyph.pixelWidth * scale;
                float bottom = top - glyph.pixelHeight * scale;
                int v = vertices.Count;
                // Vertices run bottom-left, top-left, top-right, bottom-right, with v0 on the
                // bottom edge and v1 on the top.
                vertices.Add(new Vector3(left, bottom));
                vertices.Add(new Vector3(left, top));
                vertices.Add(new Vector3(right, top));
                vertices.Add(new Vector3(right, bottom));
                uv.Add(new Vector2(glyph.u0, glyph.v0));
                uv.Add(new Vector2(glyph.u0, glyph.v1));
                uv.Add(new Vector2(glyph.u1, glyph.v1));
                uv.Add(new Vector2(glyph.u1, glyph.v0));
                tris.AddRange(new int[] { v, v + 1, v + 2, v, v + 2, v + 3 });
                // The pen moves by actualWidth, which may differ from the drawn pixelWidth.
                x += glyph.actualWidth * scale;
            }
        }
        mTris = tris.ToArray();
        mMesh.Clear();
        mMesh.vertices = vertices.ToArray();
        mMesh.uv = uv.ToArray();
        mMesh.triangles = mTris;
    }

    // The game keeps no table of translations, so the text is drawn as it is given.
    public void DrawLocalizedText(string atext, bool force = false)
    {       
        // force redraws even when the text is unchanged.
        if (force || atext != currentText)
        {
            DrawNonLocalizedText(atext);
        }
    }

    void AddRenderEntryForIconInfo(IconChart.IconInfoPartial iconInfo, Shader shader, Vector3 baseOffset, Vector3 parentScale, float h)
    {
    }

    void ClearIconRenderInfos()
    {
    }
}
