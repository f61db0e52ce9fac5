using UnityEngine;

public class AutoSaver : ReloadableMonoBehaviour {
    bool mSaveNow;
    static AutoSaver sInst = null;

    // Writes the changed GamePrefs values to the save file; saving counts saves under way.
    public static void SaveNow(){
        ++saving;
        GamePrefs.SaveFinish();
        --saving;
    }
    public static int saving = 0;

    void Awake() {
        sInst = this;
    }

    // Leaving the scene saves what changed.
    void OnDestroy() {
        if (sInst == this) sInst = null;
        SaveNow();
    }

    void Start() {
    }
}
