/*
 * Kept on a spawned object: the original it was spawned from.
 */
using UnityEngine;

public class SpawnedTracker : ReloadableMonoBehaviour
{
	public Object originalInstance;
}
