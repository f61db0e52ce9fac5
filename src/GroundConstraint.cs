/*
 * Marks ground that a falling block pushes back from harder.
 */
using UnityEngine;

public class GroundConstraint : ReloadableMonoBehaviour
{
}
