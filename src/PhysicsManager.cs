/*
 * Turns collisions between two layers on and off.
 */
using UnityEngine;

public class PhysicsManager
{
	public static PhysicsManager instance = new PhysicsManager();

	public void EnableLayerCollision(int layer1, int layer2)
	{
		Physics.IgnoreLayerCollision(layer1, layer2, false);
	}

	public void DisableLayerCollision(int layer1, int layer2)
	{
		Physics.IgnoreLayerCollision(layer1, layer2, true);
	}
}
