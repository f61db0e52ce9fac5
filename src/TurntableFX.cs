/*
 * Holds turntable rotation settings only; it has no behaviour of its own.
 */
using UnityEngine;

public class TurntableFX : ReloadableMonoBehaviour {
    public float xRotationRate;
    public float yRotationRate;
    public float minRotX;
    public float maxRotX;
    public float easing;
}
