/*
 * Whether the player is at the lair, the world map's home location.
 */
public static class LairInit
{
	public static bool atLair;
}
