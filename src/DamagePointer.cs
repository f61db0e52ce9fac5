/*
 * Marks the pointer that shows where the boss takes damage; the stage shows it when its shield breaks.
 */
using UnityEngine;

public class DamagePointer : MonoBehaviour
{
}
