/*
 * Marks the collider of a beam, whose collisions ParametricTransform leaves as they are.
 */
using UnityEngine;

public class BeamCollider : ReloadableMonoBehaviour
{
}
