using Ninja.WebExport;
using UnityEngine;

public class SpinOscFX : ReloadableMonoBehaviour {
    public float sweepsPerSecond;
    public float angleRange;
    public float phase;
    public bool disableInLiteMode;
    float mTime;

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
        mTime += Time.smoothDeltaTime;
        Quaternion r = mRoot.localRotation;
        Vector3 euler = r.eulerAngles;
        euler.z = angleRange * Mathf.Sin(sweepsPerSecond * Mathf.Deg2Rad * mTime);
        r.eulerAngles = euler;
        mRoot.localRotation = r;
    }
}
