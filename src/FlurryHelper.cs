/*
 * Holds analytics tracking state: per-session counters kept in memory, and a SavedData object that
 * is persisted under KEY through SaveLoad. Purchases of gear packs are counted in savedData, which
 * is written only when Save is called. Control usage goes straight into PlayerPrefs under a key
 * built for each game count. Event logging funnels through flurryLogEventInternal with a timed
 * flag. ClearSessionData resets the per-session counters but not the tap game tallies.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Helper singleton class that encapsulates all communication with the Flurry service.
/// </summary>
public class FlurryHelper : MonoBehaviour 
{
	public const string KEY = "Flurry";
	public static FlurryHelper Inst;

	/// <summary>
	/// NOTE: These key strings have to match our Flurry reports, so DO NOT change them.
	/// </summary>
	public struct keys
	{
        /// <summary>
        /// Unlike the other keys, keyControls starts out null. All of these are mutable static
        /// strings, not constants.
        /// </summary>
        public static string keyControls = null;
        public static string keyPurchases = "Purchases";

        public static string keyDaysPlaying = "DaysPlaying";

        public static string keyPowerUps = "Used";

        public static string keyGears = "Gears";

        public static string keyHeight = "Height";

        public static string keyGamesAndSessions = "PauseCount";
	}

	// ---- Non-Persistent State: ----
	public bool firstPlay;
	public bool forcedPause;
	public bool gameInProgress;
	public float lastGameHeight;

	public int consecutiveGame; // times player has played the game from the time they unpause to the time they pause         
	public int levelsPlayedThisSession;
	public DateTime timeSuspended;
    public int boosterUsedThisSession, blasterUsedThisSession, bubbleUsedThisSession;
    /// <summary>
    /// Tap game tallies keep growing across sessions, because ClearSessionData leaves them alone.
    /// tapGameGearsEarned also rises whenever GameStatusData.sessionGearEarnedCount is set.
    /// </summary>
    public int tapGameTotalRounds = 0;
    public int tapGameGearsEarned = 0;
    public int tapGameBoostersEarned = 0;
    public int tapGameBlastersEarned = 0;
    public int tapGameBubblesEarned = 0;
    public int tapGameTokensEarned = 0;
    private static Dictionary<string,int> freqThisSession = new Dictionary<string, int>();

    // New stuff:
    public int pausesThisGame = 0; // unpause to pause     
    public int pausesThisSession = 0; // session to session
    public int gameStartsThisSession = 0;
    public ControlScheme prevControls = ControlScheme.Unset;
    public GraphicSetting prevGraphics = GraphicSetting.Unset;
    public bool prevSound = true;
    public bool prevMusic = true;
    public Sensitivity prevSensitivity = Sensitivity.Unset;
    public bool tiltCalibrated = false;
    public bool achievementsScrolled = false;

    // Tracking landing area
    public string drivenFrom;
    public string selectedWorld;
    public string storeSubMenu;
    public string drivenFromNotEnoughGears;
    public string atFreeGearLink;


    /// <summary>
	/// SavedData is saved between sessions
	/// </summary>
	public class SavedData : IStorable
	{
        public object Clone() { return MemberwiseClone(); }

        // General Game Stats
		public int timesPlayed = 0;
		public int gearCountLifetime = 0;
		public int voltUsedThisGame = 0;
		public int voltUsedLifetime = 0;
		public int voltTokenCollectedThisGame = 0;
		public int voltTokenCollectedLifetime = 0;
		public int tapTokenCollectedThisGame = 0;
		public int tapTokenCollectedLifetime = 0;
        public int boosterUsedThisGame = 0, boosterUsedLifetime = 0;
        public int blasterUsedThisGame = 0, blasterUsedLifetime = 0;
        public int bubbleUsedThisGame = 0, bubbleUsedLifetime = 0;
        public int totalGamePlayedSlider = 0, totalGamePlayedTilt = 0, totalGamePlayedClassic = 0; 	// 0=classic 1=tilt 2=slider
		public double timeElapsedThisGame = 0;
        public double dateFirstPlayed, dateLastPlayed;

        // Purchase Tracking
        public int timesBoosterPurchased = 0;
        public int timesBlasterPurchased = 0;
        public int timesBubblePurchased = 0;
        public int timesBoosterPackPurchased = 0;
        public int timesBlasterPackPurchased = 0;
        public int timesBubblePackPurchased = 0;
        public int timesGearPack1Purchased = 0;
        public int timesGearPack2Purchased = 0;
        public int timesGearPack3Purchased = 0;
        public int timesGearPack4Purchased = 0;
        public int timesGearPack5Purchased = 0;
    
        // Progress Tracking
        public string MaxLevelUnlocked;
    }
	/// <summary>
	/// Reaches storage only through Save, so counters raised by RecordGearPackPurchase stay in
	/// memory until then.
	/// </summary>
	public SavedData savedData;
	
	bool mIsReady = false;
	
	// ---------------------------------------

	// ---------------------------------------
	/// <summary>
	/// Creates the helper, kept across scenes, with the saved tallies or fresh ones.
	/// </summary>
	public static void StaticInitialize() 
	{
		if (Inst != null) return;
		Inst = new GameObject("FlurryHelper").AddComponent<FlurryHelper>();
		DontDestroyOnLoad(Inst);
		Inst.savedData = SaveLoad.Load<SavedData>(KEY) ?? new SavedData();
	}
	// ---------------------------------------
	
	
	// ---------------------------------------
	
	// ---------------------------------------
	void OnApplicationFocus (bool focus)
	{
	}
	
	
	/// <summary>
	/// Writes the whole savedData object under KEY in one call.
	/// </summary>
	public void Save()	{	SaveLoad.Save( KEY, savedData );	 }
    public void RecordControlsUsed()
    {
        // Example: with timesPlayed at 3, the key starts with _ControlsUsed_3_ and ends with the
        // scheme's name, so each scheme is counted separately for each game count.
        string prefix = "_ControlsUsed_" + savedData.timesPlayed + "_";
        string key = prefix + Options.Inst.mControlScheme.ToString();
        // A missing key starts at 1; an existing key is read and raised by one.
        if (PlayerPrefs.HasKey(key))
        {
            int value = PlayerPrefs.GetInt(key) + 1;
            PlayerPrefs.SetInt(key, value);
        }
        else
            PlayerPrefs.SetInt(key, 1);
    }

    public void RecordGearPackPurchase(string packID)
    {
        // Only the five known pack IDs raise a counter; any other ID falls through with no change.
        switch (packID)
        {
            case "com.velrebex.zapfast_pack1":
                savedData.timesGearPack1Purchased++;
                break;
            case "com.velrebex.zapfast_pack2":
                savedData.timesGearPack2Purchased++;
                break;
            case "com.velrebex.zapfast_pack3":
                savedData.timesGearPack3Purchased++;
                break;
            case "com.velrebex.zapfast_pack4":
                savedData.timesGearPack4Purchased++;
                break;
            case "com.velrebex.zapfast_pack5":
                savedData.timesGearPack5Purchased++;
                break;
        }
        
    }

	/// <summary>
	/// Untimed events go through the shared internal call with timed set to false.
	/// </summary>
	public void flurryLogEvent(string eventId, params KeyValuePair<string,string>[] paramList)
    {
		flurryLogEventInternal(eventId, paramList, false);
    }

	public void flurryLogEventTimed(string eventId, params KeyValuePair<string,string>[] paramList)
    {
		flurryLogEventInternal(eventId, paramList, true);
    }

	/// <summary>
	/// Sends the event with its parameters, keys and values each joined with commas, to Flurry.
	/// </summary>
	public void flurryLogEventInternal(	string eventId, KeyValuePair<string,string>[] paramList, bool timed)
    {
		var keys = new List<string>();
		var values = new List<string>();
		foreach (KeyValuePair<string,string> pair in paramList)
		{
			keys.Add(pair.Key);
			values.Add(pair.Value);
		}
		Flurry.FA_LogEventWithParametersTimed(eventId, string.Join(",", keys.ToArray()), string.Join(",", values.ToArray()), timed);
    }

	public void ClearSessionData()
	{
		// Resets the session counters and lastGameHeight. Tap game tallies, pausesThisGame, the
		// prev settings and the landing-area strings are kept.
		boosterUsedThisSession = 0;
        blasterUsedThisSession = 0;
        bubbleUsedThisSession = 0;
		consecutiveGame = 0;
        gameStartsThisSession = 0;
        pausesThisSession = 0;
		levelsPlayedThisSession = 0;
		lastGameHeight = 0;
	}
}
