/*
 * Sets up the PlanarStream that carries a game object's instances on its plane.
 */
using UnityEngine;

public class StreamUtil
{
    public static PlanarStream PrepareStream(GameObject go, Plane plane)
    {
        return go.AddComponent<PlanarStream>();
    }
}
