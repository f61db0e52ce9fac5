/*
 * Stores the lookup paths for an asset, with a private slot for the loaded Object and a flag for a
 * failed load. Converting it to a GameObject loads the prefab from Resources once.
 */
using UnityEngine;

/// <summary>
/// Loads an asset from either the Unity Resources directory or else an asset bundle, common interface for both.
/// Once loaded the asset is returned transparently via casting (cast it also with "as" without typecasting it directly).
/// </summary>
public class LazyAsset : ReloadableMonoBehaviour
{
	private Object asset;
	private bool failed = false;
	public string resourcePath;
    public string path;

	// The prefab at resourcePath, loaded from Resources on first use; null when it is not there.
	public static implicit operator GameObject(LazyAsset lazy)
	{
		if (lazy == null)
		{
			return null;
		}
		if (lazy.asset == null && !lazy.failed)
		{
			lazy.asset = Resources.Load(lazy.resourcePath, typeof(GameObject));
			lazy.failed = lazy.asset == null;
		}
		return lazy.asset as GameObject;
	}
}
