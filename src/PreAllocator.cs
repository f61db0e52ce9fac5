using UnityEngine;
using System;

[System.Serializable]
public class PreAllocateSet {
	public Spawnable prefab;
	public int count;
}

[System.Serializable]
public class SoundSet {
	public string audioSource;
	public int count;
}

public class Preallocator : ReloadableMonoBehaviour {
	public PreAllocateSet[] preallocate;
	public SoundSet[] soundSets;
	public static Preallocator Inst = null;

	void Awake() {
		Inst = this;
	}

	void OnDestroy() {
		Inst = null;
	}

	public void Preallocate() {
	}
}
