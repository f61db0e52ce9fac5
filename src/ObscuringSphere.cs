/*
 * Marks a sphere that can hide what is behind it.
 */
using UnityEngine;

public class ObscuringSphere : MonoBehaviour
{
}
