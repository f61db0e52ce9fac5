/*
 * Moves a value from its initial value over a duration; a pushed block starts from where it stands.
 */
using UnityEngine;

[System.Serializable]
public class Interpolator
{
	public Vector3 initialValue;
	public Vector3 finalValue;
	public float Duration = 1f;
	[System.NonSerialized] public float interpolant;

	public Vector3 Get()
	{
		return Vector3.Lerp(initialValue, finalValue, interpolant);
	}
}
