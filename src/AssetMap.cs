/*
 * Maps names to assets; an Entry is one mapping, which GamePrefs does not save.
 */
public class AssetMap
{
	public class Entry
	{
	}
}
