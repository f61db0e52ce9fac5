/*
 * Finds a transform below another by its path of names, or else by its name at any depth.
 */
using UnityEngine;

public class TransformPath
{
	public static Transform Find(Transform root, string path)
	{
		Transform found = root.Find(path);
		if (found != null)
		{
			return found;
		}
		foreach (Transform child in root)
		{
			found = Find(child, path);
			if (found != null)
			{
				return found;
			}
		}
		return null;
	}
}
