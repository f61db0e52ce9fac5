// The game's audio listener switch.
public static class Sound
{
	public static bool vvvListenerEnabled = true;

	public static void EnableVVVListener(bool flag)
	{
		vvvListenerEnabled = flag;
	}
}
