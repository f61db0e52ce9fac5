/*
 * Singleton for the active level's settings. Initialize starts the level's music when musicId
 * suits the game's current music flags.
 */
using UnityEngine;

/// <summary>
/// Contains all level settings.
/// Since these are serialized, it simplifies the handle so we don't have to mess with serializing a ton of separate behavior objects.
/// </summary>
public class LevelSettings : ReloadableMonoBehaviour
{
	/// <summary>
	/// Any id other than asteroids, including null, plays only while isEarthMusic is true.
	/// asteroids plays only while isWorldMusic is true. Otherwise Initialize starts nothing.
	/// </summary>
	public string musicId;
	
	// -------------------
	// Convenience singleton: we can guarantee only one level is active at a time.
	public static LevelSettings Inst;
	
	// -------------------
	void Awake() 	
	{
		Inst = this;
	}
	
	// -------------------
	void OnDestroy()
	{
		Inst = null;
	}
	
	// -------------------
	public void Initialize()
	{
		// HACK: Asteroid means don't use Earth, and vice-versa.
		if( musicId != "asteroids" && Game.Inst.isEarthMusic == true )
		{
			Jukebox.Inst.PlayMusic( musicId );			
		}
		else if( musicId == "asteroids" && Game.Inst.isWorldMusic == true )
		{
			Jukebox.Inst.PlayMusic( musicId );
		}
	}
}
