using UnityEngine;

public class AutoSaver : ReloadableMonoBehaviour {
    bool mSaveNow;
    static AutoSaver sInst = null;

    public static void SaveNow(){
    }
    public static int saving = 0;

    void Awake() {
    }

    void OnDestroy() {
    }

    void Start() {
    }
}
