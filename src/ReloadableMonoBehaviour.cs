using UnityEngine;


/// <summary>
/// Inherit from this instead of MonoBehavior; it allows assets referencing this
/// object to be automatically updated at runtime when the prefab file changes.
/// (This can save 30-60 seconds of iteration time!)
/// </summary>
public class ReloadableMonoBehaviour : ReloadHelper
{
	/// <summary>
	/// The transform this object hangs under.
	/// </summary>
	protected Transform Parent
	{
		get { return transform.parent; }
	}

	/// <summary>
	/// Every component of the type on this object and its descendants, inactive ones included.
	/// </summary>
	protected void CollectDescendantComponents<T>(out T[] components)
	{
		components = GetComponentsInChildren<T>(true);
	}
}

/// <summary>
/// We use this behind the scenes, but typically you're better off using ReloadableMonoBehaviour.
/// </summary>
public class ReloadHelper : MonoBehaviour
{}
