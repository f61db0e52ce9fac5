using UnityEngine;

// The level the player was asked to load.
public static class Loader
{
	public static string inputLevelName
	{
		get { return Application.loadedLevelName; }
	}
}
