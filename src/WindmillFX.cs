/*
 * Holds only a rotor transform; it has no behaviour of its own.
 */
using Ninja.WebExport;
using UnityEngine;

public class WindmillFX : ReloadableMonoBehaviour {
    public Transform rotor;
}
