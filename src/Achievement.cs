/*
 * Keeps the achievement table: it unlocks achievements when game events or callers ask, reports
 * each unlock to Game Center, shows the unlocked ones one at a time as pop-ups, and saves every
 * state change. Awake indexes DB by ID, loads the saved states and stats, subscribes to the
 * CollectedGear and Achievement events, and only then sets the ready flags that let Update pop
 * anything. Unlock moves a Locked row to Unlocked and queues it in mPops. HandlePops, run from
 * Update, takes the queue's head, marks it Popped and creates the pop-up. Save writes one
 * SavedData per DB row, plus the stats and the last-asked time, under the three keys below.
 */
using UnityEngine;
using System.Collections.Generic;

public class Achievement : LocalizableText {
    const string DEFAULT_URL = "http://www.studio.example/games/";
    /// <summary>
    /// GamePrefs keys that Save writes and Load reads: the row states, the stats and the last-asked
    /// time.
    /// </summary>
    public const string KEY = "AchivementSavedData";
    public const string STATS_KEY = "AchivementSavedStats";
    public const string LAST_ASKED_KEY = "AchivementSavedDatamLastAsked";

    /// <summary>
    /// An achievement's ID is appended to this prefix to make the ID sent to Game Center.
    /// </summary>
    public const string GC_ACHIEVEMENT_PREFIX = "com.alleren.cordy2.achievements.";

    /// <summary>
    /// The length of SavedStats.tippyLocChecklist.
    /// </summary>
    public const int TOTAL_TIPPY_LOCATIONS = 7;

    /// <summary>
    /// Unlock acts only on Locked rows, and ReUnlockAchieved treats every other state as earned.
    /// </summary>
    public enum State
    {
        Locked,
        Unlocked,
        Popped,
        Reviewed,
        Shared
    }

    /// <summary>
    /// The seconds mDelayTimer must build up before each pop-up.
    /// </summary>
    const float DELAY = 3f;
    const int DAY_INTERVAL = 1;

    public Anim popUpPrefab = null;
    public Anim iconPrefab = null;

    public enum InGameImage
    {
        Special = 0,
        Collection = 1,
        Action = 2,
        Completion = 3,
    }
    
    /// <summary>
    /// The saved form of one row, its ID and state. Load matches it back to a row by ID.
    /// </summary>
    public class SavedData : IStorable {
        public object Clone() { return MemberwiseClone(); }

        public string ID;
        public State state;
    }

    [System.Serializable]
    public class SavedStats : IStorable
    {
        public object Clone() { return MemberwiseClone(); }

        // Required for simple FlashBack JS achievements
        public int doubleJumpCount = 0;
        public int timedJumpCount = 0;
        public int gearCount = 0;
        public int voltCount = 0;
        public int breakCount = 0;

        // Required for Achievement.cs achievements
        public float tiltingMeters = 0f;
        public float slidingMeters = 0f;
        public float buttonMeters = 0f;
        public bool[] tippyLocChecklist = new bool[TOTAL_TIPPY_LOCATIONS];        
    }

    /// <summary>
    /// One DB row with its per-language titles and descriptions. Its state sits in a private field,
    /// so it is not part of the serialized row, and Load restores it from SavedData.
    /// </summary>
    [System.Serializable]
    public class Data
    {
        public string ID;
        public string LinkToImage;
        public bool Lite;
        public bool Chrome;
        public int Gears;
        public InGameImage InGameImage;
        public int OpenFeintID;

        public string TitleEnglish;
        public string DescriptionEnglish;

        public string TitleJapanese;
        public string DescriptionJapanese;

        public string TitleKorean;
        public string DescriptionKorean;

        public string TitleChinese;
        public string DescriptionChinese;

        public string TitleFrench;
        public string DescriptionFrench;

        public string TitleGerman;
        public string DescriptionGerman;

        public string TitleItalian;
        public string DescriptionItalian;

        public string TitleSpanish;
        public string DescriptionSpanish;
        
        private State _state = State.Locked;       

        public State state {
            get { return _state; }
            set {
                _state = value;
            }
        }

        /// <summary>
        /// Copies only the state. Load has already matched the ID.
        /// </summary>
        public void SetFromSavedData(SavedData savedData) {
            _state = savedData.state;
        }

        public void SetToSavedData(SavedData savedData) {
            savedData.ID = ID;
            savedData.state = _state;
        }
    }

    /// <summary>
    /// Save writes one entry per row, in this order.
    /// </summary>
    public Data[] DB;   

    /// <summary>
    /// Built in Awake. When two rows share an ID, the later one wins.
    /// </summary>
    Dictionary<string, Data> mDict = null;
    /// <summary>
    /// Rows that are unlocked and not yet popped, oldest first. mPopped collects the popped rows,
    /// and neither list is saved.
    /// </summary>
    List<Data> mPops;
    public List<Data> mPopped = new List<Data>();
    
    CoroutineHandle mPopHandle;

    public List<string> mCombo = new List<string>();
    CoroutineHandle mCheckComboHandle;
    
    float mDelayTimer = 0f;

    /// <summary>
    /// Set to true at the end of Awake and to false in OnDestroy.
    /// </summary>
    public static bool isReady = false;
    static Achievement sInst = null;
    double mLastAsked;
    public SavedStats mStats = new SavedStats();
    /// <summary>
    /// The pause counter. HandlePops runs only while it is zero or less.
    /// </summary>
    int mPause = 0;
    bool mIsReady = false;
    float[] mGearTimes;
    int mGearTimesTail = 0;

    Anim popAnim;
    Anim iconsAnim;

    const int GEAR_TIME_COUNT = 25;

    // A counter: each pause needs its unpause before pop-ups show again.
    public void PausePop(bool pause) {
        mPause += pause ? 1 : -1;
    }

