/*
 * Questions about the object hierarchy: HasDescendent tells whether an object is the given one or
 * lies somewhere under it; GetParentTransformWithTag finds the nearest of a transform and its
 * parents that carries a tag.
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

	public static Transform GetParentTransformWithTag(Transform t, string tag)
	{
		for (; t != null; t = t.parent)
		{
			if (t.CompareTag(tag))
			{
				return t;
			}
		}
		return null;
	}
}
