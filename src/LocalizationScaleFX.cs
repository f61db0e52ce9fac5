using UnityEngine;

public class LocalizationScaleFX : ReloadableMonoBehaviour {
    public float English;
    public float Japanese;
    public float Korean;
    public float Chinese;
    public float French;
    public float German;
    public float Italian;
    public float Spanish;

    private Sprite mSprite;
    private float mWidth;

    // Widens or narrows the sprite by the factor set for the device's language (English's for
    // any other); a factor left at 0 keeps the width.
    void Start() {
        mSprite = GetComponent<Sprite>();
        Vector3 scale = mSprite.transform.localScale;
        mWidth = scale.x;
        float factor;
        switch (DeviceInfo.DI_GetCurrentLanguage()) {
            case "ja": factor = Japanese; break;
            case "ko": factor = Korean; break;
            case "zh": factor = Chinese; break;
            case "fr": factor = French; break;
            case "de": factor = German; break;
            case "it": factor = Italian; break;
            case "es": factor = Spanish; break;
            default: factor = English; break;
        }
        if (factor > 0) {
            scale.x = mWidth * factor;
            mSprite.transform.localScale = scale;
        }
    }
}
