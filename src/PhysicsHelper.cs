using System;
using UnityEngine;

/// <summary>
/// NOTE: when adding new layers, do 3 things:
/// * add a new layer enum !!
/// * add a new entry to the collisionMask matrix named "include[layername]".
/// * Make sure the entry added to the matrix is marked for inclusion according to whether it should be part of the kNoCollisionsMask or not.
/// 
/// Otherwise, bad things happen.
/// </summary>
public class PhysicsHelper {
	/// <summary>
	/// NOTE: when adding new layers, do 2 things:
	/// * add a new entry to the collisionLayer matrix named "include[layername]".
	/// * Make sure the entry added to the matrix is marked for inclusion according to whether it should be part of the kNoCollisionsMask or not
	/// </summary>
	public static int kNoCollisionsLayer = 0;
	public static int kNoCollisionsMask;

	public static void DisableCollisionsBetweenObjects(GameObject objectA, GameObject objectB, bool disable) {
		SpawnedTracker sa = objectA.GetComponent<SpawnedTracker>();
		SpawnedTracker sb = objectB.GetComponent<SpawnedTracker>();
		Physics.IgnoreCollision(objectA.collider, objectB.collider, disable && Type.GetType("Sromnoid").IsInstanceOfType(sa.originalInstance) && Type.GetType("RobotDrone").IsInstanceOfType(sb.originalInstance));
	}
}
