/*
 * The gamepad buttons by number, and for each whether it is to be taken as released.
 */
public static class ControlMap
{
	public const int bAppButton = 0;
	public const int bXButton = 1;
	public const int bYButton = 2;
	public const int bBButton = 3;

	public static bool[] release = new bool[4];
}
