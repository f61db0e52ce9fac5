/*
 * One node of a CubicSpline: its position and the handles on either side, in the spline's local
 * space, and the same three points in world space once the spline has cached its transform.
 */
using UnityEngine;

[System.Serializable]
public class BezierNode {
    [System.Serializable]
    public struct Points {
        public Vector3 pos;
        public Vector3 lhandle;
        public Vector3 rhandle;
    }

    public Vector3 pos;
    public Vector3 lhandle;
    public Vector3 rhandle;

    public Points transformed;
}
