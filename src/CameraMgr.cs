using UnityEngine;

// The cameras of the game: the main one is the engine's main camera.
public class CameraMgr
{
	public static CameraMgr inst = new CameraMgr();

	public Camera mainCamera
	{
		get { return Camera.main; }
	}
}
