/*
 * The boss stages' effects: BPrefab names one of their prefabs (a sound is the Jukebox's effect of
 * that id, an item the prefab whose copies are in the level). Sound() plays sound effects through
 * the Jukebox and hands back a handle that Cancel stops.
 */
using UnityEngine;
using System.Collections.Generic;

public static class FXManager
{
	public class SoundPlayer
	{
		List<string> mPlayed = new List<string>();

		public int Play(string id, bool loop, float pitch)
		{
			if (Jukebox.Inst != null)
				Jukebox.Inst.PlaySFX(id, pitch, 1f, loop);
			mPlayed.Add(id);
			return mPlayed.Count - 1;
		}

		public void Cancel(int handle)
		{
			if (Jukebox.Inst != null && handle >= 0 && handle < mPlayed.Count)
				Jukebox.Inst.StopSFX(mPlayed[handle]);
		}
	}

	static SoundPlayer sSound = new SoundPlayer();

	public static string BPrefab(string name)
	{
		return name;
	}

	public static SoundPlayer Sound()
	{
		return sSound;
	}
}
