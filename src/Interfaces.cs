using System.Linq;
using UnityEngine;

// Finds the components of an object's hierarchy that play a part for the game.
public static class Interfaces
{
	// The level references in the object's hierarchy that refer to the level.
	public static LoadLevelReference[] GetLevelReferences(string levelName, GameObject go)
	{
		return go.GetComponentsInChildren<LoadLevelReference>(true).Where(r => r.levelName == levelName).ToArray();
	}
}
