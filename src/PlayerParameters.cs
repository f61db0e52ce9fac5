/*
 * Tuning of the player's physics: how much faster than real time its world runs.
 */
public static class PlayerParameters
{
	public const float kTimeDilationFactor = 1f;
}
