/*
 * A Dispatcher that shows a marker animation over whichever touchable the player's input currently
 * targets. Start sets the static instance, reads CordyInput.Inst once and adds the marker as a
 * child. After that, Update shows or hides the marker each frame and moves it to the touchable's
 * position.
 */
using UnityEngine;

public class TouchableUI : Dispatcher {
    private CordyInput mCordyInput;
    private static TouchableUI inst = null;

    // The fingers on the screen.
    public static int touchCount { get { return Input.touches.Length; } }
    public Anim touchableAnim;
    private bool startDone;

    // Additional info about TouchableUI
    public class ExtraInfo {
        public Anim mAnim;
        public Transform mLocator;
        public float PriorityBoost;
    }

    public void PrepareUIInfo(TouchableManager.TouchableInfo touchInfo) {
    }

    private Anim mMarker;

    void Start() {
        inst = this;
        // Read only once here; if CordyInput.Inst is null at this point, the marker stays hidden
        // for good.
        mCordyInput = CordyInput.Inst;
        mMarker = AnimUtil.AddChild(gameObject, touchableAnim);
        startDone = true;
    }

    void OnDestroy() {
        // Clears the static reference only while it still points to this instance.
        if (inst == this) inst = null;
    }

    // Marks the touchable the player's touches would reach; hidden while there is none.
    void Update() {
        // mMarker comes from Start, which Unity runs before the first Update.
        ITouchable touchable = mCordyInput != null ? mCordyInput.mCurrentTouchable : null;
        mMarker.gameObject.SetActive(touchable != null);
        if (touchable != null) {
            mMarker.transform.position = touchable.GetMonoBehavior().transform.position;
        }
    }
}
