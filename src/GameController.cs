// What the game keeps across its screens: the camera settings saved while a video hides the GUI.
public class GameController
{
	public static GameController inst = new GameController();

	public CameraMask savedCameraMask;
}
