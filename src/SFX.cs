using UnityEngine;

// Plays a sound effect by its id on the jukebox, while there is one.
public static class SFX
{
	public static void Play(string id)
	{
		if (Jukebox.Inst != null)
			Jukebox.Inst.PlaySFX(id);
	}
}
