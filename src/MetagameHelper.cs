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
    System.Collections.Generic.IEnumerable<string> IDynamicActor.ListDynamicActions(){ return new string[0]; }
    void IDynamicActor.DoAction(Dispatcher sender, string action){}
    public MenuStatus Menu { set{} }

    public void ShowMapAtEnd(){}

    public void ShowVideoAtEnd(){}

    public void CompleteCustomIntro(Dispatcher sender){}

    public void CompleteCustomOutro(Dispatcher sender){}

    public void EndLevel(){}

    public static void LoadLevel(string levelName){}

    public static void LoadScene(string sceneName){}

    public void GoToLevel(string levelName){}
    
    public void GoToScene(string sceneName){}

    public void JumpToLevel(string levelName){}

    public void JumpToScene(string sceneName){}
    

    public void ReloadCurrentLevel(){}

    protected override void Awake(){}

    void DeleteCrapIn3_10_Hack(){}

    void Start () {}

    void OnDestroy(){}

    void FirstTimeInit(){}
}
