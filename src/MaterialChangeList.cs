/*
 * Holds, for each source material, replacement materials keyed by height. The last instance woken
 * is reachable through Inst, which its OnDestroy clears only if Inst still points at it.
 */
using UnityEngine;

[System.Serializable]
public class MaterialChangeList : ReloadableMonoBehaviour {

	[System.Serializable]
	public class MatChangeParam
  {
		public float height = 0;
    public Material newMaterial;
  }

	[System.Serializable]
	public class SourceMatChangeParam
  {
    public Material sourceMaterial = null;
		public MatChangeParam[] newMatChangeParam = null;
  }

	public SourceMatChangeParam[] param = null;

	public static MaterialChangeList Inst = null;

	// Create / Destroy

	void Awake() {
		Inst = this;
	}

	void OnDestroy() {
		if (Inst == this)
			Inst = null;
	}
}
