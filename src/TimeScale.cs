/*
 * Forces Time.timeScale to the configured value at Start and again every frame.
 */
using UnityEngine;

public class TimeScale : ReloadableMonoBehaviour {
	public float timeScale;
	
	void Start() {
		Debug.Log("Changing Time Scale");
		Time.timeScale = timeScale;
	}
	
	void Update() {
		Time.timeScale = timeScale;
	}
}
