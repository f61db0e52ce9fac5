/*
 * A ray built from an origin and a direction that the caller must already have normalized.
 */
using UnityEngine;

public struct FastRay
{
    public FastRay(Vector3 origin, Vector3 alreadyNormalizedDirection)
    {

    }
}
