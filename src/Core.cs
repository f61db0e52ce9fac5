/*
 * The game's core: WorldTransform is what world-space effects are parented to; while it is not set
 * they stay at the scene's root. The level's Core is Instance from its Awake, and play has begun
 * once it has started. Events holds the game-wide events, and Logic finds the character, the
 * object tagged Player. Data holds the current world's song and its chosen gem skin (none chosen:
 * no skin sound), and Audio loads sound prefabs from the resources and spawns copies of them.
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

	public static class Data
	{
		public class GemSkin
		{
			public string sfx;
		}

		public class SongInfo
		{
			public GemSkin selectedGemSkin = new GemSkin();
		}

		public class World
		{
			SongInfo mSong = new SongInfo();

			public SongInfo CurrentSongInfo()
			{
				return mSong;
			}
		}

		static World sWorld = new World();

		public static World CurrentWorld()
		{
			return sWorld;
		}
	}

	public static class Audio
	{
		// The prefab at "category/name" in the resources.
		public static Transform Prefab(string category, string name)
		{
			GameObject go = Resources.Load(category + "/" + name, typeof(GameObject)) as GameObject;
			return go == null ? null : go.transform;
		}

		public static Transform Spawn(Transform prefab)
		{
			Transform t = (Transform)Object.Instantiate(prefab);
			t.gameObject.SetActive(true);
			return t;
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
