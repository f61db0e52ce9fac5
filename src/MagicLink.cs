using UnityEngine;

/// <summary>
/// Magical script that wears the guise of a ScriptableObject, that allows
/// us to include stuffs into a build, that otherwise may never be loaded
/// statically or dynamically.
/// </summary>
public class MagicLink : ScriptableObject{}
