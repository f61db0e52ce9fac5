/*
 * Locks the player's input while the game is paused: isLocked is set by Lock and cleared by Unlock.
 */
public class PlayerInput
{
	public static bool isLocked;

	public static void Lock()
	{
		isLocked = true;
	}

	public static void Unlock()
	{
		isLocked = false;
	}
}
