using UnityEngine;

public class TouchRef {
	public event Delegates.Action<TouchRef> onMove;
	public event Delegates.Action<TouchRef> onRelease;
	public object userData = null;
	public bool active = true;
	
	public TouchRef(Vector3 position) {
	}
	
	public void MoveTo(Vector3 p) {
		if (onMove != null) {
			onMove(this);
		}
	}
	
	public void Release() {
		if (onRelease != null) {
			onRelease(this);
		}
	}
}
