/*
 * Math helpers. QuatMultClosest multiplies two rotations and gives the vector part of the product
 * taken on the side where w is not negative, the shorter way round; twice it over a time step is an
 * angular velocity.
 */
using UnityEngine;

public class GameMath
{
	public static Vector3 QuatMultClosest(Quaternion a, Quaternion b)
	{
		Quaternion q = a * b;
		float sign = (q.w < 0) ? -1 : 1;
		return new Vector3(q.x, q.y, q.z) * sign;
	}
}
