/*
 * Finds the root of the actor a game object belongs to: the nearest object upward (itself
 * included) that carries a RootToken, or the object itself when none does.
 */
using UnityEngine;

public class Actor
{
	public static Transform Root(GameObject go)
	{
		RootToken token = go.GetComponentInParent<RootToken>();
		return token != null ? token.transform : go.transform;
	}
}
