/*
 * Places a screen-space object by the OrthoCameraFX size: each anchor picks where the root sits on
 * its axis, and a Stretch anchor instead centres that axis and scales it by 2 × orthoWidth over
 * the target width. Start runs Apply one frame later. Apply only works when the width or height
 * differs from the last applied pair, and MarkDirty clears that pair to force the next call
 * through.
 */
using System.Collections;
using UnityEngine;

public partial class RescaleScreenFX : ReloadableMonoBehaviour {
    public enum XAnchor {
        Center,
        Left,
        Right,
        FarLeft,
        FarRight,
        HalfLeft,
        HalfRight,
        Stretch
    }
    public enum YAnchor {
        Center,
        Top,
        Bottom,
        FarTop,
        FarBottom,
        HalfTop,
        HalfBottom,
        Stretch
    }

    /// <summary>
    /// Any amount by which orthoWidth exceeds maxFactor, times 50 pixels, is taken off the width
    /// that the stretch scale is worked from.
    /// </summary>
    public float maxFactor = 0;
    public bool scaleMaxByDPI = false;  // factor in Display.dpi?
    public XAnchor xAnchor;
    public YAnchor yAnchor;

    [System.NonSerialized]
    public Transform Root;

    [System.NonSerialized]
    public SpriteBatch batch;

    /// <summary>
    /// -1 means nothing has been applied yet; see MarkDirty.
    /// </summary>
    int mAppliedWidth = -1;
    int mAppliedHeight = -1;

    void Awake() {
        Root = transform;
    }

    void Start() {
        // A batch set from outside before Start is kept; otherwise the one on this object is used.
        if (batch == null) {
            batch = GetComponent<SpriteBatch>();
        }
        StartCoroutine(ApplyOnce());
    }

    public void Apply() {
        OrthoCameraFX ortho = OrthoCameraFX.Instance;
        // With no OrthoCameraFX or SpriteBatch it returns before recording a size, so a later call
        // still applies.
        if (!ortho || !batch) {
            return;
        }

        if (mAppliedWidth == ortho.width && mAppliedHeight == ortho.height) {
            return;
        }
        mAppliedWidth = ortho.width;
        mAppliedHeight = ortho.height;

        Vector3 pos = Root.localPosition;
        // Positions are pixel offsets, rounded and divided by 50: with hw 480, Left gives -9.6 and
        // FarLeft, 50 further out, gives -10.6.
        switch (xAnchor) {
            case XAnchor.Center:
            case XAnchor.Stretch:
                pos.x = 0;
                break;
            case XAnchor.Left:
                pos.x = Mathf.Round(-ortho.hw) / 50.0f;
                break;
            case XAnchor.Right:
                pos.x = Mathf.Round(ortho.hw) / 50.0f;
                break;
            case XAnchor.FarLeft:
                pos.x = Mathf.Round(-ortho.hw - 50) / 50.0f;
                break;
            case XAnchor.FarRight:
                pos.x = Mathf.Round(ortho.hw + 50) / 50.0f;
                break;
            case XAnchor.HalfLeft:
                pos.x = Mathf.Round(ortho.qw - ortho.hw) / 50.0f;
                break;
            case XAnchor.HalfRight:
                pos.x = Mathf.Round(ortho.hw - ortho.qw) / 50.0f;
                break;
        }

        switch (yAnchor) {
            case YAnchor.Center:
            case YAnchor.Stretch:
                pos.y = 0;
                break;
            case YAnchor.Top:
                pos.y = Mathf.Round(-ortho.hh) / 50.0f;
                break;
            case YAnchor.Bottom:
                pos.y = Mathf.Round(ortho.hh) / 50.0f;
                break;
            case YAnchor.FarTop:
                pos.y = Mathf.Round(-ortho.hh - 50) / 50.0f;
                break;
            case YAnchor.FarBottom:
                pos.y = Mathf.Round(ortho.hh + 50) / 50.0f;
                break;
            case YAnchor.HalfTop:
                pos.y = Mathf.Round(ortho.qh - ortho.hh) / 50.0f;
                break;
            case YAnchor.HalfBottom:
                pos.y = Mathf.Round(ortho.hh - ortho.qh) / 50.0f;
                break;
        }
        Root.localPosition = pos;
        batch.doOffscreenChecks = xAnchor != XAnchor.Stretch && yAnchor != YAnchor.Stretch;

        int targetWidth = ortho.width;
        // width of the possible man-made borders that would cause the game to exceed the max size.
        float bleed = (ortho.orthoWidth - maxFactor) * 50.0f;
        if (scaleMaxByDPI) {
            bleed *= Screen.dpi * 0.00026457345f;  // 1/3780
        }
        if (bleed > 0) {
            // Can round, it is only either 1 or 2
            targetWidth -= Mathf.RoundToInt(bleed);
        }

        // With orthoWidth 10, maxFactor 9.98 and width 1000, bleed is 1, the target width is 999
        // and the scale is 20/999, about 0.02002; with no bleed it would be exactly 0.02.
        float scale = 2.0f * ortho.orthoWidth / targetWidth;
        Vector3 localScale = Root.localScale;
        // Only Stretch axes take the scale; other axes keep their current local scale.
        switch (xAnchor) {
            case XAnchor.Stretch:
                localScale.x = scale;
                break;
        }
        switch (yAnchor) {
            case YAnchor.Stretch:
                localScale.y = scale;
                break;
        }
        Root.localScale = localScale;
    }

    // Applies once the other objects have started.
    IEnumerator ApplyOnce() {
        yield return null;
        Apply();
    }

    /// <summary>
    /// Apply compares these with the current size, so resetting them makes the next Apply redo the
    /// layout even when the size is unchanged.
    /// </summary>
    public void MarkDirty() {
        mAppliedWidth = -1;
        mAppliedHeight = -1;
    }
}
