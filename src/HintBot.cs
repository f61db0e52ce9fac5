using System.Collections;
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
    // The player takes the hint: the demo plays once.
    void SpendTarget.OnSpendButton(){
        if (!((SpendTarget)this).CanPay()) return;
        StartCoroutine(PlayHint());
    }
    bool SpendTarget.CanPay(){
        return !alreadyShown;
    }
    SpendTargetType SpendTarget.GetSpendType(){
        return SpendTargetType.GetHint;
    }

    // The player is at the hint: it talks and the spend button offers it.
    public void HintActivate(Dispatcher sender){
        gotDeactivate = false;
        ShowText(alreadyShown ? textKeySubsequent : textKey);
        CordyInput.Inst.PushSpendTarget(this);
    }

    public void HintDeactivate(Dispatcher sender){
        gotDeactivate = true;
        CordyInput.Inst.PopSpendTarget(this);
    }

    DialogFX dialog;

    bool demoActive;
    float demoEndedTime;
    bool gotDeactivate;

    void OnEnable(){}

    void OnDisable(){}

    // Keeps the player's look for the hintbot's while the demo drives the player, and hides the hide
    // roots; the preserved roots are put back as they were once the recording has played out.
    IEnumerator PlayHint(){
        alreadyShown = true;
        demoActive = hintbotActive = true;
        if (onHintPreStart != null) onHintPreStart(this);
        PreserveRoots();
        foreach (Transform root in hideRoots) root.gameObject.SetActive(false);
        if (irisPrefab != null) Instantiate(irisPrefab);
        SwapRigs(hintbotRig, cordyRig);
        DemoRecorder recording = recordings[randomizeRecordings ? Random.Range(0, recordings.Length) : recordingIndex];
        recordingIndex = (recordingIndex + 1) % recordings.Length;
        if (onHintStart != null) onHintStart(this);
        recording.StartPlaying(this);
        while (DemoRecorder.playbackOrRecordingActive > 0)
            yield return null;
        SwapRigs(hintbotRig, cordyRig);
        foreach (Transform root in hideRoots) root.gameObject.SetActive(true);
        RestoreRoots();
        ShowText(textKeyAfter);
        demoActive = hintbotActive = false;
        demoEndedTime = Time.time;
        if (onHintEnd != null) onHintEnd(this);
    }

    void ShowText(string key){
        if (dialog == null || string.IsNullOrEmpty(key)) return;
        dialog.textKey = key;
        dialog.Enable(this);
    }

    // The two rigs trade looks: their bodies' and screens' materials.
    static void SwapRigs(CordyRig a, CordyRig b){
        if (a == null || b == null) return;
        Material body = a.body.sharedMaterial;
        a.body.sharedMaterial = b.body.sharedMaterial;
        b.body.sharedMaterial = body;
        Material screen = a.screen.sharedMaterial;
        a.screen.sharedMaterial = b.screen.sharedMaterial;
        b.screen.sharedMaterial = screen;
    }

    // An inactive copy of each preserved root, made while the root is off so the copy does not wake.
    void PreserveRoots(){
        preserveRootTemplates = new Transform[preserveRoots.Length];
        for (int i = 0; i < preserveRoots.Length; ++i) {
            Transform root = preserveRoots[i];
            bool wasActive = root.gameObject.activeSelf;
            root.gameObject.SetActive(false);
            Transform copy = (Transform)Instantiate(root, root.position, root.rotation);
            root.gameObject.SetActive(wasActive);
            copy.parent = root.parent;
            copy.name = root.name;
            preserveRootTemplates[i] = copy;
        }
    }

    // The copies take the places of the roots the demo played with.
    void RestoreRoots(){
        for (int i = 0; i < preserveRoots.Length; ++i) {
            bool wasActive = preserveRoots[i].gameObject.activeSelf;
            Destroy(preserveRoots[i].gameObject);
            preserveRoots[i] = preserveRootTemplates[i];
            preserveRoots[i].gameObject.SetActive(wasActive);
        }
    }

    // Use this for initialization
    void Start() {
        dialog = GetComponentInChildren<DialogFX>();
        hintbotRig = GetComponentInChildren<CordyRig>();
        if (Cordy.Inst != null) cordyRig = Cordy.Inst.rig;
    }

}
