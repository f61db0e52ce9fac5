using UnityEngine;

public class UIButtonInfo {

    public AnimLayer layer;
    public Sprite collisionSprite;
    public bool clicked, allowed;
    public float extraX, extraY, pressedExtraExtraX, pressedExtraExtraY;
    public int pressTrack, releaseTrack;

    public UIButtonInfo(AnimLayer btn, int pressTrack_, int releaseTrack_, float extraX_ = 0f, float extraY_ = 0f, float pressedExtraExtraX_ = 0f, float pressedExtraExtraY_ = 0f) {
        layer = btn;
        pressTrack = pressTrack_;
        releaseTrack = releaseTrack_;
        extraX = extraX_;
        extraY = extraY_;
        pressedExtraExtraX = pressedExtraExtraX_;
        pressedExtraExtraY = pressedExtraExtraY_;
    }

    public static void UpdateSelectableInfo(SelectableButtonInfo selectable, UIButtonInfo btn) {
    }

    public Delegates.Action onPressStarted;
    public Delegates.Action onPressConfirmed;
    public Delegates.Action onPressCanceled;
    public Delegates.Action onPressPaused;
    public Delegates.Action onPressResumed;
}
