/*
 * Holds one tunable value, updateInterval, which defaults to 0.5.
 */
using UnityEngine;

public class FPS : ReloadableMonoBehaviour
{
    public float updateInterval = 0.5f;
}
