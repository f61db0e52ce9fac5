using UnityEngine;
using System.Collections.Generic;

public partial class AnimLayer : FlashElement
{
    private const float epsilon = 0.00001f;

    public AnimTrack[] tracks = null;
    public AnimLayerLibrary tracksRef = null;
    public int tracksRefIndex = 0;

    [HideInInspector]
    public FastNullable<float> timeOverride = new FastNullable<float>();

    [HideInInspector]
    public FastNullable<int> trackOverride = new FastNullable<int>();

    [HideInInspector]
    public int childCountForLoading = 0;

    internal Anim       mAnim   = null;
    internal Sprite[]   mSprites    = null;
    internal TextField[] mTextFields= null;
    internal Transform  mRoot   = null;

    private float updateThresholdDistSq = 0.1f * 0.1f; // 0.1px distance snapping
    private float updateThresholdScaleSq = 0.005f * 0.005f; // 0.5% scale snapping - 0.0025
    private float updateThresholdAngle = 1f; // angle snapping, ehhh if visible.. might need tighter snapping
    
    private float prevLocalPosX = 0f;
    private float prevLocalPosY = 0f;
    private float prevLocalRotationAngle = 0f;    
    private float prevLocalScaleX = 0f;
    private float prevLocalScaleY = 0f;    
    private float mPrevTime = -1f;
    private int mPrevTrack = -1;

    private CoroutineHandle mActiveOverride;

    private bool mRenderingEnabled = true;
    private bool mTempHidden = false;

    public Sprite[] Sprites { 
        set { mSprites = value; }
    }

    public class OverlayInfo {
        public int track = -1;
        public float time = 0f;
        public float baseRotationAngle = 0f;
        public bool done = false;
        internal CoroutineHandle coroutine;
    }

    public void Hide() {        
    }

    public void Unhide() {        
    }

    public void OverridePlay() {
        mActiveOverride.Cancel();
        mActiveOverride = this.StartCoroutine(PlayForward());
    }

    public void OverrideRewind() {
        mActiveOverride.Cancel();
        mActiveOverride = this.StartCoroutine(PlayReverse());
    }

    public void OverrideSeesaw() {
        mActiveOverride.Cancel();
        mActiveOverride = this.StartCoroutine(SeesawUntilDisabled());
    }

    public void OverrideLoopForever(float rate=1f) {
        mActiveOverride.Cancel();
        mActiveOverride = this.StartCoroutine(LoopForever(rate));
    }

    public void OverridePlayAtRate(float rate) {
        mActiveOverride.Cancel();
        mActiveOverride = this.StartCoroutine(PlayAtRate(rate));
    }

    public void OverrideFreeze() {
        mActiveOverride.Cancel();
        mActiveOverride = this.StartCoroutine(Freeze());
    }
    
    public void DeactivateOverrides() {
        mActiveOverride.Cancel();
    }

    List<OverlayInfo> mOverlays = new List<OverlayInfo>();
    public void RemoveOverlay(OverlayInfo info) {
        if(mOverlays == null) return;
        info.done = true;
        info.coroutine.Cancel();
        mOverlays.Remove(info);
        info = null;
    }

    public void RemoveOverlays() {
        if(mOverlays == null) return;
        for(int i=mOverlays.Count-1; i >= 0; --i) {
            this.RemoveOverlay(mOverlays[i]);
        }
    }

    void OnDisable() {
        RemoveOverlays();
    }

    internal void Initialize() {
    }

    internal void UpdateNode(int currentTrack) {        
    }

    void ApplyAdditiveOverlay(OverlayInfo info, ref Vector3 position, ref float rotationAngle, ref Vector3 scale, ref Color color) {        
    }

    public void ResetNode(float t) {
    }

    public override void EnableRendering(bool enable) {
    }

    public void EnableRenderingWithoutScrewingUpSprites(bool enable) {
    }

    void Awake() {
    }

    public void ApplyTracksRef() {
    }
}
