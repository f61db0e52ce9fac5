using Ninja.WebExport;
using UnityEngine;

public class SpinFX : ReloadableMonoBehaviour {
    public float degreesPerSecond;
    public TimeCategory timeType;

    public const float kDegreesToRadians = Mathf.Deg2Rad;

    // While set, every spinner turns about the main camera's up axis instead of its own.
    public static bool kRotationCameraSpace;

    public Vector3 rotation {
        get { return transform.localEulerAngles; }
        set { transform.localEulerAngles = value; }
    }

    // A static collider the rotor sits under, turned off and on with it.
    public SpinFX phantom;

    Transform mRoot;

    public void On(bool flag) {
        enabled = flag;
    }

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
        if (kRotationCameraSpace && Camera.main != null) {
            mRoot.rotation = Quaternion.AngleAxis(mRoot.GetTimeDelta(timeType) * degreesPerSecond, Camera.main.transform.up) * mRoot.rotation;
            return;
        }
        Quaternion r = mRoot.localRotation;
        Vector3 euler = r.eulerAngles;
        euler.y += mRoot.GetTimeDelta(timeType) * degreesPerSecond;
        r.eulerAngles = euler;
        mRoot.localRotation = r;
    }
}
