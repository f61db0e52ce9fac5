/*
 * The 2D interface's orthographic camera: the screen's size in pixels, its half and quarter
 * sizes, and the half width in world units (50 pixels to a unit) that the interface is laid out
 * by.
 */
using UnityEngine;

public class OrthoCameraFX : ReloadableMonoBehaviour {
    public static OrthoCameraFX Instance;

    // Raised when the screen turns, with its new orientation.
    public event Delegates.Action<ScreenRotator.Orientation> onOrientationChange;

    void OnOrientationChanged(ScreenRotator.Orientation orientation) {
        if (onOrientationChange != null) onOrientationChange(orientation);
    }

    public int width { get { return Screen.width; } }
    public int height { get { return Screen.height; } }
    public float hw { get { return width * 0.5f; } }
    public float hh { get { return height * 0.5f; } }
    public float qw { get { return width * 0.25f; } }
    public float qh { get { return height * 0.25f; } }
    public float orthoWidth { get { return hw / 50.0f; } }

    void Awake() {
        Instance = this;
    }

    void OnDestroy() {
        if (Instance == this) {
            Instance = null;
        }
    }
}
