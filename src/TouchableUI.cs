using UnityEngine;

public class TouchableUI : Dispatcher {
    private CordyInput mCordyInput;
    private static TouchableUI inst = null;
    public Anim touchableAnim;
    private bool startDone;

    // Additional info about TouchableUI
    public class ExtraInfo {
        public Anim mAnim;
        public Transform mLocator;
    }

    public void PrepareUIInfo(TouchableManager.TouchableInfo touchInfo) {
    }

    void Start() {
    }

    void OnDestroy() {
    }

    void Update() {
    }
}
