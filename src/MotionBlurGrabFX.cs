/*
 * The motion blur's screen grab: the texture it blends from.
 */
using UnityEngine;

public class MotionBlurGrabFX : ReloadableMonoBehaviour {
    public Texture2D grabTexture;
}
