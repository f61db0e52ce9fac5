/*
 * The display the game draws through: its motion blur grab, the image holding the grabbed screen
 * and the camera that views the scene for it.
 */
using UnityEngine;

public class VirtualDisplay : ReloadableMonoBehaviour {
    public static VirtualDisplay Instance;

    public MotionBlurGrabFX MotionBlurGrabFX;
    public Image MotionBlurImage;
    public Camera VirtualCamera;

    void Awake() {
        Instance = this;
    }

    void OnDestroy() {
        if (Instance == this) {
            Instance = null;
        }
    }
}
