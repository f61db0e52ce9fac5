/*
 * Progress kept outside the level records: the special levels still playable, by name, from which
 * finished tutorial steps remove themselves.
 */
using System.Collections.Generic;

public static class SpecialLevelProgress
{
	public static List<string> removeMeFromPlayeableLevels = new List<string>();
}
