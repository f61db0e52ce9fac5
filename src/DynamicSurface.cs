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

	/// <summary>
	/// Sags under the grounded bodies on it: each presses down by its mass (capped) times the
	/// displacement factor, fading to nothing gravitySagDist away; the ends stay flat within flatDist,
	/// and the sag stops at sagLimit.
	/// </summary>
	public override float GetLocalYAt (float localX)
	{
		if (Mathf.Abs(localX) > halfWidth - flatDist)
		{
			return 0;
		}
		float sag = 0;
		foreach (ContactBody body in contactBodies)
		{
			float falloff = 1 - Mathf.Abs(localX - body.worldX) / gravitySagDist;
			if (!body.dead && falloff > 0)
			{
				sag += Mathf.Min(body.mass, massCap) * displacementFactor * body.groundedFactor * falloff;
			}
		}
		return -Mathf.Min(sag, sagLimit);
	}
}

public partial class RollingSineSurface : DynamicSurface
{
	public float frequency;
	public float speed;
	public float magnitude;
	public float limit;
	public float flatDist;

	/// <summary>
	/// A sine wave of the given frequency rolling along at speed, its height capped at limit; the
	/// ends stay flat within flatDist.
	/// </summary>
	public override float GetLocalYAt (float localX)
	{
		if (Mathf.Abs(localX) > halfWidth - flatDist)
		{
			return 0;
		}
		return Mathf.Clamp(magnitude * Mathf.Sin(frequency * localX - speed * Time.time), -limit, limit);
	}
}
