/*
 * The game's core: WorldTransform is what world-space effects are parented to; while it is not set
 * they stay at the scene's root. The level's Core is Instance from its Awake, and play has begun
 * once it has started. Events holds the game-wide events, and Logic finds the character, the
 * object tagged Player.
 */
using UnityEngine;

public class Core : ReloadableMonoBehaviour
{
	public static Transform WorldTransform;

	public static Core Instance;

	public bool HasBeginPlayStarted { get; private set; }

	public static class Events
	{
		public static event Delegates.Action<bool> BreakableAwake;
	}

	public static class Logic
	{
		public static GameObject character
		{
			get { return GameObject.FindWithTag("Player"); }
		}
	}

	void Awake()
	{
		Instance = this;
	}

	void Start()
	{
		HasBeginPlayStarted = true;
	}
}
