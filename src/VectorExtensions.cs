/*
 * Copies a vector with its x replaced and its y and z kept.
 */
using UnityEngine;

public static class VectorExtensions
{
	public static Vector3 withX(this Vector3 v, float x)
	{
		return new Vector3(x, v.y, v.z);
	}
}
