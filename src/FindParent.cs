using UnityEngine;

// Looks for a component on an object or the nearest of its parents.
public static class FindParent
{
	public static T InParents<T>(GameObject go) where T : Component
	{
		for (Transform t = go.transform; t != null; t = t.parent)
		{
			T c = t.GetComponent<T>();
			if (c != null)
				return c;
		}
		return null;
	}
}
