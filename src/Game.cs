/*
 * The game's level-wide singleton: Inst is the running game, set in Awake, which also loads the
 * saved progress. The statics answer questions about levels and the saved settings.
 */
using System.Collections.Generic;
using UnityEngine;

public class Game : ReloadableMonoBehaviour
{
	public static Game Inst;

	// Zap pickups a level's saved status keeps one flag for.
	public const int TotalLevelZapsStored = 3;

	public static WakeUpManager WakeUpManager = new WakeUpManager();

	public bool isEarthMusic = true;
	public bool isWorldMusic = true;

	// The level's objects, the player's spawn point, the editor's player spawner and the endless
	// ground plane, as the scene sets them.
	public GameObject levelRoot;
	public Transform playerSpawnPoint;
	// The second character the level may hold, seen through the back camera.
	public GameObject love;
	public OopsSpawner ed_oopsSpawner;
	public Infiniplane infiniplane;

	// Called with the game when the level ends.
	public Delegates.Action<Game> at_LevelEnds = delegate {};

	public static Cordy Player
	{
		get { return Cordy.Inst; }
	}

	// Sounds without a place in the world.
	public static class Audio2D
	{
		public static void PlayClip(AudioSource source)
		{
			source.Play();
		}
	}

	// The developer's restart controls: callbacks that put things back as they started.
	public static class DevControls
	{
		static List<Delegates.Action<bool>> sControls = new List<Delegates.Action<bool>>();

		public static void AddControl(Delegates.Action<bool> control)
		{
			sControls.Add(control);
		}

		public static void RemoveControl(Delegates.Action<bool> control)
		{
			sControls.Remove(control);
		}
	}

	// The saved player settings.
	public static Options save
	{
		get { return Options.Inst; }
	}

	// Set in the overlay builder scene.
	public static bool autoDebugStuff;

	// The level's one component of that type, as the bosses find the player's stun controller.
	public static T FindActor<T>() where T : Component
	{
		return (T)Object.FindObjectOfType(typeof(T));
	}

	// The level's number in the level database, found by its name or its scene.
	public static int LevelIndex(string name)
	{
		return LevelDatabase.Inst[name].globalLevelNumber;
	}

	// Moves the transform in a straight line to the point over the duration, after the delay, then
	// calls done; it runs as a sequence of the update driver.
	public static CoroutineHandle TransitionPx(Transform t, Vector3 to, float duration, float delay, Delegates.Action done)
	{
		return CoroutineHandle.Run(TransitionPxSteps(t, to, duration, delay, done));
	}

	static System.Collections.IEnumerator TransitionPxSteps(Transform t, Vector3 to, float duration, float delay, Delegates.Action done)
	{
		if (delay > 0)
			yield return delay;
		Vector3 from = t.position;
		for (float elapsed = 0; elapsed < duration; elapsed += Time.deltaTime)
		{
			t.position = Vector3.Lerp(from, to, elapsed / duration);
			yield return null;
		}
		t.position = to;
		if (done != null)
			done();
	}

	void Awake()
	{
		Inst = this;
		GamePrefs.Load();
		Options.StaticInitialize();
		FlurryHelper.StaticInitialize();
		GameStatusData.StaticInitialize();
	}

	void OnDestroy()
	{
		Inst = null;
	}
}
