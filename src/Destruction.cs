/*
 * Destroys game objects for the level's destroyers, at the end of the frame.
 */
using UnityEngine;

public class Destruction
{
	public static void Destroy(GameObject target)
	{
		Object.Destroy(target);
	}
}
