/*
 * Evaluates a cubic Bezier curve from four control points, giving both the point and its tangent
 * at a parameter u.
 */
using UnityEngine;

public struct CubicBezier
{
    Vector3 mP0;
    Vector3 mP1;
    Vector3 mP2;
    Vector3 mP3;

    public CubicBezier(Vector3 p0, Vector3 p1, Vector3 p2, Vector3 p3)
    {
        mP0 = p0;
        mP1 = p1;
        mP2 = p2;
        mP3 = p3;
    }

    /// <summary>
    /// u is not clamped; at u = 0 the value is p0 and the derivative 3(p1 - p0), and at u = 1 the
    /// value is p3.
    /// </summary>
    public void ValueAndDerivAt(float u, out Vector3 value, out Vector3 deriv)
    {
        float v = 1 - u;
        value = v * v * v * mP0 + 3 * v * v * u * mP1 + 3 * v * u * u * mP2 + u * u * u * mP3;
        deriv = 3 * v * v * (mP1 - mP0) + 6 * v * u * (mP2 - mP1) + 3 * u * u * (mP3 - mP2);
    }
}
