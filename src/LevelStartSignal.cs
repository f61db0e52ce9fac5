using UnityEngine;

/// <summary>
/// Triggers when a level completes loading and attempts to activate.
/// </summary>
public class LevelStartSignal : ReloadableMonoBehaviour {	
}
