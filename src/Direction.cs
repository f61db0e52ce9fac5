// Which way something lies from an enemy.
public enum Direction
{
	Left,
	None,
	Right
}
