using UnityEngine;

// Lookups in a transform hierarchy.
public static class Components
{
	// The first transform of that name in the hierarchy, depth first from the root itself.
	public static Transform FindNameInHierarchy(string name, Transform root, out bool found)
	{
		found = root.name == name;
		if (found)
			return root;
		foreach (Transform child in root)
		{
			Transform t = FindNameInHierarchy(name, child, out found);
			if (found)
				return t;
		}
		return null;
	}
}
