/*
 * Marks a spring pad that stops what lands on it before launching it.
 */
using UnityEngine;

public class BounceHelper : ReloadableMonoBehaviour
{
}
