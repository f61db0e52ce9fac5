using UnityEngine;

[System.Serializable]
public class MaterialChange : ReloadableMonoBehaviour {
	
	private Transform mTransform = null;
	private Material mOriginalMat = null;
		
	// Create / Destroy

	void Awake() {
		mTransform = transform;
		ChangeMat();
	}

	// private function 

	// Swaps the original material for the list's material of the highest height at or below the
	// object's own.
	void ChangeMat(bool firstTime = true) {
		Renderer r = GetComponent<Renderer>();
		if (firstTime)
			mOriginalMat = r.sharedMaterial;
		if (MaterialChangeList.Inst == null)
			return;
		foreach (MaterialChangeList.SourceMatChangeParam source in MaterialChangeList.Inst.param) {
			if (source.sourceMaterial != mOriginalMat)
				continue;
			Material mat = mOriginalMat;
			float height = float.MinValue;
			foreach (MaterialChangeList.MatChangeParam p in source.newMatChangeParam) {
				if (p.height <= mTransform.position.y && p.height >= height) {
					height = p.height;
					mat = p.newMaterial;
				}
			}
			r.sharedMaterial = mat;
		}
	}
}
