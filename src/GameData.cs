using System.Collections.Generic;

// The game's global state the on-screen controls read: whether a slide-out keyboard is open, and
// the sprites the buttons show for each outlet in gamepad and in touch mode.
public class GameData
{
	public static GameData Inst = new GameData();

	public State GlobalState = new State();

	public class State
	{
		public Settings settings = new Settings();
		public InputMode gamepadMode = new InputMode();
		public InputMode mobileMode = new InputMode();
	}

	public class Settings
	{
		public bool SlideOpen;
	}

	public class InputMode
	{
		public ButtonSpriteMap ButtonSprites = new ButtonSpriteMap();
	}

	// Sprites by outlet; an outlet that is not there (null) has none.
	public class ButtonSpriteMap : Dictionary<Outlet, Sprite>
	{
		public new bool TryGetValue(Outlet outlet, out Sprite sprite)
		{
			sprite = null;
			return outlet != null && base.TryGetValue(outlet, out sprite);
		}
	}
}
