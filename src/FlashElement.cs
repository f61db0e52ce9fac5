using UnityEngine;

public abstract class FlashElement : ReloadableMonoBehaviour {
    // call this to temporarily enable/disable rendering
    public abstract void EnableRendering(bool enable);
}
