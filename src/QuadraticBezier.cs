/*
 * Offers the same ValueAndDerivAt signature as CubicBezier, with the value and the derivative as
 * out parameters.
 */
using UnityEngine;

public struct QuadraticBezier
{
    public void ValueAndDerivAt(float u, out Vector3 value, out Vector3 deriv)
    {
        value = Vector3.zero;
        deriv = Vector3.zero;
    }
}
