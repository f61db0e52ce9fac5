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

    void OccasionalUpdate() {

    }
}
