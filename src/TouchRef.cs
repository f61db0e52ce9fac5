using UnityEngine;

public class TouchRef {
	public event Delegates.Action<TouchRef> onMove;
	public event Delegates.Action<TouchRef> onRelease;
	public object userData = null;
	public bool active = true;
	public Vector3 position;
	// Where it was before its last move, and the UI element it went down on (null: the world).
	public Vector3 deltaPoint;
	public Component hitUI;

	// The touch as the engine reports it now.
	public Touch tl {
		get { return new Touch { position = position }; }
	}
	
	public TouchRef(Vector3 position) {
		this.position = deltaPoint = position;
	}
	
	public void MoveTo(Vector3 p) {
		deltaPoint = position;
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
