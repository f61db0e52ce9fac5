/*
 * Asks Unity to unload unreferenced assets, then forces a garbage collection.
 */
using System;
using UnityEngine;

public class Memory 
{
    // -----------------------------------------
	public static void ReleaseUnused()
	{
		Resources.UnloadUnusedAssets();
		GC.Collect();
	}
}
