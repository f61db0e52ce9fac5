/*
 * The costumes the player can wear, by ID: the character model each one uses and its variant.
 */
using System.Collections.Generic;

public static class PlayerSkin
{
	public static Dictionary<string, Dictionary<string, string>> Configs = new Dictionary<string, Dictionary<string, string>>
	{
		{ "plush", new Dictionary<string, string> { { "CHARACTER", "plush" }, { "SUB", "e" } } },
	};
}
