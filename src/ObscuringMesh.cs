/*
 * Marks a mesh that can hide what is behind it. ShouldSolidifyAnySingle tells whether one instance
 * at a height above its plane is drawn solid: always while the depth buffer sorts it, otherwise
 * only when it is not above the plane.
 */
using UnityEngine;

public class ObscuringMesh : MonoBehaviour
{
    public static bool ShouldSolidifyAnySingle(bool zBuffering, float height)
    {
        return zBuffering || height <= 0;
    }
}
