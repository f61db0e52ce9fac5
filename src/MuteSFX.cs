using UnityEngine;

public class MuteSFX : ReloadableMonoBehaviour {

	// Use this for initialization
	void Start () {
		Jukebox.Inst.MuteSFXOnly(true);
	}

	// The jukebox may already be gone as a level unloads.
	void OnDisable() {
		if (Jukebox.Inst != null) Jukebox.Inst.MuteSFXOnly(false);
	}
}
