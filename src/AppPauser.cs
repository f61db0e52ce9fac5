// Tells listeners when the application is sent away (true) and comes back (false); SystemPause
// raises it from the engine's OnApplicationPause.
public static class AppPauser
{
	public static event Delegates.Action<bool> onPauseToggle;

	public static void Toggle(bool paused)
	{
		if (onPauseToggle != null) onPauseToggle(paused);
	}
}
