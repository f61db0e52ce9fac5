/*
 * Layers named by their use: Collision is the layer of the solid things others collide with.
 */
public enum LayerNum
{
	Collision = LayerHelper.kObstacle,
	None = LayerHelper.kDefault,
	UIDefault = 5,
}
