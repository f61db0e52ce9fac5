using UnityEngine;

/// NOTE: Below is the complete list of properties:
/// - position.x
/// - position.y
/// - euler.x
/// - euler.z
/// - euler.y
/// - scale.x
/// - scale.y
/// - color.r
/// - color.g
/// - color.b
/// - opacity.
///
/// Nothing more is taken into account. If more effect attributes/options can
/// be accomodated by deriving the AnimLayer and adding suitable enum kinds,
/// then by all means - derive.
///
[System.Serializable]
public class AnimTrack {
    // Required for sharing and animation lookup.
    public string name;

    // This is indicated by the originally provided animation curve:
    // arguably the top level curve. (eg. longest timeline)
    public float length;  // while fiddling with the curve.

    // AnimationCurve (not JU type!) because only one kind of sampling is needed.
    // Curve authid same as in free space, eg. -8191 to 8191. so in an Anim we have
    // curves' scale factors, etc. == 1/40.
    public AnimationCurve positionX;
    public AnimationCurve positionY;
    public AnimationCurve rotation;
    public AnimationCurve scaleX;
    public AnimationCurve scaleY;
    public AnimationCurve r;
    public AnimationCurve g;
    public AnimationCurve b;
    public AnimationCurve alpha;

    // A track given no length is as long as its longest curve.
    public void Initialize() {
        if (length > 0f) {
            return;
        }
        foreach (AnimationCurve curve in new AnimationCurve[] { positionX, positionY, rotation, scaleX, scaleY, r, g, b, alpha }) {
            if (curve != null && curve.length > 0) {
                length = Mathf.Max(length, curve.keys[curve.length - 1].time);
            }
        }
    }
}
