// The game's time parameters.
public static class TimeParams
{
	public const float DefaultTimeScale = 1f;
}
