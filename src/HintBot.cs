using System.Collections.Generic;
using UnityEngine;

public class HintBot : Dispatcher, SpendTarget
{
    //? A simple tutorial system.  Normally shows Cordy's hintbot doppleganger (red eyes - thought to operate as an advanced movement trainer)
    //? who behaves like Cordy and performs well, showing the player how to accomplish the task at hand.
    //? It can also be a sparkly ghost or other Iris spawnable in the Iris prefab.

    public DemoRecorder[] recordings;
    public bool randomizeRecordings;
    
    const int kTrackAppear = 0;
    const int kTrackPulse = 1;
    const int kTrackLoop = 2;
    const int kTrackTap = 3;
    const int kTrackRelease = 4;
    const int kTrackVanish = 5;

    public Transform[] preserveRoots;
    Transform[] preserveRootTemplates; // for searching for original transforms
    Transform[] preserveRootTemps; // for comparing to compare the replacements.
    List<Transform> preserveTransformsToReEnable;
    public Transform[] hideRoots;

    // The ID of the talker to comment on the demo
    public int tippyID = -1;

    // The string key of the dialog box to show
    public string textKey;
    public string textKeySubsequent;
    public string textKeyAfter;

    // An iris to open around the demo activity
    public Iris irisPrefab;

    // The skip button prefab
    public Anim skipBtnPrefab;

    //* Local state
    bool alreadyShown;
    int recordingIndex;
    CordyRig hintbotRig;
    CordyRig cordyRig;
    static public bool hintbotActive;
    public event Callback onHintPreStart;
    public event Callback onHintStart;
    public event Callback onHintEnd;
    void SpendTarget.OnSpendButton(){}
    bool SpendTarget.CanPay(){
        return !alreadyShown;
    }
    SpendTargetType SpendTarget.GetSpendType(){
        return SpendTargetType.GetHint;
    }

    public void HintActivate(Dispatcher sender){}

    public void HintDeactivate(Dispatcher sender){}

    DialogFX dialog;

    bool demoActive;
    float demoEndedTime;
    bool gotDeactivate;

    void OnEnable(){}

    void OnDisable(){}

    static void SwapRigs(CordyRig a, CordyRig b){}

    void PreserveRoots(){}

    void RestoreRoots(){}

    // Use this for initialization
    void Start() {}

}
