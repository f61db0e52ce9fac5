/*
 * Gives the object a random local scale between 1 and 3, either the same on all axes or, with
 * nonuniformRandomization, drawn separately for each axis; for example, rand 0.25 gives 1.5. Awake
 * rolls it and Start rolls it again, so the roll made at Start is the one that stays.
 */
using UnityEngine;

public class ScaleRandomly : ReloadableMonoBehaviour {
    public bool nonuniformRandomization = false;

    Transform root;

    void Start() {
        Awake();
    }

    void Awake() {
        root = transform;
        OnAfterWake(true);
    }

    void OnAfterWake(bool isFirstTime) {
        Vector3 scaleVec = root.localScale;
        float rand = Random.value;
        if (nonuniformRandomization) {
            scaleVec.x = Mathf.Lerp(1, 3, rand);
            rand = Random.value;
            scaleVec.y = Mathf.Lerp(1, 3, rand);
            rand = Random.value;
            scaleVec.z = Mathf.Lerp(1f, 3, rand);
            root.localScale = scaleVec;
        } else {
            root.localScale = maxVec3(Vector3.one * Mathf.Lerp(1f, 3, rand), Mathf.Epsilon);
        }
    }

    // The vector with each component raised to at least min.
    static Vector3 maxVec3(Vector3 v, float min) {
        return new Vector3(Mathf.Max(v.x, min), Mathf.Max(v.y, min), Mathf.Max(v.z, min));
    }
}
