/*
 * The game's level-wide singleton: Inst is the running game, set in Awake, which also loads the
 * saved progress. The statics answer questions about levels and the saved settings.
 */
using UnityEngine;

public class Game : ReloadableMonoBehaviour
{
	public static Game Inst;

	// Zap pickups a level's saved status keeps one flag for.
	public const int TotalLevelZapsStored = 3;

	public static WakeUpManager WakeUpManager = new WakeUpManager();

	public bool isEarthMusic = true;
	public bool isWorldMusic = true;

	// The saved player settings.
	public static Options save
	{
		get { return Options.Inst; }
	}

	// The level's number in the level database, found by its name or its scene.
	public static int LevelIndex(string name)
	{
		return LevelDatabase.Inst[name].globalLevelNumber;
	}

	void Awake()
	{
		Inst = this;
		Options.StaticInitialize();
		FlurryHelper.StaticInitialize();
		GameStatusData.StaticInitialize();
	}

	void OnDestroy()
	{
		Inst = null;
	}
}
