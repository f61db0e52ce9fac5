using UnityEngine;


/// <summary>
/// Inherit from this instead of MonoBehavior; it allows assets referencing this
/// object to be automatically updated at runtime when the prefab file changes.
/// (This can save 30-60 seconds of iteration time!)
/// </summary>
public class ReloadableMonoBehaviour : ReloadHelper
{}

/// <summary>
/// We use this behind the scenes, but typically you're better off using ReloadableMonoBehaviour.
/// </summary>
public class ReloadHelper : MonoBehaviour
{}
