using UnityEngine;

public class TouchRef {
	public event Delegates.Action<TouchRef> onMove;
	public event Delegates.Action<TouchRef> onRelease;
	public object userData = null;
	public bool active = true;
	public Vector3 position;
	
	public TouchRef(Vector3 position) {
		this.position = position;
	}
	
	public void MoveTo(Vector3 p) {
		position = p;
		if (onMove != null) {
			onMove(this);
		}
	}
	
	public void Release() {
		active = false;
		if (onRelease != null) {
			onRelease(this);
		}
	}
}
