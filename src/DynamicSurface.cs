/*
 * Data for surfaces that bodies rest on. ContactBody records one body's contact state, and
 * DynamicSurface subclasses report a height for any local x across a half width. The two
 * sine-shaped subclasses each declare their own tuning fields.
 */
using UnityEngine;
using System.Collections.Generic;

public class ContactBody
{
	public Transform transform;
	public Rigidbody rigidbody;
	public float groundedFactor;
	public float halfWidth;
	public float worldX;
	public float mass;
	public bool dead;
	public bool lastWasGrounded;
}

public abstract class DynamicSurface
{
	public float halfWidth;
	public float inverseHalfWidth;
	public List<ContactBody> contactBodies;

	/// <summary>
	/// Takes a local x and returns the surface's local y there.
	/// </summary>
	public abstract float GetLocalYAt (float localX);
}

public partial class ContactSineSurface : DynamicSurface
{
	public float displacementFactor;
	public float gravitySagDist;
	public float sagLimit;
	public float massCap;
	public float flatDist;
}

public partial class RollingSineSurface : DynamicSurface
{
	public float frequency;
	public float speed;
	public float magnitude;
	public float limit;
	public float flatDist;
}
