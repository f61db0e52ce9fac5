using Ninja.WebExport;
using UnityEngine;

public partial class VignetteFX : ReloadableMonoBehaviour {
    public Shader screenSpaceShader;
    public Texture2D vignette;

    /// Number of vignette backed effects currently showing.
    int mEffectsCount;

    /// Who turns off on EndEffects? Virtual Display does.
    /// We turn off ONLY if mEffectsShowing is true.
    bool mEffectsShowing;

    /// Toggle player rendering in the TransitionCamera that renders screenshot.
    bool mHidePlayer = false;

    /// Total vignette amount must not exceed 1 at any time.
    /// We "force" this setting it to 0 at the end of EndEffects.
    float mVignetteAmount;

    /// Scaled render texture.
    RenderTexture mSurface;

    /// Screenshot material.
    Material mMaterial;

    /// Width according to OrthoCameraFX.
    int mWidth;

    /// Height according to OrthoCameraFX.
    int mHeight;

    /// We have to save the current camera in the singleton instance.
    Camera curCam;

    static VignetteFX sInst;
    bool mDoNotRender = false;

    int oldMask;
    CameraClearFlags oldFlags;
    Camera cam;

    public static bool torn;

    /// Toggle VignetteFX. If disabled no texture is drawn, but the render
    /// surface is updated.
    public static void EnableRender(bool enable) {
        if (sInst != null) sInst.mDoNotRender = !enable;
    }

    /// Toggle player rendering in the TransitionCamera that renders screenshot.
    public static void HidePlayer(bool flag) {
        if (sInst != null) sInst.mHidePlayer = flag;
    }

    public static void Enable(bool flag) {
        if (sInst == null) return;
        if (flag) sInst.StartEffects();
        else sInst.EndEffects();
    }

    /// Ends every effect at once.
    public static void HardDisable() {
        if (sInst == null) return;
        sInst.mEffectsCount = 1;
        sInst.EndEffects();
    }

    public static void TeardownWithoutHiding() {
        if (sInst != null) sInst.TeardownWithoutHidingInternal();
        torn = true;
    }

    public static void TeardownWithoutHiding2() {
        if (sInst != null) sInst.TeardownWithoutHiding2Internal();
        torn = true;
    }

    /// Update OrthoCameraFX and the transition camera.
     public static void RedrawScreenshot() {
        if (sInst != null) sInst.RenderSurface();
    }

    /// Start the vignette effect.
    void StartEffects() {
        mEffectsCount++;
        if (mEffectsShowing) return;
        mEffectsShowing = true;
        torn = false;
        mSurface = new RenderTexture(mWidth, mHeight, 16);
        mMaterial = new Material(screenSpaceShader);
        mMaterial.mainTexture = mSurface;
        EnableSky(false);
        RenderSurface();
    }

    /// End the vignette effect. By "end" we mean delete the render texture.
    void EndEffects() {
        if (--mEffectsCount > 0) return;
        mEffectsCount = 0;
        if (!mEffectsShowing) return;
        mEffectsShowing = false;
        TeardownWithoutHidingInternal();
        mVignetteAmount = 0;
        EnableSky(true);
    }

    void Awake() {
        sInst = this;
        UpdateOrientation();
    }

    void Start() {
        if (OrthoCameraFX.Instance != null) {
            OrthoCameraFX.Instance.onOrientationChange += OnOrientationChanged;
        }
    }

    /// The surface is a quarter of the screen by OrthoCameraFX.
    void UpdateOrientation() {
        mWidth = OrthoCameraFX.Instance != null ? (int)OrthoCameraFX.Instance.hw : Screen.width / 2;
        mHeight = OrthoCameraFX.Instance != null ? (int)OrthoCameraFX.Instance.hh : Screen.height / 2;
        if (mSurface != null) mSurface = new RenderTexture(mWidth, mHeight, 16);
        if (mMaterial != null) mMaterial.mainTexture = mSurface;
    }

    void OnOrientationChanged(ScreenRotator.Orientation orientation) {
        UpdateOrientation();
    }

    void OnDestroy() {
        if (OrthoCameraFX.Instance != null) {
            OrthoCameraFX.Instance.onOrientationChange -= OnOrientationChanged;
        }
        EnableSky(true);
        if (sInst == this) sInst = null;
    }

    void EnableSky(bool flag) {
        foreach (CameraSkyFX sky in FindObjectsOfType(typeof(CameraSkyFX))) {
            sky.enabled = flag;
        }
    }

    /// Update this.mSurface and this.mMaterial at the end of the frame.
    public void RenderSurface() {
        curCam = Camera.main;
        if (curCam == null || mSurface == null || mDoNotRender) return;
        cam = curCam;
        oldMask = cam.cullingMask;
        oldFlags = cam.clearFlags;
        if (mHidePlayer) cam.cullingMask &= ~LayerHelper.kPlayerMask;
        cam.targetTexture = mSurface;
        cam.targetTexture = null;
        cam.cullingMask = oldMask;
        cam.clearFlags = oldFlags;
    }

    /// Lets go of the material, keeping the last screenshot.
    void TeardownWithoutHiding2Internal() {
        mMaterial = null;
    }

    /// Lets go of the screenshot and its material.
    void TeardownWithoutHidingInternal() {
        mSurface = null;
        mMaterial = null;
    }

    void OnSystemPause(bool paused) {
        if (paused) {
            mHidePlayer = true;
        } else {
            mHidePlayer = false;
        }
    }
}
