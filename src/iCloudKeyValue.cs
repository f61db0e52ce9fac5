using UnityEngine;
using System.Runtime.InteropServices;

public class iCloudKeyValue
{  
    #if USE_FLURRY
    [DllImport("__Internal")]
    public static extern bool IC_Synchronize();

    [DllImport("__Internal")]
    public static extern bool IC_GetBoolForKey(string key);

    [DllImport("__Internal")]
    private static extern float IC_GetFloatForKey(string key);

    [DllImport("__Internal")]
    private static extern int IC_GetIntForKey(string key);

    [DllImport("__Internal")]
    private static extern string IC_GetStringForKey(string key);

    [DllImport("__Internal")]
    private static extern void IC_SetBoolForKey(string key, bool value);

    [DllImport("__Internal")]
    private static extern void IC_SetFloatForKey(string key, float value);

    [DllImport("__Internal")]
    private static extern void IC_SetIntForKey(string key, int value);

    [DllImport("__Internal")]
    private static extern void IC_SetStringForKey(string key, string value);
    #else

	// Without the cloud, values are read back from the local GamePrefs the setters write.
	public static bool GetBool(string key, bool defaultValue)
	{
		bool value;
		return GamePrefs.TryParse(key, out value) ? value : defaultValue;
	}

	public static float GetFloat(string key, float defaultValue)
	{
		float value;
		return GamePrefs.TryParse(key, out value) ? value : defaultValue;
	}

	public static int GetInt(string key, int defaultValue)
	{
		int value;
		return GamePrefs.TryParse(key, out value) ? value : defaultValue;
	}

	public static string GetString(string key, string defaultValue)
	{
		string value;
		return GamePrefs.TryParse(key, out value) ? value : defaultValue;
	}

	public static bool DeleteKey(string key)
	{
		GamePrefs.DeleteKey(key);
		return true;
	}

	public static bool HasKey(string key)
	{
		object value;
		return GamePrefs.TryParse(key, out value);
	}

	public static bool DeleteAll()
	{
		GamePrefs.DeleteAll();
		return true;
	}
    #endif

    public static void SetBool(string key, bool value)
    {
        GamePrefs.Set(key, value);
    }

    public static void SetInt(string key, int value)
    {
        GamePrefs.Set(key, value);
    }

    public static void SetFloat(string key, float value)
    {
        GamePrefs.Set(key, value);
    }

    public static void SetString(string key, string value)
    {
        GamePrefs.Set(key, value);
    }
}
