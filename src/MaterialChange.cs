using UnityEngine;

[System.Serializable]
public class MaterialChange : ReloadableMonoBehaviour {
	
	private Transform mTransform = null;
	private Material mOriginalMat = null;
		
	// Create / Destroy

	void Awake() {
	}

	// private function 

	void ChangeMat(bool firstTime = true) {
	}
}
