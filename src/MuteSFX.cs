using UnityEngine;

public class MuteSFX : ReloadableMonoBehaviour {

	// Use this for initialization
	void Start () {
	}

	void OnDisable() {
	}
}
