using UnityEngine;
using System.Collections.Generic;

public class Achievement : LocalizableText {
    const string DEFAULT_URL = "http://www.studio.example/games/";
    public const string KEY = "AchivementSavedData";
    public const string STATS_KEY = "AchivementSavedStats";
    public const string LAST_ASKED_KEY = "AchivementSavedDatamLastAsked";

    public const string GC_ACHIEVEMENT_PREFIX = "com.alleren.cordy2.achievements.";

    public const int TOTAL_TIPPY_LOCATIONS = 7;

    public enum State
    {
        Locked,
        Unlocked,
        Popped,
        Reviewed,
        Shared
    }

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
    
    public class SavedData : IStorable {
        public string ID;
        public State state;
    }

    [System.Serializable]
    public class SavedStats : IStorable
    {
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
            set {
            }
        }

        public void SetFromSavedData(SavedData savedData) {
        }

        public void SetToSavedData(SavedData savedData) {
        }
    }

    public Data[] DB;   

    Dictionary<string, Data> mDict = null;
    List<Data> mPops;
    public List<Data> mPopped = new List<Data>();
    
    CoroutineHandle mPopHandle;

    public List<string> mCombo = new List<string>();
    CoroutineHandle mCheckComboHandle;
    
    float mDelayTimer = 0f;

    public static bool isReady = false;
    static Achievement sInst = null;
    double mLastAsked;
    public SavedStats mStats = new SavedStats();
    int mPause = 0;
    bool mIsReady = false;
    float[] mGearTimes;
    int mGearTimesTail = 0;

    Anim popAnim;
    Anim iconsAnim;

    const int GEAR_TIME_COUNT = 25;

    public void PausePop(bool pause) {
    }

    public void Clear() {
    }
    public void Unlock(string id) {
    }

    private void DoubleJumpHandler() {
    }

    private void TimedJumpHandler() {
    }

    private void GearHandler(int count, bool doNotCountForAchievement) {
    }

    public void BlockBreakingHandler() {
    }

    public void LevelStart() {        
    }

    public void LevelEnd() {        
    }

    void EventCallback(Object sender, GameEventType type, string data) {
    }

    void HandlePops() {
    }

    void Update() {        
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
    }

    void OnDestroy() {
    }

    void Load() {
    }

    public void Save(bool saveNow = false) {        
    }

    public void ReUnlockAchieved()
    {
    }

    public override void SetDataFromGoogleDoc(object[] data) {
    }
}
