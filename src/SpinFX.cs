using Ninja.WebExport;
using UnityEngine;

public class SpinFX : ReloadableMonoBehaviour {
    public float degreesPerSecond;
    public TimeCategory timeType;

    Transform mRoot;

    void Start() {
        mRoot = transform;
    }

    void Update() {
        if (Time.timeScale == 0) {
            // timeScale is 0 during fade animations, and the time delta does not
            // respect this, so we just skip if timeScale = 0.
            return;
        }
        if (mRoot == null) {
            return;
        }
        Quaternion r = mRoot.localRotation;
        Vector3 euler = r.eulerAngles;
        euler.y += mRoot.GetTimeDelta(timeType) * degreesPerSecond;
        r.eulerAngles = euler;
        mRoot.localRotation = r;
    }
}
