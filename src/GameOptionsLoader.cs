/*
 * The game's options as play runs with them: the time scale play goes back to after a demo.
 */
public class GameOptionsLoader
{
	public static GameOptionsLoader Inst = new GameOptionsLoader();

	public GameOptions gameOptions = new GameOptions();

	public class GameOptions
	{
		public float timeScale = 1f;
	}
}
