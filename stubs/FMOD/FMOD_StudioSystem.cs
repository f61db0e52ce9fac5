// Stand-in for the FMOD audio plug-in: the studio system that plays one-shot events. None exists
// until it is first asked for; it keeps the events it was asked to play and sounds nothing.
using System.Collections.Generic;
using UnityEngine;

public class FMOD_StudioSystem
{
	static FMOD_StudioSystem sInstance;

	public List<string> played = new List<string>();

	public static bool InstanceExists
	{
		get { return sInstance != null; }
	}

	public static FMOD_StudioSystem Instance
	{
		get { return sInstance ?? (sInstance = new FMOD_StudioSystem()); }
	}

	public void PlayOneShot(string path, Vector3 position)
	{
		played.Add(path);
	}
}
