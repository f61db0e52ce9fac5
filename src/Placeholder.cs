using UnityEngine;

public class Placeholder : ReloadableMonoBehaviour {
	public Object[] list;

	// Use this for initialization
	void Start () {
		foreach (Object obj in list) {
			Destroy(obj);
		}
	}
}
