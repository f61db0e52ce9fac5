using UnityEngine;

public abstract class Parametric : ReloadableMonoBehaviour {
    public enum OverflowMode {
        Clamp,
        Loop,
        Extrapolate
    }

    public OverflowMode overflowMode = OverflowMode.Clamp;
    public bool invertDirection = false;

    protected Parametric() {
    }

    private bool mArcLengthDirty = true;

    private float mArcLength = 0;

    public void SetArcLengthDirty() {
        mArcLengthDirty = true;
    }

    // World position and derivative along the curve; u runs from 0 at the start to 1 at the end.
    public abstract void GetPositionAndDerivAt(float u, out Vector3 pos, out Vector3 deriv);

    // The length along the curve, summed over kArcLengthSteps chords and kept until set dirty.
    public float arcLength {
        get {
            if (mArcLengthDirty) {
                mArcLength = 0;
                Vector3 prev, pos, deriv;
                GetPositionAndDerivAt(0, out prev, out deriv);
                for (int i = 1; i <= kArcLengthSteps; i++) {
                    GetPositionAndDerivAt((float)i / kArcLengthSteps, out pos, out deriv);
                    mArcLength += (pos - prev).magnitude;
                    prev = pos;
                }
                mArcLengthDirty = false;
            }
            return mArcLength;
        }
    }

    const int kArcLengthSteps = 1000;

    // The curve's nearest point to the given one (among kLocateSteps + 1 samples) and the derivative
    // there; false when the point lies past either end.
    public bool Locate(Vector3 point, out Vector3 pos, out Vector3 deriv) {
        float best = float.MaxValue, bestU = 0;
        for (int i = 0; i <= kLocateSteps; i++) {
            GetPositionAndDerivAt((float)i / kLocateSteps, out pos, out deriv);
            if ((pos - point).sqrMagnitude < best) {
                best = (pos - point).sqrMagnitude;
                bestU = (float)i / kLocateSteps;
            }
        }
        GetPositionAndDerivAt(bestU, out pos, out deriv);
        float along = Vector3.Dot(point - pos, deriv);
        return !(bestU == 0 && along < 0 || bestU == 1 && along > 0);
    }

    const int kLocateSteps = 100;
}
