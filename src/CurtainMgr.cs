using UnityEngine;

// The GUI's curtains: the camera that draws the GUI and the layer the GUI is on.
public class CurtainMgr : ReloadableMonoBehaviour
{
	public Camera uiCam;
	public int nguiLayer;
}
