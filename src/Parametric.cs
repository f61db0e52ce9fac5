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

    private bool mArcLengthDirty = false;

    private float mArcLength = 0;

    public void SetArcLengthDirty() {
        mArcLengthDirty = true;
    }
}
