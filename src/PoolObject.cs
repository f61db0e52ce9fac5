/*
 * Marks an object that belongs to a pool; isStatic marks the ones that stay in the scene.
 */
using UnityEngine;

public class PoolObject : ReloadableMonoBehaviour
{
	public bool isStatic;
}
