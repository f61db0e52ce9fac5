/*
 * The game's core: WorldTransform is what world-space effects are parented to; while it is not set
 * they stay at the scene's root.
 */
using UnityEngine;

public class Core
{
	public static Transform WorldTransform;
}
