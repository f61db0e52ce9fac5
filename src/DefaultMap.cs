// The outlets the on-screen buttons stand for by default: the player's own (action button) and the
// jump button's. A level that has them sets Inst.
public static class DefaultMap
{
	public static class CordyButtonOutlet
	{
		public static Outlet Inst;
	}

	public static class JumpButtonOutlet
	{
		public static Outlet Inst;
	}
}
