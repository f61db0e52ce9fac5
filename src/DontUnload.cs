/*
 * Keeps its GameObject alive across scene loads by calling DontDestroyOnLoad in Start.
 */
using UnityEngine;

public class DontUnload : ReloadableMonoBehaviour
{
	void Start()
	{
		DontDestroyOnLoad(this);
	}
}
