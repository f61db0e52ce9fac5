/*
 * What the player is entitled to: n, the full game, bought through Purchase.
 */
public static class Entitlements
{
	public static bool n
	{
		get { return Purchase.Inst != null && Purchase.Inst.savedData != null && Purchase.Inst.savedData.previousFullGame; }
	}
}
