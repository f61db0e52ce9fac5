/*
 * The physics layers of the level's things and the masks the casts use. Blocks and the character
 * share LayerHelper's numbers; the rest take layers of their own.
 */
public static class Layers
{
	public const int Blocks = LayerHelper.kObstacle;
	public const int Character = LayerHelper.kPlayer;
	public const int Laserable = 14;
	public const int InsideBlock = 15;
	public const int SPRINGPAD = 16;
	public const int Wall = LayerHelper.kObstacle;
	public const int Projectile = 17;
	public const int Ball = 18;

	// Everything but the layer that casts ignore.
	public const int DefaultMask = ~(1 << 2);
	public const int SpringPad = 1 << SPRINGPAD;
}