    // Locks every achievement again and starts the stats afresh.
    public void Clear() {
        foreach (Data data in DB) data.state = State.Locked;
        mPops.Clear();
        mPopped.Clear();
        mStats = new SavedStats();
        // Passes true, so the reset is saved at once.
        Save(true);
    }

    // A locked achievement unlocks, waits for its pop-up and is reported to Game Center.
    public void Unlock(string id) {
        Data data;
        // Unknown IDs and rows that are no longer Locked are ignored, so a repeated event unlocks
        // and submits only once.
        if (!mDict.TryGetValue(id, out data) || data.state != State.Locked) return;
        data.state = State.Unlocked;
        mPops.Add(data);
        GameCenter.GC_SubmitAchievement(GC_ACHIEVEMENT_PREFIX + id, 100f);
        Save();
    }

    private void DoubleJumpHandler() {
        ++mStats.doubleJumpCount;
    }

    private void TimedJumpHandler() {
        ++mStats.timedJumpCount;
    }

    private void GearHandler(int count, bool doNotCountForAchievement) {
        if (!doNotCountForAchievement) mStats.gearCount += count;
    }

    public void BlockBreakingHandler() {
        ++mStats.breakCount;
    }

    public void LevelStart() {        
    }

    public void LevelEnd() {        
    }

    // A collected gear counts its amount (one when the event gives none); an Achievement event
    // unlocks the achievement it names.
    void EventCallback(Object sender, GameEventType type, string data) {
        int count;
        switch (type) {
        case GameEventType.CollectedGear:
            // The event text "5" adds 5 gears. Empty or non-numeric text adds 1.
            GearHandler(int.TryParse(data, out count) ? count : 1, false);
            break;
        case GameEventType.Achievement:
            Unlock(data);
            break;
        }
    }

    // The oldest unlocked achievement pops up, one every DELAY seconds while pop-ups are not paused.
    void HandlePops() {
        // Time builds up only while something waits and pops are not paused. With three rows
        // queued, the first pops after 3 s, the next 3 s later, and so on.
        if (mPause > 0 || mPops.Count == 0) return;
        mDelayTimer += Time.deltaTime;
        if (mDelayTimer < DELAY) return;
        // Reset, so each later pop waits the full DELAY again.
        mDelayTimer = 0f;
        Data data = mPops[0];
        mPops.RemoveAt(0);
        data.state = State.Popped;
        mPopped.Add(data);
        if (popUpPrefab != null) popAnim = (Anim)Instantiate(popUpPrefab);
        Save();
    }

    void Update() {        
        // Keeps Update from running HandlePops before Awake has built mPops and loaded the states.
        if (mIsReady) HandlePops();
    }

    public void HandleCheckCombo(string enemyName) {
    }

    public void HandleTippyChecklist(int tippyID)
    {
    }

    void CheckAchievementBoogieBounce()
    {
    }

    void CheckAchievementBoogieBounder()
    {
    }

    void Awake() {        
        sInst = this;
        mDict = new Dictionary<string, Data>();
        // A missing DB leaves the dictionary empty.
        foreach (Data data in DB ?? new Data[0]) mDict[data.ID] = data;
        mPops = new List<Data>();
        // Must follow the dictionary build, because Load matches saved IDs through mDict.
        Load();
        GameEventMgr.Inst.ListenForEvent(GameEventType.CollectedGear, OnGameEvent);
        GameEventMgr.Inst.ListenForEvent(GameEventType.Achievement, OnGameEvent);
        isReady = mIsReady = true;
    }

    /// <summary>
    /// Adapts the GameEventMgr callback to EventCallback. The sender is null.
    /// </summary>
    void OnGameEvent(GameEventType type, string data, string listenerData) {
        EventCallback(null, type, data);
    }

    void OnDestroy() {
        // On shutdown GameEventMgr may already be gone.
        if (GameEventMgr.Inst != null) {
            GameEventMgr.Inst.Unlisten(GameEventType.CollectedGear, OnGameEvent);
            GameEventMgr.Inst.Unlisten(GameEventType.Achievement, OnGameEvent);
        }
        if (sInst == this) sInst = null;
        isReady = false;
    }

    // The saved states, by ID, and the saved stats.
    void Load() {
        // Entries whose ID is null or unknown are skipped. Rows with no saved entry stay Locked.
        foreach (SavedData saved in GamePrefs.Get<SavedData[]>(KEY) ?? new SavedData[0]) {
            Data data;
            if (saved.ID != null && mDict.TryGetValue(saved.ID, out data)) data.SetFromSavedData(saved);
        }
        // Missing stats start fresh.
        mStats = GamePrefs.Get<SavedStats>(STATS_KEY) ?? new SavedStats();
        mLastAsked = GamePrefs.Get<double>(LAST_ASKED_KEY);
    }

    public void Save(bool saveNow = false) {        
        var saved = new SavedData[DB.Length];
        for (int i = 0; i < DB.Length; ++i) {
            saved[i] = new SavedData();
            DB[i].SetToSavedData(saved[i]);
        }
        GamePrefs.Set(KEY, saved, saveNow);
        GamePrefs.Set(STATS_KEY, mStats, saveNow);
        GamePrefs.Set(LAST_ASKED_KEY, mLastAsked, saveNow);
    }

    // Reports every achievement already earned to Game Center again.
    public void ReUnlockAchieved()
    {
        foreach (Data data in DB) {
            if (data.state != State.Locked) GameCenter.GC_SubmitAchievement(GC_ACHIEVEMENT_PREFIX + data.ID, 100f);
        }
    }

    public override void SetDataFromGoogleDoc(object[] data) {
    }
}
