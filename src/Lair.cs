/*
 * The lair's desires: flags of what the world map wants now (InMap: the map is showing), set and
 * cleared by those who have them.
 */
public static class Lair
{
	[System.Flags]
	public enum Desires : ushort
	{
		InMap = 1,
	}

	public static ushort desires;

	public static void ActivateDesire(ref ushort desire)
	{
		desires |= desire;
	}

	public static void DeactivateDesire(ref ushort desire)
	{
		desires &= (ushort)~desire;
	}
}
