/*
 * Helpers on game objects: switching an object with all its descendants, moving an object onto or
 * off a layer, finding the root of the enabled colliders, stripping an object down to one kind of
 * component, and whether an object is switched on.
 */
using UnityEngine;

public class Util
{
	// Sets the object and every descendant, inactive ones included.
	public static void SetActiveRecursively(GameObject go, bool active)
	{
		foreach (Transform t in go.GetComponentsInChildren<Transform>(true))
		{
			t.gameObject.SetActive(active);
		}
	}

	// The root transform of the first enabled collider, or null when none is enabled.
	public static Transform FindEnabledRootGameObject(Collider[] colliders)
	{
		foreach (Collider c in colliders)
		{
			if (c.enabled)
			{
				return c.transform.root;
			}
		}
		return null;
	}

	// Destroys every component of the object except those of the given type.
	public static void DestroyExceptFor(GameObject go, System.Type keep)
	{
		foreach (Component c in go.GetComponents<Component>())
		{
			if (!keep.IsInstanceOfType(c))
			{
				Object.Destroy(c);
			}
		}
	}

	public static bool IsActive(GameObject go)
	{
		return go.activeSelf;
	}

	public static void EnableLayer(GameObject go, LayerNum layer)
	{
		go.layer = (int)layer;
	}

	// An object on the layer goes back to the default layer.
	public static void DisableLayer(GameObject go, LayerNum layer)
	{
		if (go.layer == (int)layer)
		{
			go.layer = LayerHelper.kDefault;
		}
	}
}
