/*
 * Moves a value from its initial value over a duration; a pushed block starts from where it stands.
 */
using UnityEngine;

[System.Serializable]
public class Interpolator
{
	public Vector3 initialValue;
}
