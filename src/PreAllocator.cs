using UnityEngine;
using System;

[System.Serializable]
public class PreAllocateSet {
	public PoolObject prefab;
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

	void Start() {
		Preallocate();
	}

	void OnDestroy() {
		Inst = null;
	}

	// Makes count inactive copies under this object of each prefab, and of each audio source
	// prefab that Resources has under its name.
	public void Preallocate() {
		foreach (PreAllocateSet set in preallocate ?? new PreAllocateSet[0]) {
			for (int i = 0; i < set.count; ++i) {
				Keep(set.prefab.gameObject);
			}
		}
		foreach (SoundSet set in soundSets ?? new SoundSet[0]) {
			GameObject source = Resources.Load(set.audioSource, typeof(GameObject)) as GameObject;
			for (int i = 0; source != null && i < set.count; ++i) {
				Keep(source);
			}
		}
	}

	void Keep(GameObject prefab) {
		GameObject copy = (GameObject)Instantiate(prefab);
		copy.SetActive(false);
		copy.transform.parent = transform;
	}
}
