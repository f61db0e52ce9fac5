/*
 * The colours the player can wear, by ID: the colour setting each one uses and its variant.
 */
using System.Collections.Generic;

public static class PlayerColor
{
	public static Dictionary<string, Dictionary<string, string>> Configs = new Dictionary<string, Dictionary<string, string>>
	{
		{ "top", new Dictionary<string, string> { { "COLOR", "top" }, { "SUB", "y" } } },
	};
}
