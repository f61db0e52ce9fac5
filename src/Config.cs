/*
 * The player's look as applied: each setting (a character model, a colour) with its chosen variant.
 */
using System.Collections.Generic;

public class Config
{
	public static Config Inst = new Config();

	public Dictionary<string, string> settings = new Dictionary<string, string>();

	public void Set(string setting, string variant)
	{
		settings[setting] = variant;
	}
}
