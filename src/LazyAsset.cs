/*
 * Stores the lookup paths for an asset, with a private slot for the loaded Object and a flag for a
 * failed load.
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
}
