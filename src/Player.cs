/*
 * The player's look at its surroundings.
 */
using UnityEngine;

public static class Player
{
	// A plane body just ahead of the player's feet along its plane, on the side it faces; it becomes
	// the player's plane on that side.
	public static bool IsObstacle(bool facingRight)
	{
		var wrapper = Cordy.Inst.wrapper;
		var ahead = facingRight ? wrapper.axisX : -wrapper.axisX;
		RaycastHit hit;
		PlaneBody other = null;
		if (Physics.Raycast(new Ray(Cordy.Inst.transform.position + wrapper.axisY * CharacterBody.kCastSlop, ahead), out hit, CharacterBody.kWhiskerCastDistance, Layers.DefaultMask))
			other = hit.collider.GetComponentInParent<PlaneBody>();
		if (facingRight)
			wrapper.onRightPlane = other != null ? other.wrapper : null;
		else
			wrapper.onLeftPlane = other != null ? other.wrapper : null;
		return other != null;
	}
}
