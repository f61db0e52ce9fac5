/*
 * Copies the inspector timeScale into Unity's global Time.timeScale once, when Awake runs.
 */
using UnityEngine;


/// <summary>
/// Allows the game to be played at a different timeScale than real time.
/// </summary>
public class DebugTimeControl : ReloadableMonoBehaviour
{
	public float timeScale = 1f;
	
	// Awake
	void Awake()
	{
		Time.timeScale = timeScale;
	}
	
}
