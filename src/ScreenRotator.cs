/*
 * Names the orientations of the screen, which come with the OnOrientationChanged message that
 * the UI and the camera receive when the device turns.
 */
public class ScreenRotator
{
	public enum Orientation
	{
		Portrait,
		PortraitUpsideDown,
		LandscapeLeft,
		LandscapeRight,
	}
}
