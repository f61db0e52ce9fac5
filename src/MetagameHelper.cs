/*
 * Runs one level's flow as a coroutine started from Start. mStatus steps through iris opening,
 * custom intro, gameplay, custom outro and iris closing, and then the next level or scene is
 * loaded. Each waiting phase ends only when CompletePhase is called with that phase's status,
 * through CompleteCustomIntro, CompleteCustomOutro, EndLevel, the game's level-end event,
 * GoToLevel or GoToScene. The static names record what LoadLevel and LoadScene last loaded, and
 * previousLevel records the level before that.
 */
using UnityEngine;

[AddComponentMenu("Gameplay/Metagame Helper")]
public class MetagameHelper : Dispatcher, IDynamicActor
{
    //* Flow status
    public enum FlowStatus
    {
        IrisOpening,
        CustomIntro,
        Gameplay,
        CustomOutro,
        IrisClosing,
        AboutToLoadNextLevel,
        
    }
    
    /// <summary>
    /// Dynamic action names are this prefix plus a level name, so the action GotoB sends the flow
    /// on to level B.
    /// </summary>
    const string kPrefix = "Goto";
    
    FlowStatus mStatus;
    
    public enum MenuStatus
    {
        NotInMenu,
        StartMenu,
        PauseMenu,
        TapGameMenu,
        AchievementReviewMenu,
        ResultsMenu,
        StoreMenu,
        Cutscene,
    }
    
    MenuStatus mMenuStatus;

    // The prefab of the iris start and end screen, if any (null to skip)
    public Iris irisPrefab;

    // The sequence of levels to play (by name), defined in the editor.
    public string[] levels;
    
    // The prefab of the loading dialog, if any (null to skip)
    public Anim loadingPrefab;

    public static string loadedSceneName;
    public static string loadedLevelName;

    static MetagameHelper cInst;
    
    bool mPhaseComplete;

    string mNextLevel;

    LevelData mCurrentLevelData;

    bool mReloading;

    bool mShowMapAtEnd;

    bool mShowVideoAtEnd;

    static bool mFirstTime;

    public bool skipIrisIn;
    
    public bool skipWaitForCordy;

    static bool pastFirstAwake;
    
    public static string previousLevel = null;
    
    public event Callback onCustomIntro;
    public event Callback onGameplayBegin;
    public event Callback onCustomOutro;
    public event Callback onExitLevel;
    public event Callback onEnterLevel;
    // One "Goto<level>" action per level of the sequence.
    System.Collections.Generic.IEnumerable<string> IDynamicActor.ListDynamicActions()
    {
        foreach (string level in levels ?? new string[0])
            yield return kPrefix + level;
    }

    void IDynamicActor.DoAction(Dispatcher sender, string action)
    {
        // Actions without the prefix are ignored. The rest of the name becomes the next level,
        // which is loaded only after gameplay ends, since GoToLevel completes only the gameplay
        // phase.
        if (action.StartsWith(kPrefix))
            GoToLevel(action.Substring(kPrefix.Length));
    }

    public MenuStatus Menu { set{ mMenuStatus = value; } }

    public void ShowMapAtEnd(){ mShowMapAtEnd = true; }

    public void ShowVideoAtEnd(){ mShowVideoAtEnd = true; }

    public void CompleteCustomIntro(Dispatcher sender){ CompletePhase(FlowStatus.CustomIntro); }

    public void CompleteCustomOutro(Dispatcher sender){ CompletePhase(FlowStatus.CustomOutro); }

    public void EndLevel(){ CompletePhase(FlowStatus.Gameplay); }

    void CompletePhase(FlowStatus status)
    {
        // A completion for any other phase is dropped, not saved. EndLevel during the custom intro
        // leaves the intro waiting, and RunPhase clears the flag when gameplay begins anyway.
        if (mStatus == status)
            mPhaseComplete = true;
    }

    public static void LoadLevel(string levelName)
    {
        // previousLevel takes the level loaded before this one; loading a plain scene changes
        // neither name.
        previousLevel = loadedLevelName;
        loadedLevelName = levelName;
        LoadScene(levelName);
    }

    public static void LoadScene(string sceneName)
    {
        loadedSceneName = sceneName;
        Application.LoadLevel(sceneName);
    }

    // Leaves through the outro and the closing iris, then loads the level.
    public void GoToLevel(string levelName){ mNextLevel = levelName; EndLevel(); }
    
