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
    }

    /// Toggle player rendering in the TransitionCamera that renders screenshot.
    public static void HidePlayer(bool flag) {
    }

    public static void Enable(bool flag) {
    }

    public static void HardDisable() {
    }

    public static void TeardownWithoutHiding() {
    }

    public static void TeardownWithoutHiding2() {
    }

    /// Update OrthoCameraFX and the transition camera.
     public static void RedrawScreenshot() {
    }

    /// Start the vignette effect.
    void StartEffects() {
    }

    /// End the vignette effect. By "end" we mean delete the render texture.
    void EndEffects() {
    }

    void Awake() {
        UpdateOrientation();
    }

    void Start() {
    }

    void OnOrientationChanged(ScreenRotator.Orientation orientation) {
        UpdateOrientation();
    }

    void OnDestroy() {
        if (OrthoCameraFX.Instance != null) {
            OrthoCameraFX.Instance.onOrientationChange -= OnOrientationChanged;
        }
        EnableSky(true);
    }

    void EnableSky(bool flag) {
        foreach (CameraSkyFX sky in FindObjectsOfType(typeof(CameraSkyFX))) {
            sky.enabled = flag;
        }
    }

    /// Update this.mSurface and this.mMaterial at the end of the frame.
    public void RenderSurface() {
    }

    void TeardownWithoutHiding2Internal() {
    }

    void TeardownWithoutHidingInternal() {
    }

    void OnSystemPause(bool paused) {
        if (paused) {
            mHidePlayer = true;
        } else {
            mHidePlayer = false;
        }
    }
}
