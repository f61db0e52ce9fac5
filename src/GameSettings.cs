/*
 * The game's fixed settings: the layers a broken object's pieces, their children and their sensors
 * move to, and the layer of an intact object's children. They take layers of their own, after
 * those of Layers.
 */
public class GameSettings
{
	public const int LAYER_OBJECT_CHILDREN = 17;
	public const int LAYER_BROKEN_PIECE = 18;
	public const int LAYER_BROKEN_PIECE_CHILDREN = 19;
	public const int LAYER_SENSOR = 20;
}
