/*
 * Helpers on game objects: switching an object with all its descendants, moving an object onto or
 * off a layer, finding the root of the enabled colliders, stripping an object down to one kind of
 * component, and whether an object is switched on.
 */
using UnityEngine;

public class Util
{
	// The scratch buckets finds may reuse.
	public enum FindJunk
	{
		Temp,
	}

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

	// The nearest transform at or above t that has a rigidbody, or null.
	public static Transform FindParentWithBody(Transform t)
	{
		Rigidbody body = t.GetComponentInParent<Rigidbody>();
		return body == null ? null : body.transform;
	}

	// The plane body at or above t, or null.
	public static PlaneBody SearchPlaneBody(Transform t)
	{
		return t.GetComponentInParent<PlaneBody>();
	}

	// The rectangle a flat object covers in the world, across the axes other than the given normal:
	// its collider's bounds seen along that normal.
	public static Rect PlaneParameters(Transform t, Vector3 normal)
	{
		Bounds b = t.GetComponent<Collider>().bounds;
		Vector3 min = b.center - b.extents, size = b.size;
		return normal == Vector3.up ? new Rect(min.x, min.z, size.x, size.z) : new Rect(min.x, min.y, size.x, size.y);
	}

	// Awake: active in the scene, so woken.
	public static bool IsAwake(GameObject go)
	{
		return go.activeInHierarchy;
	}

	// The renderers under the component that draw with one of the materials, or all of them when no
	// materials are given.
	public static Renderer[] FindMaterials(Component root, Material[] materials)
	{
		return System.Array.FindAll(root.GetComponentsInChildren<Renderer>(), r => materials == null || System.Array.Exists(r.sharedMaterials, m => System.Array.IndexOf(materials, m) >= 0));
	}

	public static bool ApproxZero(float value)
	{
		return Mathf.Approximately(value, 0f);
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
