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

    void OnDisable() {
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
    }

    // This is called by the selectable gear when it is to snap.
    public void Snap(Dispatcher sender) {
        mDirty = true;
    }
}
