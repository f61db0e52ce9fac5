using Ninja.WebExport;
using UnityEngine;

public class SkyFogFX : ReloadableMonoBehaviour {
    [System.Serializable]
    public class Fog {
        public float height;
        public float startDistance;
        public float endDistance;
    }

    public Fog[] fogPoints;

    void Start() {
        OccasionalUpdate();
    }

    // Sets the fog distances for the main camera's height, between the fog points around it
    // (points in rising height; below the first or above the last, that point's).
    void OccasionalUpdate() {
        Camera cam = Camera.main;
        if (cam == null || fogPoints.Length == 0) {
            return;
        }
        float h = cam.transform.position.y;
        Fog lo = fogPoints[0];
        Fog hi = fogPoints[0];
        foreach (Fog f in fogPoints) {
            hi = f;
            if (f.height >= h) {
                break;
            }
            lo = f;
        }
        float t = hi.height > lo.height ? Mathf.Clamp01((h - lo.height) / (hi.height - lo.height)) : 0;
        RenderSettings.fogStartDistance = Mathf.Lerp(lo.startDistance, hi.startDistance, t);
        RenderSettings.fogEndDistance = Mathf.Lerp(lo.endDistance, hi.endDistance, t);
    }
}
