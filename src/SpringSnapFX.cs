/*
 * Makes a set of transforms pop in on a snap. Snap only marks the component dirty, and the next
 * Update starts every snapper's scale at 0 and springs it toward 1 until all of them settle. The
 * snappers are set in the inspector or, with autoAddSnappers, taken from the children of the
 * gear's "base" node. hideSnappersUntilSnap keeps them inactive until the snap turns them on.
 */
using UnityEngine;

public class SpringSnapFX : ReloadableMonoBehaviour {
    public Transform[] whipperSnappers;  // transforms to be SPRINGY.
    public float springStiffness;
    public float springStiffnessSlop;
    public float dampening;
    public bool autoAddSnappers;
    public bool hideSnappersUntilSnap;
    public string snapBeginSfxId = null;
    public float sfxFrequencyMin;
    public float sfxFrequencyMax;
    public int sfxFrequencyCount;
    static int curSfxFrequencyCount = 0;
    public bool resetOnDeactivate = true;

    bool mDirty;
    float[] mScale;
    float[] mSpeed;
    float[] mStiffness;

    void OnDisable() {
        // Resetting on disable zeroes position and rotation only; scale is left where the spring
        // put it.
        if (!resetOnDeactivate || !Application.isPlaying || whipperSnappers == null) {
            return;
        }
        foreach (Transform snapper in whipperSnappers) {
            snapper.localEulerAngles = Vector3.zero;
            snapper.localPosition = Vector3.zero;
        }
    }

    void Start() {
        if (autoAddSnappers) {
            CollectibleGear cgear = GetComponent<CollectibleGear>();
            if (cgear != null) {
                // Only the first node named "base" is used, and only its direct children are
                // taken.
                foreach (Transform child in cgear.Gear.GetHierarchy()) {
                    if (child.name == "base") {
                        whipperSnappers = new Transform[child.childCount];
                        for (int i = 0; i < child.childCount; i++) {
                            whipperSnappers[i] = child.GetChild(i);
                        }
                        break;
                    }
                }
                if (whipperSnappers == null) {
                    Debug.LogError("Could not find gear's springy elements, skipping..");
                }
            } else {
                Debug.LogError("The GameObject " + gameObject.name + " was to be marked SPRINGY, but it does not have a collectible-gear associated.");
            }
        }
        if (hideSnappersUntilSnap && whipperSnappers != null) {
            foreach (Transform snapper in whipperSnappers) {
                snapper.gameObject.SetActive(false);
            }
        }
    }

    // This is called by the selectable gear when it is to snap.
    public void Snap(Dispatcher sender) {
        mDirty = true;
    }

    // A snap pops each snapper out from nothing: its scale springs to 1 at its own stiffness
    // (springStiffness give or take springStiffnessSlop), slowed by dampening, until it settles.
    void Update() {
        if (whipperSnappers == null) {
            return;
        }
        // A new snap restarts every snapper from scale 0, even mid-spring, with fresh random
        // stiffnesses.
        if (mDirty) {
            mDirty = false;
            mScale = new float[whipperSnappers.Length];
            mSpeed = new float[whipperSnappers.Length];
            mStiffness = new float[whipperSnappers.Length];
            for (int i = 0; i < whipperSnappers.Length; i++) {
                // With stiffness 100 and slop 20, each snapper gets a value from 80 to 120.
                mStiffness[i] = springStiffness + Random.Range(-springStiffnessSlop, springStiffnessSlop);
                whipperSnappers[i].gameObject.SetActive(true);
            }
        }
        else if (mScale == null) {
            return;
        }
        float dt = Time.deltaTime;
        bool settled = true;
        for (int i = 0; i < whipperSnappers.Length; i++) {
            // Velocity is updated first, and the new velocity then moves the scale: with stiffness
            // 100, dt 0.02 and scale 0, speed becomes 2 and scale becomes 0.04 on the first frame.
            mSpeed[i] += (mStiffness[i] * (1 - mScale[i]) - dampening * mSpeed[i]) * dt;
            mScale[i] += mSpeed[i] * dt;
            whipperSnappers[i].localScale = Vector3.one * mScale[i];
            // Every snapper must be within 0.001 of scale 1, and nearly still, before the spring
            // stops.
            settled &= Mathf.Abs(1 - mScale[i]) < 0.001f && Mathf.Abs(mSpeed[i]) < 0.001f;
        }
        if (settled) {
            foreach (Transform snapper in whipperSnappers) {
                snapper.localScale = Vector3.one;
            }
            // A null mScale marks the idle state, which makes later Updates return early.
            mScale = null;
        }
    }
}