    /// <summary>
    /// mNextIsScene makes Flow load the target with LoadScene instead of LoadLevel.
    /// </summary>
    public void GoToScene(string sceneName){ mNextLevel = sceneName; mNextIsScene = true; EndLevel(); }

    /// <summary>
    /// Loads at once, skipping the outro, the iris and onExitLevel.
    /// </summary>
    public void JumpToLevel(string levelName){ LoadLevel(levelName); }

    public void JumpToScene(string sceneName){ LoadScene(sceneName); }
    

    public void ReloadCurrentLevel(){ mReloading = true; GoToLevel(Application.loadedLevelName); }

    protected override void Awake()
    {
        base.Awake();
        cInst = this;
        pastFirstAwake = true;
    }

    void DeleteCrapIn3_10_Hack(){}

    void Start ()
    {
        // The loaded scene's name is matched first as a level name, then as a scene file name.
        // Without a database there is no level data.
        mCurrentLevelData = LevelDatabase.Inst != null ? LevelDatabase.Inst[Application.loadedLevelName] : null;
        if (Game.Inst != null)
            Game.Inst.at_LevelEnds += OnLevelEnds;
        StartCoroutine(Flow());
    }

    void OnLevelEnds(Game game){ EndLevel(); }

    void OnDestroy()
    {
        if (Game.Inst != null)
            Game.Inst.at_LevelEnds -= OnLevelEnds;
        // Cleared only while it still refers to this instance, so a helper that woke later keeps
        // its registration.
        if (cInst == this)
            cInst = null;
    }

    void FirstTimeInit(){}

    bool mNextIsScene;

    // Iris open, custom intro, gameplay, custom outro, iris close, then the next level.
    System.Collections.IEnumerator Flow()
    {
        if (onEnterLevel != null)
            onEnterLevel(this);
        mStatus = FlowStatus.IrisOpening;
        if (!skipIrisIn)
            yield return StartCoroutine(RunIris(IrisType.Out));
        yield return StartCoroutine(RunPhase(FlowStatus.CustomIntro, onCustomIntro));
        if (LevelSettings.Inst != null)
            LevelSettings.Inst.Initialize();
        yield return StartCoroutine(RunPhase(FlowStatus.Gameplay, onGameplayBegin, true));
        yield return StartCoroutine(RunPhase(FlowStatus.CustomOutro, onCustomOutro));
        mStatus = FlowStatus.IrisClosing;
        yield return StartCoroutine(RunIris(IrisType.In));
        mStatus = FlowStatus.AboutToLoadNextLevel;
        if (onExitLevel != null)
            onExitLevel(this);
        if (loadingPrefab != null)
            Instantiate(loadingPrefab);
        string next = NextLevel();
        // With no requested level, no next entry in levels and no level data, next is null and
        // nothing loads; the flow stops at AboutToLoadNextLevel.
        if (mNextIsScene)
            LoadScene(next);
        else if (next != null)
            LoadLevel(next);
    }

    // A phase nobody handles is over at once, except gameplay, which runs until the level ends.
    System.Collections.IEnumerator RunPhase(FlowStatus status, Callback begin, bool always = false)
    {
        // A skipped phase leaves mStatus as it was, so that phase's completion method does nothing
        // later.
        if (begin == null && !always)
            yield break;
        mStatus = status;
        // The flag is cleared and the status set before begin runs, so a handler that completes
        // the phase at once still ends it.
        mPhaseComplete = false;
        if (begin != null)
            begin(this);
        while (!mPhaseComplete)
            yield return null;
    }

    System.Collections.IEnumerator RunIris(IrisType type)
    {
        if (irisPrefab == null)
            yield break;
        Iris iris = (Iris)Instantiate(irisPrefab);
        iris.type = type;
        while (iris != null && !iris.done)
            yield return null;
    }

    // The level asked for, else the one after this in the sequence, else the level data's next level.
    string NextLevel()
    {
        if (mNextLevel != null)
            return mNextLevel;
        int i = levels == null ? -1 : System.Array.IndexOf(levels, Application.loadedLevelName);
        // With levels A, B, C and B loaded, this gives C. With C loaded, or with a scene not in
        // the list, it falls back to the level data's nextLevel.
        if (i >= 0 && i + 1 < levels.Length)
            return levels[i + 1];
        return mCurrentLevelData != null ? mCurrentLevelData.nextLevel : null;
    }
}
