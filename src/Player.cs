/*
 * The player's look at its surroundings.
 */
using UnityEngine;

public static class Player
{
	// Something solid just ahead of the player's feet along its plane, on the side it faces.
	public static bool IsObstacle(bool facingRight)
	{
		var wrapper = Cordy.Inst.wrapper;
		var ahead = facingRight ? wrapper.axisX : -wrapper.axisX;
		RaycastHit hit;
		return Physics.Raycast(new Ray(Cordy.Inst.transform.position + wrapper.axisY * CharacterBody.kCastSlop, ahead), out hit, CharacterBody.kWhiskerCastDistance, Layers.DefaultMask);
	}
}
