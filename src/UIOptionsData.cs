// Options the start screens read before the options are loaded.
public static class UIOptionsData
{
	public static bool startFullscreen;
}
