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

	public static bool GetBool(string key, bool defaultValue)
	{
		return false;
	}

	public static float GetFloat(string key, float defaultValue)
	{
		return 0.0f;
	}

	public static int GetInt(string key, int defaultValue)
	{
		return 0;
	}

	public static string GetString(string key, string defaultValue)
	{
		return null;
	}

	public static bool DeleteKey(string key)
	{
		return false;
	}

	public static bool HasKey(string key)
	{
		return false;
	}

	public static bool DeleteAll()
	{
		return false;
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
