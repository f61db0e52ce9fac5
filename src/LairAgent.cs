/*
 * The player's walker on the world map: the location it stands at, and the one it is sent to
 * (0: none).
 */
public static class LairAgent
{
	public static byte commandPosition;
	public static byte goLocationNumber;
}
