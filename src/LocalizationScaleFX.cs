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

    void Start() {
    }
}
