/*
 * The level's main scenery object; instance is the one in the loaded level.
 */
using UnityEngine;

public class Monster : ReloadableMonoBehaviour
{
	public static Monster instance;

	void Awake()
	{
		instance = this;
	}

	void OnDestroy()
	{
		instance = null;
	}
}
