/*
 * Saves whole objects under a key through GamePrefs, written to storage at once, and loads them
 * back as their type.
 */
public static class SaveLoad
{
	public static void Save(string key, object data)
	{
		GamePrefs.Set(key, data, true);
	}

	// Null when nothing was saved under the key.
	public static T Load<T>(string key) where T : class
	{
		return GamePrefs.Get<T>(key);
	}
}
