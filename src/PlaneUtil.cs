/*
 * Plane helpers for plane-bound bodies: a plane from a point and normal, projecting a point onto a
 * plane, the point on an arc nearest a point, and the signed distance of a point from a plane
 * (Distance: of the plane ahead of a point).
 */
using UnityEngine;

public static class PlaneUtil
{
	public static Plane Normal_Plane(Vector3 point, Vector3 normal)
	{
		return new Plane(normal, point);
	}

	public static Vector3 Project_Point_Plane(Vector3 point, Plane plane)
	{
		return plane.ClosestPointOnPlane(point);
	}

	// The arc runs at radius from its centre along the plane's normal, so the point is carried along
	// the normal to the arc on its own side of the plane.
	public static Vector3 Intersect_Arc_Plane_Near(Vector3 point, float radius, float directionSign, Plane plane)
	{
		float side = plane.SignedDistanceAlongNormalTo(point) < 0 ? -1f : 1f;
		return plane.ClosestPointOnPlane(point) + plane.normal * radius * side;
	}

	// How far the plane lies ahead of the point along its normal.
	public static float Distance(this Plane plane, Vector3 point)
	{
		return -plane.SignedDistanceAlongNormalTo(point);
	}

	// Positive on the side the normal points to.
	public static float SignedDistanceAlongNormalTo(this Plane plane, Vector3 point)
	{
		return Vector3.Dot(plane.normal, point) + plane.distance;
	}
}
