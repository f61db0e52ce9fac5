/*
 * Persistent progress records. LevelStatusData keeps one level's flags, best time, zap pickups,
 * tags and play count. GameStatusData keeps the gear total, total time and the level array, saved
 * under kSaveKey through SaveLoad. Session gear counts go through write-only properties and are
 * not saved.
 */
using UnityEngine;

public class LevelStatusData : IStorable
{
	public object Clone() { return MemberwiseClone(); }

	public string sceneName;
	public bool completed = false;
	public bool collected = false;
	public bool speeded = false;
	public float bestTime = 0;
	public bool removedBanner = false;
    public bool[] zapsCollected = new bool[Game.TotalLevelZapsStored];
    public string[] levelTags = new string[0];
    public int timesPlayed = 0;
};

public class GameStatusData : IStorable
{
    public object Clone() { return MemberwiseClone(); }

    public const string kSaveKey = "GameStatusData";
	public int gearCount = 0;
	public float totalTime = 0;
	
	public LevelStatusData[] levelData;
	int sessionGearEarnedCount_notsaved;
	int sessionGearSpentOrLostCount_notsaved;
	
	public static GameStatusData Inst;
	// ---------------------------------
	
	/// <summary>
	/// Loads the saved progress into Inst, or starts it afresh with one record per level of the
	/// level database.
	/// </summary>
	public static void StaticInitialize()
	{
		Inst = SaveLoad.Load<GameStatusData>( kSaveKey ) ?? new GameStatusData();
		if( Inst.levelData == null )
		{
			Inst.levelData = System.Array.ConvertAll( LevelDatabase.Inst.data, level => new LevelStatusData { sceneName = level.levelFileName } );
		}
		// The special levels not yet completed are still playable.
		SpecialLevelProgress.removeMeFromPlayeableLevels.Clear();
		for( int i = 0; i < Inst.levelData.Length; ++i )
		{
			if( !LevelDatabase.Inst.data[i].isRegularLevel && !Inst.levelData[i].completed ) SpecialLevelProgress.removeMeFromPlayeableLevels.Add( LevelDatabase.Inst.data[i].levelName );
		}
	}
		
	/// <summary>
	/// Replaces the session earned count, but adds the same amount to the tap game gear tally.
	/// </summary>
	public int sessionGearEarnedCount
	{ 
		set {
			sessionGearEarnedCount_notsaved = value;
			FlurryHelper.Inst.tapGameGearsEarned += value;
		}
	}
	public int sessionGearSpentOrLostCount
	{ set {
			sessionGearSpentOrLostCount_notsaved = value;
	  	}
	}
	
	public void Clear()
	{
		// Copies the defaults from a fresh instance. levelData has no initializer, so it becomes
		// null.
		GameStatusData blank = new GameStatusData();
		levelData = blank.levelData;
		gearCount = blank.gearCount;
		totalTime = blank.totalTime;
	}
	

	public void ClearStory()
	{
		foreach(LevelStatusData level in levelData) level.collected = false;
		foreach(LevelStatusData level in levelData) level.completed = false;
		gearCount = 0;
		totalTime = 0;
		Save();
	}
	
	public void Save()
	{
		SaveLoad.Save( kSaveKey, this);
	}
}
