// Whether the player plays with the virtual gamepad control scheme.
public static class PlatformUtil
{
	public static bool IsGamePadEnabled
	{
		get { return Options.Inst != null && Options.Inst.mControlScheme == ControlScheme.VirtualGamePad; }
	}
}
