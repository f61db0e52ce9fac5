/*
 * Describes a menu button, with two constructors. One takes a layer, press and release track
 * numbers and extra amounts. The other takes a name, image and highlight layers, a click action
 * and an image path. Fields that neither constructor sets keep their defaults of false, zero or
 * null, including the five press callbacks.
 */
using UnityEngine;

public class UIButtonInfo {

    public AnimLayer layer;
    public Sprite collisionSprite;
    public bool clicked, allowed;
    /// <summary>
    /// Extra x and y amounts, plus further amounts for the pressed state; each defaults to 0.
    /// </summary>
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

    // A named button of a menu: its image layer, its highlight layer, what a click does, and the
    // image it shows (with the sprite of that image, if named).
    public string name, imagePath, spriteName;
    public AnimLayer imgLayer, overLayer;
    public Delegates.Action onClick;

    public UIButtonInfo(string name_, AnimLayer img, AnimLayer over, Delegates.Action onClick_, string imagePath_, string spriteName_ = null) {
        name = name_;
        // layer and imgLayer get the same layer here, so code that reads layer works for buttons
        // from either constructor.
        layer = imgLayer = img;
        overLayer = over;
        onClick = onClick_;
        imagePath = imagePath_;
        spriteName = spriteName_;
    }

    public static void UpdateSelectableInfo(SelectableButtonInfo selectable, UIButtonInfo btn) {
    }

    public Delegates.Action onPressStarted;
    public Delegates.Action onPressConfirmed;
    public Delegates.Action onPressCanceled;
    public Delegates.Action onPressPaused;
    public Delegates.Action onPressResumed;
}
