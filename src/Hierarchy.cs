/*
 * Questions about the object hierarchy: HasDescendent tells whether an object is the given one or
 * lies somewhere under it.
 */
using UnityEngine;

public class Hierarchy
{
	public static bool HasDescendent(GameObject ancestor, GameObject descendent)
	{
		for (Transform t = descendent.transform; t != null; t = t.parent)
		{
			if (t == ancestor.transform)
			{
				return true;
			}
		}
		return false;
	}
}
