using UnityEngine;
using System.Collections;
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

    public Sprite[] sprites {
        get { return mSprites; }
    }

    // The one of its sprites the layer shows; the others are hidden.
    public Sprite currentSprite {
        set {
            foreach (Sprite sprite in mSprites) {
                sprite.visible = sprite == value;
            }
        }
    }

    public bool visible {
        set {
            foreach (Sprite sprite in mSprites) {
                sprite.visible = value;
            }
        }
    }

    // The sprite the layer shows: its first visible one.
    public Sprite sprite {
        get {
            if (mSprites == null) return null;
            foreach (Sprite s in mSprites) {
                if (s.mVisible) return s;
            }
            return null;
        }
    }

    // Mirrored by a negative scale.
    public bool flipX { get { return transform.localScale.x < 0f; } }
    public bool flipY { get { return transform.localScale.y < 0f; } }

    // Where the layer is drawn; setting it changes only its depth, x and y stay with its tracks.
    public Vector3 pos {
        get { return transform.position; }
        set { transform.position = new Vector3(transform.position.x, transform.position.y, value.z); }
    }

    // The layer it follows, placed under it; null puts it back under its anim.
    AnimLayer mParentLayer;
    public AnimLayer parentLayer {
        get { return mParentLayer; }
        set {
            mParentLayer = value;
            transform.parent = value != null ? value.transform : (mAnim != null ? mAnim.transform : transform.parent);
        }
    }

    // Plays the named track over the layer from the time given, as one of its overlays, until it ends.
    public OverlayInfo PlayOverlay(string trackName, float startTime, Delegates.Action onDone) {
        int index = tracks == null ? -1 : System.Array.FindIndex(tracks, t => t.name == trackName);
        if (index < 0) return null;
        OverlayInfo info = new OverlayInfo { track = index, time = startTime, layer = this };
        mOverlays.Add(info);
        info.coroutine = this.StartCoroutine(RunOverlay(info, onDone));
        return info;
    }

    IEnumerator RunOverlay(OverlayInfo info, Delegates.Action onDone) {
        while (info.time < tracks[info.track].length) {
            yield return null;
            info.time += DeltaTime();
        }
        info.done = true;
        mOverlays.Remove(info);
        if (onDone != null) onDone();
    }

    // Puts the layer at (x, y) in its parent, keeping its depth.
    public void Position(float x, float y) {
        transform.localPosition = new Vector3(x, y, transform.localPosition.z);
    }

    public class OverlayInfo {
        public int track = -1;
        public float time = 0f;
        public float baseRotationAngle = 0f;
        public bool done = false;
        public AnimLayer layer;
        internal CoroutineHandle coroutine;
    }

    public void Hide() {        
    }

    public void Unhide() {        
    }

    public void OverridePlay() {
        if (mActiveOverride != null) mActiveOverride.Cancel();
        mActiveOverride = this.StartCoroutine(PlayForward());
    }

    public void OverrideRewind() {
        if (mActiveOverride != null) mActiveOverride.Cancel();
        mActiveOverride = this.StartCoroutine(PlayReverse());
    }

    public void OverrideSeesaw() {
        if (mActiveOverride != null) mActiveOverride.Cancel();
        mActiveOverride = this.StartCoroutine(SeesawUntilDisabled());
    }

    public void OverrideLoopForever(float rate=1f) {
        if (mActiveOverride != null) mActiveOverride.Cancel();
        mActiveOverride = this.StartCoroutine(LoopForever(rate));
    }

    public void OverridePlayAtRate(float rate) {
        if (mActiveOverride != null) mActiveOverride.Cancel();
        mActiveOverride = this.StartCoroutine(PlayAtRate(rate));
    }

    public void OverrideFreeze() {
        if (mActiveOverride != null) mActiveOverride.Cancel();
        mActiveOverride = this.StartCoroutine(Freeze());
    }
    
    public void DeactivateOverrides() {
        if (mActiveOverride != null) mActiveOverride.Cancel();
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

    // Takes the sprites and text fields below it and readies its tracks; what it holds now is
    // where a track without a curve for a property leaves it.
    internal void Initialize() {
        mRoot = transform;
        mSprites = GetComponentsInChildren<Sprite>(true);
        mTextFields = GetComponentsInChildren<TextField>(true);
        if (tracks != null) {
            foreach (AnimTrack track in tracks) {
                track.Initialize();
            }
        }
        prevLocalPosX = mRoot.localPosition.x;
        prevLocalPosY = mRoot.localPosition.y;
        prevLocalRotationAngle = mRoot.localEulerAngles.z;
        prevLocalScaleX = mRoot.localScale.x;
        prevLocalScaleY = mRoot.localScale.y;
    }

    // Sets the node to its track at the anim's time (or to the track and time it is overridden
    // to): position, rotation and scale go to its transform where they moved past the snapping
    // thresholds, the alpha to its sprites, which are then redrawn. A property the track has no
    // curve for stays as it is.
    internal void UpdateNode(int currentTrack) {        
        int track = trackOverride.HasValue ? trackOverride.Value : currentTrack;
        float t = timeOverride.HasValue ? timeOverride.Value : mAnim.time;
        if (track == mPrevTrack && Mathf.Abs(t - mPrevTime) < epsilon) {
            return;
        }
        mPrevTrack = track;
        mPrevTime = t;
        if (tracks == null || track < 0 || track >= tracks.Length) {
            return;
        }
        AnimTrack at = tracks[track];
        float posX = Sample(at.positionX, t, prevLocalPosX);
        float posY = Sample(at.positionY, t, prevLocalPosY);
        float angle = Sample(at.rotation, t, prevLocalRotationAngle);
        float scaleX = Sample(at.scaleX, t, prevLocalScaleX);
        float scaleY = Sample(at.scaleY, t, prevLocalScaleY);

        float dx = posX - prevLocalPosX, dy = posY - prevLocalPosY;
        if (dx * dx + dy * dy > updateThresholdDistSq) {
            mRoot.localPosition = new Vector3(posX, posY, mRoot.localPosition.z);
            prevLocalPosX = posX;
            prevLocalPosY = posY;
        }
        if (Mathf.Abs(angle - prevLocalRotationAngle) > updateThresholdAngle) {
            mRoot.localRotation = Quaternion.Euler(0f, 0f, angle);
            prevLocalRotationAngle = angle;
        }
        float sx = scaleX - prevLocalScaleX, sy = scaleY - prevLocalScaleY;
        if (sx * sx + sy * sy > updateThresholdScaleSq) {
            mRoot.localScale = new Vector3(scaleX, scaleY, mRoot.localScale.z);
            prevLocalScaleX = scaleX;
            prevLocalScaleY = scaleY;
        }
        foreach (Sprite sprite in mSprites) {
            sprite.alpha = Sample(at.alpha, t, sprite.alpha);
            sprite.dirty = true;
        }
    }

    static float Sample(AnimationCurve curve, float t, float otherwise) {
        return curve == null || curve.length == 0 ? otherwise : curve.Evaluate(t);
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
        ApplyTracksRef();
    }

    // A layer that names an entry of a library plays that entry's tracks.
    public void ApplyTracksRef() {
        if (tracksRef != null) {
            tracks = tracksRef.data[tracksRefIndex].data;
        }
    }

    float DeltaTime() {
        return mAnim.timeType == TimeCategory.Real ? Time.unscaledDeltaTime : Time.deltaTime;
    }

    // The time the layer shows now, and the length of the track it shows.
    float LayerTime() {
        return timeOverride.HasValue ? timeOverride.Value : mAnim.time;
    }

    float TrackLength() {
        return tracks[trackOverride.HasValue ? trackOverride.Value : mAnim.currentTrackIndex].length;
    }

    IEnumerator PlayForward() {
        return PlayAtRate(1f);
    }

    IEnumerator PlayReverse() {
        return PlayAtRate(-1f);
    }

    // The layer keeps its own time, run at the rate from where it is to the end of its track (to
    // the start when the rate is negative), and stays there.
    IEnumerator PlayAtRate(float rate) {
        float length = TrackLength();
        float t = LayerTime();
        while (true) {
            timeOverride = new FastNullable<float>(t);
            if (rate >= 0f ? t >= length : t <= 0f) {
                yield break;
            }
            yield return null;
            t = Mathf.Clamp(t + rate * DeltaTime(), 0f, length);
        }
    }

    IEnumerator SeesawUntilDisabled() {
        while (true) {
            yield return PlayForward();
            yield return PlayReverse();
            yield return null;
        }
    }

    IEnumerator LoopForever(float rate) {
        float length = TrackLength();
        float t = LayerTime();
        while (true) {
            timeOverride = new FastNullable<float>(t);
            yield return null;
            t = Mathf.Repeat(t + rate * DeltaTime(), length);
        }
    }

    // Holds the layer at the time it shows now.
    IEnumerator Freeze() {
        timeOverride = new FastNullable<float>(LayerTime());
        yield break;
    }
}
